/*
 * Gives the target attack-up and hit-up percentage buffs for 4 turns, sized by m_ParamA and
 * m_ParamB, with the user passed as source.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 攻撃力UP1＆HIT UP1
/// </summary>
public class SkillFunc_071 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_ATK_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_HIT_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The AI uses the skill while either buff is missing and skips it only when both are
		// active.
		if (pTarget.IsState(StateLabel.BUF_ATK_P_UP) == false) return true;
		if (pTarget.IsState(StateLabel.BUF_HIT_P_UP) == false) return true;
		return false;
	}
}
