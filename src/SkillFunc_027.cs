/*
 * Gives the target percentage defence and magic-defence buffs at m_ParamA and m_ParamB, each for 4
 * TURN counts. The AI picks the skill while either buff is missing and declines only when both are
 * already active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//防御力+（％）, 魔防力+（％）バフ
//自分バフ
public class SkillFunc_027 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_DEF_P_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		pTarget.SetStateParam( StateLabel.BUF_MDF_P_UP , m_ParamB , eTurnType.TURN , 4 , pUse , true );

		yield break;
  }

	//使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		//１つでもOFFのバフがあったら
		if( pTarget.IsState( StateLabel.BUF_DEF_P_UP ) == false )
		{
			return true;
		}

		if( pTarget.IsState( StateLabel.BUF_MDF_P_UP ) == false )
		{
			return true;
		}
      
		return false;
	}
}
