/*
 * Gives the target a magic-defence buff of m_ParamA for 4 TURN counts. The AI picks the skill only
 * when that buff is not already active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Debug = UnityEngine.Debug;
using lorriMex;

//魔防力+（％）バフを付与
public class SkillFunc_057 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_MDF_P_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		yield break;
	}

  //使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		//魔防力上がってなかったら上げる
		if( pTarget.IsState( StateLabel.BUF_MDF_P_UP ) == false )
		{
			return true;
		}
		return false;
	}
}
