/*
 * Grants the BUF_AVD_P_UP_L_RANGE buff at m_ParamA to the target for 4 turns. The AI uses it only
 * when the target lacks it.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_344 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_AVD_P_UP_L_RANGE, m_ParamA, eTurnType.TURN, 4, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_AVD_P_UP_L_RANGE )){ return true; }
		return false;
	}
}
