/*
 * Sets two magic charge states from m_ParamA and m_ParamB, each with a count of 1 under
 * eTurnType.ALL rather than the 4 TURN counts the other buffs use. The AI uses it while either
 * state is missing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 魔法値上げるやつ
/// </summary>
public class SkillFunc_346 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_MAGIC_CHARGE1, m_ParamA, eTurnType.ALL, 1 );
		pTarget.SetStateParam( StateLabel.BUF_MAGIC_CHARGE2, m_ParamB, eTurnType.ALL, 1 );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_MAGIC_CHARGE1 )){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_MAGIC_CHARGE2 )){ return true; }
		return false;
	}
}
