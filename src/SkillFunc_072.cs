/*
 * Applies an all-stats-down debuff when the spirit-resistance debuff roll succeeds. The damage
 * test previews the same chance, and MISS is shown when the roll fails.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 全能力低下1
/// </summary>
public class SkillFunc_072 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The chance is built from m_ParamA, the same call SetSkillParam makes, so the preview
		// matches the real roll.
		int regiP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_ALL_P_DW, regiP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Cleared first so the flag reflects only this use. It is set true only when the roll
		// succeeds.
		pTarget.SkillViewFlag = false;
		int regiP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
		if (StateCheck(pTarget, StateLabel.NONE, regiP))
		{
			pTarget.SkillViewFlag = true;
			// Debuff strength is m_ParamB, lasting 4 turns, with the user as source.
			pTarget.SetStateParam(StateLabel.DEB_ALL_P_DW, m_ParamB, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_ALL, eEffecPos.BASE);
		}

		if (!pTarget.SkillViewFlag)
		{
			pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
		}

		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The AI uses the skill only while the target lacks this debuff.
		if (pTarget.IsState(StateLabel.DEB_ALL_P_DW) == false) return true;
		
		return false;
	}
}
