/// <summary>
/// Moves hate from targets to the user: each SetSkillParam call changes one target's hate by
/// m_ParamA, capped at minus that target's current hate, and adds the counted change to
/// m_Skill182Tmp. SetSkillParamAfter must run after the target calls, because it gives the user the
/// negated total and then clears it.
/// </summary>
public class SkillFunc_182 : SkillFuncBase
{
	
	private int m_Skill182Tmp;
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 実際に下げた下がった値を保持しておく。
		int hate_sub = m_ParamA;
		// ヘイトが0にはなっても、マイナスにはならない
		if (UnityEngine.Mathf.Abs(hate_sub) > UnityEngine.Mathf.Abs(pTarget.s.Hate))
		{
			// For example, m_ParamA -30 on a target with hate 20 becomes -20.
			hate_sub = -pTarget.s.Hate;
		}
		pTarget.AddHate(hate_sub);
		if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
		{
			pTarget.SetDamageView(StateLabel.MES_HATE_FIX, 0);
			// The change above is still applied to the target, but it is not counted toward the
			// user's gain.
			hate_sub = 0;
		}
		else
		{
			if (hate_sub > 0)
			{
				pTarget.SetDamageView(StateLabel.MES_HATE_ADD, 0);
			}
			if (hate_sub < 0)
			{
				pTarget.SetDamageView(StateLabel.MES_HATE_SUB, 0);
			}
		}
		m_Skill182Tmp = m_Skill182Tmp + hate_sub;
		yield break;
	}
	
	public override System.Collections.IEnumerator SetSkillParamAfter(CharaInfo pUse)
	{
		// 仲間のヘイトを獲得する為、そとからプラスする。
		pUse.AddHate(-m_Skill182Tmp);
		// If two targets were each lowered by 20, the total here is -40, so the user gains 40.
		if (-m_Skill182Tmp > 0)
		{
			pUse.SetDamageView(StateLabel.MES_HATE_ADD, 0);
		}
		if (-m_Skill182Tmp < 0)
		{
			pUse.SetDamageView(StateLabel.MES_HATE_SUB, 0);
		}
		m_Skill182Tmp = 0;
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// パッシブで効果が無くなる場合
		if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
		{
			return false;
		}
		// 自分が壁の場合は使わない (敵を下げてしまう)
		if (pUse.AITankParam == eAIRange.L)
		{
			return false;
		}
		// ターゲットが壁ならヘイトを上げるために使う
		if (pTarget.AITankParam != eAIRange.L)
		{
			return false;
		}
		// ターゲットのヘイトが低くて、ターゲットのヘイトがゼロじゃない場合
		if (pTarget.AIHateParam <= 0 || pTarget.s.Hate == 0)
		{
			return false;
		}
		return true;
	}
}
