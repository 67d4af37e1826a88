/*
 * Grants a fire attack-up of m_ParamA and a fire weapon attribute to the target, each for 4 turns
 * credited to the user. The AI uses it while either state is missing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 炎のバフ
/// </summary>
public class SkillFunc_326 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_POW_UP_FIRE, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_WEAPON_ATTR_FIRE, 0, eTurnType.TURN, 4, pUse );
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.BUF_POW_UP_FIRE )){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_WEAPON_ATTR_FIRE )){ return true; }
		return false;
	}
}
