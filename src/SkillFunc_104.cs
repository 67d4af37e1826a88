/*
 * Lowers evasion by m_ParamB and fire resistance by m_ParamC for 4 turns each. Each debuff is
 * rolled separately against one spirit-resistance chance from m_ParamA. Spirit resistance of 200
 * or more blocks both, and MISS appears only when neither lands. The skill runs whatever hit_flag
 * is.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 回避力ダウン１＆炎耐性ダウン１
/// </summary>
public class SkillFunc_104 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// One chance is previewed for both debuffs, matching the single value rolled twice below.
		int regiP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_AVD_P_DW, regiP);
		pDamageText.SetAddParam(StateLabel.DEB_RES_FIRE_DW, regiP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Checked before SkillViewFlag is cleared, so a blocked target shows the blocked message
		// and not MISS.
		if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
		    yield break;
		}

		// Cleared so the MISS decision reflects only this use. Either successful roll sets it
		// again.
		pTarget.SkillViewFlag = false;
		int regiP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
		if (StateCheck(pTarget, StateLabel.NONE, regiP))
		{
			pTarget.SkillViewFlag = true;
			pTarget.SetStateParam(StateLabel.DEB_AVD_P_DW, m_ParamB, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_AVD, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
		// A second, separate roll with the same chance, so fire resistance can drop even when
		// evasion did not.
		if (StateCheck(pTarget, StateLabel.NONE, regiP))
		{
			pTarget.SkillViewFlag = true;
			pTarget.SetStateParam(StateLabel.DEB_RES_FIRE_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_REGI, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
		

		// True only when both rolls failed.
		if (pTarget.SkillViewFlag == false)
		{
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
        }
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The AI uses the skill while either debuff is missing on the target.
		if (pTarget.IsState(StateLabel.DEB_AVD_P_DW) == false) return true;
		if (pTarget.IsState(StateLabel.DEB_RES_FIRE_DW) == false) return true;
		return false;
	}
}
