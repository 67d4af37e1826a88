/*
 * Gives the target two charge buffs at m_ParamA and m_ParamB, each with turn type ALL, a count of
 * 1 and no source character. The AI picks the skill while either charge is missing and declines
 * only when both are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//筋力+（％）と魔力+（％）を２回行動のターン終了まで
public class SkillFunc_041 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_POWER_CHARGE1 , m_ParamA , eTurnType.ALL , 1 , null , true );
		pTarget.SetStateParam( StateLabel.BUF_POWER_CHARGE2 , m_ParamB , eTurnType.ALL , 1 , null , true );

		yield break;
	}

  //使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		//１つでもOFFのバフがあったら

		if( pTarget.IsState( StateLabel.BUF_POWER_CHARGE1 ) == false )
		{
			return true;
		}

		if( pTarget.IsState( StateLabel.BUF_POWER_CHARGE2 ) == false )
		{
			return true;
		}
      
		return false;
	}
}
