/*
 * Grants guts and a per-turn HP heal, each for 4 turns, sized by m_ParamA and m_ParamB with the
 * user as source.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 根性＆徐々にHP回復
/// </summary>
public class SkillFunc_076 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_GUTS, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamB, eTurnType.TURN, 4, pUse);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The AI uses the skill while either state is missing on the target.
		if (pTarget.IsState(StateLabel.BUF_GUTS) == false) return true;
		if (pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL) == false) return true;
		return false;
	}
}
