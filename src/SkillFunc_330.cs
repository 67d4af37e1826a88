/*
 * Grants three 4-turn buffs from the skill parameters: an all-parameter buff of m_ParamA, a
 * movement buff of m_ParamB, and a jump buff that takes both m_ParamC and m_ParamD. The AI uses it
 * while any of the three is missing.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_330 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_MOV_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_JMP_UP, m_ParamC, m_ParamD, eTurnType.TURN, 4, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_ALL_P_UP )){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_MOV_UP )){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_JMP_UP )){ return true; }
		return false;
	}
}
