/*
 * Attempts to kill the target outright. m_ParamA and BAD_DEATH feed DF.GetBadStateRegist for both
 * the preview and the StateCheck roll.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_536 : SkillFuncBase
{
	//ダメージ計算前に特殊処理をさせるための関数
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );

	    //補正の文字点滅
	    pDamageText.SetAddParam( StateLabel.MES_DEAD, par );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// SkillViewFlag is cleared first so that it records whether the roll succeeded. hit_flag
		// is not read in this method.
		pTarget.SkillViewFlag = false;

		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );
	    if( StateCheck( pTarget, StateLabel.MES_DEAD, par ) )
	    {
		 	pTarget.SkillViewFlag = true;
		 	// Success sets HpNow to 0 and BlockGatsu to true, plays the death effect and waits 0.4
		 	// seconds.
		 	pTarget.s.HpNow = 0;
			pTarget.BlockGatsu = true;
		    pTarget.EffectPlay( EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE );
		    yield return WaitTime( 0.4f );
	    }

		// A failed roll shows VIEW_MISS instead.
		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
		}
	}
}
