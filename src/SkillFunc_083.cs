/*
 * Lowers hit and evasion on a target that was hit, each with strength m_ParamC for 4 turns. Each
 * debuff is rolled separately against one spirit-resistance chance from m_ParamB. A spirit
 * resistance of 200 or more blocks both outright.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 命中回避ダウン
/// </summary>
public class SkillFunc_083 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// One value is shown for both debuffs because SetSkillParam rolls the same chance twice.
		int badP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_HIT_P_DW, badP);
		pDamageText.SetAddParam(StateLabel.DEB_AVD_P_DW, badP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag == false) yield break;
		// At 200 or more, the blocked-debuff message replaces both rolls. A value of 199 still
		// rolls.
		if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}

		int regiP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		if (StateCheck(pTarget, StateLabel.NONE, regiP))
		{
			pTarget.SetStateParam(StateLabel.DEB_HIT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_HIT, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}

		// A second, separate roll with the same chance, so the target may receive either debuff,
		// both, or neither. No MISS is shown when both fail.
		if (StateCheck(pTarget, StateLabel.NONE, regiP))
		{
			pTarget.SetStateParam(StateLabel.DEB_AVD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_AVD, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
