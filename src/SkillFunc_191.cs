/// <summary>
/// GetAIUseCheck estimates the heal with GetHealSkillDamage under the current game mode's HealNG.
/// It returns true when the target's HP is below a percent threshold or its missing HP exceeds the
/// heal. SetSkillParam only shows VIEW_BACK_HEAL for a heal_ng result.
/// </summary>
public class SkillFunc_191 : SkillFuncBase
{
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		GameMode GameMode_data = ExcelDBController.GetData((GameModeLabel)(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));
		DamageInfo[] damage = GetHealSkillDamage(pUse, pTarget, m_SkillDB, GameMode_data.HealNG);
		if (damage[0].IsDamageZero())
		{
			return false;
		}
		AIType pAIType = ExcelDBController.GetData(pUse.s.aiType);
		// HealBonus index 1 is read while the user is dying and index 0 otherwise; that entry
		// selects whether AI_HEAL_PAR2 or AI_HEAL_PAR1 is the threshold.
		if (!pAIType.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP, null, false) * DF.AI_HEAL_PAR2 / 100)
		{
			return true;
		}
		if (pAIType.HealBonus[((!pUse.isDying(false)) ? 0 : 1)] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP, null, false) * DF.AI_HEAL_PAR1 / 100)
		{
			return true;
		}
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
