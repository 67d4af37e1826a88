/// <summary>
/// Changes the target's hate by m_ParamA with no cap. If the target has the SKILL_563_OTHER_TARGET
/// passive, it shows MES_HATE_FIX instead. The AI uses the skill only on a non-tank target with
/// nonzero hate and a positive AIHateParam, and never against that passive.
/// </summary>
public class SkillFunc_199 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.AddHate(m_ParamA);
		if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
		{
			pTarget.SetDamageView(StateLabel.MES_HATE_FIX, 0);
		}
		else
		{
			if (m_ParamA > 0)
			{
				pTarget.SetDamageView(StateLabel.MES_HATE_ADD, 0);
			}
			if (m_ParamA < 0)
			{
				pTarget.SetDamageView(StateLabel.MES_HATE_SUB, 0);
			}
		}
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// パッシブで効果が無くなる場合
		if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
		{
			return false;
		}
		if (pTarget.AITankParam == eAIRange.L)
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
