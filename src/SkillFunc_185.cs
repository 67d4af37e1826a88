/// <summary>
/// Heal skill. SetOneSkill gives the user a one-use ONE_HEAL_UP scaled by its hate. GetAIUseCheck
/// decides from an estimated heal and the target's HP. SetSkillParam only shows VIEW_BACK_HEAL when
/// the first damage entry is heal_ng.
/// </summary>
public class SkillFunc_185 : SkillFuncBase
{
	
	public override void SetOneSkill(CharaInfo pUse)
	{
		// This is integer division: hate 99 with m_ParamB 10 gives (99+1)/10 = 10.
		int hp = (pUse.s.Hate + 1) / m_ParamB;
		pUse.SetStateParam(StateLabel.ONE_HEAL_UP, hp, eTurnType.ONE, 1);
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		GameMode GameMode_data = ExcelDBController.GetData((GameModeLabel)(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));
		DamageInfo[] damage = GetHealSkillDamage(pUse, pTarget, m_SkillDB, GameMode_data.HealNG);
		if (damage[0].IsDamageZero())
		{
			return false;
		}
		AIType pAIType = ExcelDBController.GetData(pUse.s.aiType);
		if (!pAIType.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP, null, false) * DF.AI_HEAL_PAR2 / 100)
		{
			return true;
		}
		if (pAIType.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP, null, false) * DF.AI_HEAL_PAR1 / 100)
		{
			return true;
		}
		// The heal amount is negated here: max HP 500, HP 300 and damage -150 give 200 > 150, so
		// the check returns true.
		if (pTarget.GetParam(eCharaParam.HP, null, false) - pTarget.s.HpNow > -damage[0].damage)
		{
			return true;
		}
		return false;
	}
	
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (damage_info[0].heal_ng)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL, 0);
		}
		yield break;
	}
}
