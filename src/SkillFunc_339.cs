/*
 * Tries to paralyze the target for 4 turns, rolling against a chance that DF derives from m_ParamA
 * and BAD_PARALYZE; the preview shows the same chance. On failure SkillViewFlag stays false and a
 * miss label is shown. The AI uses it only on a target that is not already paralyzed.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_339 : SkillFuncBase {
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_PARALYZE );
		pDamageText.SetAddParam( StateLabel.BAD_PARALYZE, par );
	}
	
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SkillViewFlag = false;
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_PARALYZE );
		if( StateCheck( pTarget, StateLabel.BAD_PARALYZE, par ) ){
			pTarget.SkillViewFlag = true;
			pTarget.SetStateParam( StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4 );
			yield return WaitTime(0.4f);
		}
		if( !pTarget.SkillViewFlag ){ pTarget.SetDamageView(StateLabel.VIEW_MISS); }
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BAD_PARALYZE )){ return true; }
		return false;
	}
}
