/*
 * Puts a physical full-guard buff of strength m_ParamA on the target, using turn type FUNC with
 * count 1. The AI uses it only while the target lacks the state.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// （防御力貫通）物理完全防御
/// </summary>
public class SkillFunc_075 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_PERFECT_DEF_PYH, m_ParamA, eTurnType.FUNC, 1);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (pTarget.IsState(StateLabel.BUF_PERFECT_DEF_PYH) == false) return true;
		return false;
	}
}
