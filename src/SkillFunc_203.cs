/// <summary>
/// SetSkillParam cures bad states chosen by m_ParamC and removes all debuffs, showing
/// MES_DEBUFF_REMOVE only if something was removed. GetAIUseCheck returns true at once when there
/// is anything to cure or remove. Otherwise it judges two heal entries, each aimed at HP or MP,
/// with percent thresholds and missing-amount checks.
/// </summary>
public class SkillFunc_203 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		BadStateHeal(m_ParamC, pTarget);
		if (pTarget.RemoveDebuffStateAll())
		{
			pTarget.SetDamageView(StateLabel.MES_DEBUFF_REMOVE, 0);
		}
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		AIType aitypeData = ExcelDBController.GetData(pUse.s.aiType);
		if (GetBadStateNum(m_ParamC, pTarget) > 0) return true;
		if (GetDeleateDebuffNum(pTarget) > 0) return true;
		GameMode GameMode_data = ExcelDBController.GetData((GameModeLabel)(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));
		DamageInfo[] damage = GetHealSkillDamage(pUse, pTarget, m_SkillDB, GameMode_data.HealNG);
		// If both entries are zero, there is nothing to heal either, so the skill is not worth
		// using.
		if (damage[0].IsDamageZero() && damage[1].IsDamageZero())
		{
			return false;
		}
		// Each nonzero entry is checked on its own, and one passing entry is enough.
		for (int i = 0; i < 2; i++)
		{
			if (!damage[i].IsDamageZero())
			{
				if (damage[i].targetType == eDamageTarget.HP)
				{
					if (!aitypeData.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP, null, false) * DF.AI_HEAL_PAR2 / 100)
					{
						return true;
					}
					if (aitypeData.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP, null, false) * DF.AI_HEAL_PAR1 / 100)
					{
						return true;
					}
					if (pTarget.GetParam(eCharaParam.HP, null, false) - pTarget.s.HpNow > -damage[i].damage)
					{
						return true;
					}
				}
				// The MP branch mirrors the HP one: max MP 100, MP 40 and damage -50 give 60 > 50,
				// so the check returns true.
				if (damage[i].targetType == eDamageTarget.MP)
				{
					if (!aitypeData.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP, null, false) * DF.AI_HEAL_PAR2 / 100)
					{
						return true;
					}
					if (aitypeData.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP, null, false) * DF.AI_HEAL_PAR1 / 100)
					{
						return true;
					}
					if (pTarget.GetParam(eCharaParam.MP, null, false) - pTarget.s.MpNow > -damage[i].damage)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// For example, 2 bad states and 1 debuff score 30.
		return (GetBadStateNum(m_ParamC, pTarget) + GetDeleateDebuffNum(pTarget)) * 10;
	}
}
