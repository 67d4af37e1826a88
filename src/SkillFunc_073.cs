/*
 * Grants defense-up and magic-defense-up and applies an evasion-down, each for 4 turns and sized
 * by m_ParamA, m_ParamB and m_ParamC.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 防御UP3、魔防UP3、回避力低下3
/// </summary>
public class SkillFunc_073 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_DEF_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_MDF_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.DEB_AVD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The evasion debuff is ignored here: the AI uses the skill while either defense buff is
		// absent.
		if (pTarget.IsState(StateLabel.BUF_DEF_P_UP) == false) return true;
		if (pTarget.IsState(StateLabel.BUF_MDF_P_UP) == false) return true;
		return false;
	}
}
