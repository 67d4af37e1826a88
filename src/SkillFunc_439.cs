/*
 * Tries poison with m_ParamA and then paralysis with m_ParamB, each using its own magic-resisted
 * rate that also feeds the preview. A target immune to abnormal states gets a reflected message
 * and neither roll. Otherwise both, one or neither may land, and a miss shows only when both fail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 猛毒麻痺魔法
public class SkillFunc_439 : SkillFuncBase
{

	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget  )

	{
		int rate = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
		pDamageText.SetAddParam( StateLabel.BAD_POISON, rate );

		rate = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );
		pDamageText.SetAddParam( StateLabel.BAD_PARALYZE, rate );
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( pTarget.IsInvalidAbnormal() == true )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_ABNORMAL );
			yield break;
		}


		pTarget.SkillViewFlag = false;

		int rate = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
		if( StateCheck( pTarget, StateLabel.BAD_POISON, rate ) )
		{
			pTarget.SkillViewFlag = true;
			// The poison value is the user's level, and unlike SkillFunc_428 no user argument is
			// passed.
			pTarget.SetStateParam( StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4 );
			yield return WaitTime( 0.4f );
		}

		rate = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );
		if( StateCheck( pTarget, StateLabel.BAD_PARALYZE, rate ) )
		{
			pTarget.SkillViewFlag = true;
			// Paralysis is given 0 as its value.
			pTarget.SetStateParam( StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4 );
			yield return WaitTime( 0.4f );
		}
		
		if( pTarget.SkillViewFlag == false )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS );
		}
	}
	
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BAD_POISON ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BAD_PARALYZE ) == false ) return true;
		return false;
	}
}
