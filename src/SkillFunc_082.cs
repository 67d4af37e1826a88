/*
 * Tries four bad states on a target that was hit, each rolled separately against its own
 * resistance. Slow and poison share the chance parameter m_ParamB; silence and paralysis share
 * m_ParamC. A target that blocks all abnormal states shows the blocked message and gets no rolls.
 * The damage test previews the same four chances.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 状態異常：毒鈍足、沈黙麻痺
/// </summary>
public class SkillFunc_082 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// 毒鈍足について
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		// Both chances use m_ParamB but differ by resistance kind, so slow can land without poison
		// or the reverse.
		int badP2 = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
		pDamageText.SetAddParam(StateLabel.BAD_SLOW, badP);
		pDamageText.SetAddParam(StateLabel.BAD_POISON, badP2);
		// 沈黙麻痺について
		badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_SILENCE);
		badP2 = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_SILENCE, badP);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, badP2); 
	}

	/// <summary>
	/// 修飾用の効果処理
	/// </summary>
	/// <param name="pUse">使用者</param>
	/// <param name="pTarget">ターゲット</param>
	/// <param name="hit_flag">当たりフラグ</param>
	/// <param name="damage_info">与ダメージ情報</param>
	/// <returns>コルーチン</returns>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag == false) yield break;
		// Checked before any resistance is computed, so an immune target exits after the blocked
		// message.
		if (pTarget.IsInvalidAbnormal())
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL, 0);
			yield break;
		}

		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		int badP2 = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);

		// 毒鈍足
		if (StateCheck(pTarget, StateLabel.BAD_SLOW, badP))
		{
			// Slow carries value 0 for 4 turns. Each success pauses before the next roll.
			pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}
		if (StateCheck(pTarget, StateLabel.BAD_POISON, badP2))
		{
			// Poison strength equals the user's level, as in the single poison skill.
			pTarget.SetStateParam(StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4);// 術者のレベル値
			yield return WaitTime(0.4f);
		}

		// 沈黙麻痺
		badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_SILENCE);
		// Recomputed from m_ParamC, reusing the variables from the slow and poison pair.
		badP2 = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		if (StateCheck(pTarget, StateLabel.BAD_SILENCE, badP))
		{
			pTarget.SetStateParam(StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}
		if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, badP2))
		{
			// Paralysis here lasts 4 turns.
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}
	}
}
