/*
 * On a hit, rolls slow with m_ParamB and paralysis with m_ParamC, each against its own resistance
 * and each lasting 2 turns. A target that blocks all abnormal states shows the blocked message
 * instead, and neither roll happens.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 状態異常：速鈍足、麻痺
/// </summary>
public class SkillFunc_097 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// 速鈍足について
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		pDamageText.SetAddParam(StateLabel.BAD_SLOW, badP);
		// 麻痺について
		badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, badP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag == false) yield break;
		// The immunity check comes before both rolls, so neither is attempted.
		if (pTarget.IsInvalidAbnormal())
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL, 0);
			yield break;
		}

		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);

		// 速鈍足
		if (StateCheck(pTarget, StateLabel.BAD_SLOW, badP))
		{
			// Slow lasts 2 turns here, where the single-slow skill uses 4.
			pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 2);
			yield return WaitTime(0.4f);
		}

		// Paralysis uses its own parameter, so its chance can differ from slow's. One result does
		// not affect the other.
		badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, badP))
		{
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2);
			yield return WaitTime(0.4f);
		}
	}
}
