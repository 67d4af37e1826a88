/*
 * Grants a wind attack-up of m_ParamA and a wind weapon attribute for 4 turns each. The AI picks
 * it only while the target lacks one of the two.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_328 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_POW_UP_WIND, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_WEAPON_ATTR_WIND, 0, eTurnType.TURN, 4, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_POW_UP_WIND )){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_WEAPON_ATTR_WIND )){ return true; }
		return false;
	}
}
