/*
 * Grants a water attack-up of m_ParamA and a water weapon attribute for 4 turns each. The AI picks
 * it only while the target lacks one of the two.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_327 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_POW_UP_WATER, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_WEAPON_ATTR_WATER, 0, eTurnType.TURN, 4, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_POW_UP_WATER )){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_WEAPON_ATTR_WATER )){ return true; }
		return false;
	}
}
