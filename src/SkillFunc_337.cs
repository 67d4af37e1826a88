/*
 * Grants a speed buff of m_ParamA to the target for 4 turns. The AI uses it only when the target
 * lacks that buff.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_337 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_SPD_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_SPD_P_UP )){ return true; }
		return false;
	}
}
