/*
 * Tries to poison the target. The preview and the real roll use the same rate from
 * DF.GetBadStateRegist on m_ParamA. The AI only picks this skill for targets that are not already
 * poisoned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;


// 2022.05.13 レイクイド変更　２～記号余裕時間　魔化を馬に　２毒私立己属性
public class SkillFunc_428 : SkillFuncBase
{
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget  )

	{
		int rate = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
		pDamageText.SetAddParam( StateLabel.BAD_POISON, rate );
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// Cleared first so that a failed roll leaves it false and the check below shows a miss.
		pTarget.SkillViewFlag = false;

		int rate = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );

		if( StateCheck( pTarget, StateLabel.BAD_POISON, rate ) )
		{
			pTarget.SkillViewFlag = true;
			// The poison value is the user's level.
			pTarget.SetStateParam( StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4, pUse );
			yield return WaitTime( 0.4f );
		}

		
		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS );
		}
	}

	
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BAD_POISON ) == false ) return true;
		return false;
	}
}
