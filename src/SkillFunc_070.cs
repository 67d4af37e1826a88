/*
 * Shifts hate on each target by m_ParamA and keeps a running total of the changes in
 * m_Skill070Tmp. SetSkillParamAfter then gives the user the opposite of that total and clears it.
 * SetSkillParam must therefore run for every target before the after step. The AI allows the skill
 * only against a target that holds hate and outweighs the user on the AI hate and tank checks.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 敵のヘイト、もしくは味方全体のヘイト操作
/// </summary>
public class SkillFunc_070 : SkillFuncBase
{
	/// <summary>
	/// Sum of the hate changes applied to targets during one use. SetSkillParamAfter reads it and
	/// resets it to zero.
	/// </summary>
	int m_Skill070Tmp;
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		int hate_val = m_ParamA;
		// When the requested amount is larger in size than the target's current hate, the change
		// becomes -Hate, which brings hate to zero. For example, m_ParamA -50 against Hate 30
		// gives -30.
		if (Mathf.Abs(hate_val) > Mathf.Abs(pTarget.s.Hate))
		{
			hate_val = -pTarget.s.Hate;
		}

		pTarget.AddHate(hate_val);
		// With this passive, the change above has already been applied. The hate-fixed message is
		// shown instead, and the change is left out of the total.
		if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
		{
			pTarget.SetDamageView(StateLabel.MES_HATE_FIX, 0);
			hate_val = 0;
		}
		else if (hate_val > 0)
		{
			pTarget.SetDamageView(StateLabel.MES_HATE_ADD, 0);
		}
		else if (hate_val < 0)
		{
			pTarget.SetDamageView(StateLabel.MES_HATE_SUB, 0);
		}

		m_Skill070Tmp += hate_val;
		yield break;
	}

	public override IEnumerator SetSkillParamAfter(CharaInfo pUse)
	{
		// The user gets the negated total. For example, if targets lost 30 in all, the total is
		// -30 and the user gains 30.
		pUse.AddHate(-m_Skill070Tmp);
		if (-m_Skill070Tmp > 0)
		{
			pUse.SetDamageView(StateLabel.MES_HATE_ADD, 0);
		}
		if (-m_Skill070Tmp < 0)
		{
			pUse.SetDamageView(StateLabel.MES_HATE_SUB, 0);
		}
		// Reset so the next use starts summing from zero.
		m_Skill070Tmp = 0;
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET)) return false;
		// The AI uses the skill only if the target's AI hate weight is at least the user's, its
		// tank weight is no higher, and it has a positive AI hate weight and nonzero hate.
		if (pTarget.AIHateParam < pUse.AIHateParam) return false;
		if (pTarget.AITankParam > pUse.AITankParam) return false;
		if (pTarget.AIHateParam <= 0 || pTarget.s.Hate == 0) return false;
		return true;
	}
}
