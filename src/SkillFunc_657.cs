/*
 * Applies a DEB_RES_SPIRIT_DW debuff to a target that was hit. m_ParamB feeds the success rate and
 * m_ParamC is the debuff amount. m_ParamD is the amount of a one-shot ONE_RES_DW state set when
 * damage is planned.
 */
using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_657 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int Rate;

		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		// Uses the same rate call as SetSkillParam, so the damage preview shows the figure the
		// real roll uses.
		pDamageText.SetAddParam(StateLabel.DEB_RES_SPIRIT_DW, Rate);
	}

	// 被ダメージの予定が立つ時に相手に対するパラメータセット
	public override void SetOneSkill_Target(CharaInfo pTarget)
	{
		pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamD, eTurnType.ONE, 1);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// A miss applies nothing and skips the wait.
		if (!hit_flag)
		{
			yield break;
		}

		int Rate;

		// 精神抵抗ダウン
		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		if ( StateCheck(pTarget, StateLabel.NONE, Rate) )
		{
			pTarget.SetStateParam(StateLabel.DEB_RES_SPIRIT_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);	// 精神抵抗ダウン
			pTarget.EffectPlay(DF.DEB_EFFECT_REGI, eEffecPos.BASE);

			yield return WaitTime(0.4f);
		}
	}
}
