/*
 * Tries to drop the target to near death, with a chance that grows when the user's level is higher
 * than the target's.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_341 : SkillFuncBase {
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		int par = m_ParamA;
		// Each level the user has above the target adds m_ParamB. For example, m_ParamA 20,
		// m_ParamB 5 and levels 30 against 26 give 20 + 4*5 = 40 before the BAD_DEATH adjustment.
		if( pTarget.s.Lv < pUse.s.Lv ){
			par += (pUse.s.Lv - pTarget.s.Lv) * m_ParamB;
		}
		par = DF.GetMagicBadStateRegist( pUse, pTarget, par, eCharaParam.BAD_DEATH );
		pDamageText.SetAddParam( StateLabel.MES_NEAR_DEAD, par );
	}
	
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SkillViewFlag = false;
		int par = m_ParamA;
		if( pTarget.s.Lv < pUse.s.Lv ){
			par += (pUse.s.Lv - pTarget.s.Lv) * m_ParamB;
		}
		par = DF.GetMagicBadStateRegist( pUse, pTarget, par, eCharaParam.BAD_DEATH );
		// A target that is already dying counts as a miss even when the roll succeeds.
		if( StateCheck( pTarget, StateLabel.MES_NEAR_DEAD, par ) && !pTarget.isDying(false) ){
			pTarget.SkillViewFlag = true;
			pTarget.s.HpNow = pTarget.GetParam(eCharaParam.HP) * DF.DYING_PAR / 100;
			pTarget.EffectPlay(EffectLabel.BTL_059_DEATH_HIT,eEffecPos.BASE );
			yield return WaitTime(0.4f);
		}
		if( !pTarget.SkillViewFlag ){ pTarget.SetDamageView(StateLabel.VIEW_MISS); }
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.isDying(false) ){ return true; }
		return false;
	}
}
