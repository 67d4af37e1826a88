/*
 * Grants a weapon damage bonus of m_ParamA to the target for 4 turns. The AI uses it only when
 * that bonus is absent.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_329 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_WEAPON_ADD_DMG, m_ParamA, eTurnType.TURN, 4, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_WEAPON_ADD_DMG )){ return true; }
		return false;
	}
}
