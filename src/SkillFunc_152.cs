/*
 * The effect itself only displays a reversed-heal message when the heal result carries heal_ng.
 * The AI side estimates the MP heal for the current game mode and decides from percentage
 * thresholds.
 */
using System.Collections;
using lorriMex;


/// <summary>
/// G_RM_BUF_NO_HEAL戻しスキル系
/// </summary>
public class SkillFunc_152 : SkillFuncBase
{
	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The GameMode row is looked up with the stored mode index plus one, and its HealNG value
		// feeds the heal estimate.
		GameMode mode = ExcelDBController.GetData((GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));
		DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, mode.HealNG);
		if (damage_info[0].IsDamageZero())
		{
			// A zero estimated heal means the skill would do nothing, so the AI skips it.
			return false;
		}

		AIType ai_type = ExcelDBController.GetData(pUse.s.aiType);
		// HealBonus is indexed 1 when the user is dying and 0 otherwise. A false entry tests
		// against AI_HEAL_PAR2 and a true entry against AI_HEAL_PAR1, both as percentages of max
		// MP.
		if (ai_type.HealBonus[pUse.isDying() ? 1 : 0] == false && pTarget.s.MpNow < (pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100))
		{
			return true;
		}
		if (ai_type.HealBonus[pUse.isDying() ? 1 : 0] == true && pTarget.s.MpNow < (pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100))
		{
			return true;
		}

		// 回復出来る残りMPあるかどうか
		if (pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow > -damage_info[0].damage)
		{
			// This is reached above the threshold. The check compares missing MP with the negated
			// heal damage: for example, max 100, current 60 and damage -30 give 40 > 30, which
			// returns true.
			return true;
		}
		return false;
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Only the heal_ng case is handled here; otherwise the coroutine ends with no output.
		if (damage_info[0].heal_ng)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL, 0, false);
		}
		yield break;
	}
}
