/*
 * Hides the target for m_ParamA turns; here the parameter is the duration, not a strength. The AI
 * uses it only when the target is not already hidden.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_345 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_HIDE, 0, eTurnType.TURN, m_ParamA, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_HIDE )){ return true; }
		return false;
	}
}
