/*
 * Tries to put a death countdown on the target lasting DF.COUNT_DEATH_TURN1 turns, rolling against
 * a chance DF derives from m_ParamA and BAD_DEATH. The preview and the roll use the same chance, a
 * failure shows a miss label, and the AI skips targets that already carry the countdown.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_340 : SkillFuncBase {
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );
		pDamageText.SetAddParam( StateLabel.BAD_DEAD_COUNT, par );
	}
	
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SkillViewFlag = false;
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );
		if( StateCheck( pTarget, StateLabel.BAD_DEAD_COUNT, par ) ){
			pTarget.SkillViewFlag = true;
			pTarget.SetStateParam( StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN1 );
			yield return WaitTime(0.4f);
		}
		if( !pTarget.SkillViewFlag ){ pTarget.SetDamageView(StateLabel.VIEW_MISS); }
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BAD_DEAD_COUNT )){ return true; }
		return false;
	}
}
