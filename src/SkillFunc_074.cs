/*
 * Puts a magic-reflect buff of strength m_ParamA on the target for 1 turn, with no source
 * character. The AI uses it only while the target lacks that state.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 魔法反射
/// </summary>
public class SkillFunc_074 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_REF_MAG, m_ParamA, eTurnType.TURN, 1);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (pTarget.IsState(StateLabel.BUF_REF_MAG) == false) return true;
		return false;
	}
}
