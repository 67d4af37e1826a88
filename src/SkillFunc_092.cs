/*
 * Gives the user, not the target, a speed-up buff of strength m_ParamB with turn type FUNC and
 * count 1. The AI likewise checks only the user for it.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 行動回復１時ATB増加
/// </summary>
public class SkillFunc_092 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pUse.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.FUNC, 1);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (pUse.IsState(StateLabel.BUF_SPD_P_UP) == false) return true;
		return false;
	}
}
