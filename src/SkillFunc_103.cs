/*
 * Extends the target's movement range by m_ParamA for 4 turns, with the user as source. The AI
 * uses it only while the target lacks this buff.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 移動範囲拡張
/// </summary>
public class SkillFunc_103 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_MOV_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (pTarget.IsState(StateLabel.BUF_MOV_UP) == false) return true;
		return false;
	}
}
