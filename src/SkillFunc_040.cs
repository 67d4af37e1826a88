/*
 * Gives the target a movement buff of m_ParamA for 4 TURN counts. The AI picks the skill only when
 * that buff is not already on the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//移動力+（％）
//バフを付与 3ターン
public class SkillFunc_040 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_MOV_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );

		yield break;
  }

	//使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		if( pTarget.IsState( StateLabel.BUF_MOV_UP ) == false )
		{
			return true;
		}

    return false;
	}
}
