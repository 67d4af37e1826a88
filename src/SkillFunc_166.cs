/*
 * Cures the bad states selected by m_ParamB on the target and also counts as a heal in the AI's
 * decision. GetBadStateNum counts the curable states, and that count also gives the target score
 * at ten points each.
 */
using System.Collections;
using lorriMex;


/// <summary>
/// G_RM_BUF_RECOVERY系
/// </summary>
public class SkillFunc_166 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 回復無効表示
		if (damage_info[0].heal_ng && GetBadStateNum(m_ParamB, pTarget) <= 0)
		{
			// The reversed-heal message appears only when healing is blocked and nothing is
			// curable.
			pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL, 0, false);
		}

		// The cure runs whether or not heal_ng is set.
		BadStateHeal(m_ParamB, pTarget);
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 状態異常が治せたら
		if (GetBadStateNum(m_ParamB, pTarget) > 0)
		{
			// Curable states take priority over every HP check.
			return true;
		}

		GameMode mode = ExcelDBController.GetData( (GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1) );
		DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, mode.HealNG);
		// 回復無効状態なら対象外
		if (damage_info[0].IsDamageZero())
		{
			// With nothing to cure, a zero estimated heal rules the skill out.
			return false;
		}

		AIType ai_type = ExcelDBController.GetData(pUse.s.aiType);
		// HealBonus index 1 applies when the user is dying. A false entry uses AI_HEAL_PAR2 and a
		// true entry uses AI_HEAL_PAR1, both as percentages of max HP.
		if (ai_type.HealBonus[pUse.isDying() ? 1 : 0] == false && pTarget.s.HpNow < (pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2 / 100))
		{
			return true;
		}
		if (ai_type.HealBonus[pUse.isDying() ? 1 : 0] == true && pTarget.s.HpNow < (pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1 / 100))
		{
			return true;
		}
		
		// 回復出来る残りHPあるかどうか
		if (pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -damage_info[0].damage)
		{
			// Otherwise the skill is used when missing HP exceeds the negated heal: for example,
			// max 500, current 300 and damage -150 give 200 > 150.
			return true;
		}
		return false;
	}

	/// <summary>
	/// AIのターゲット選定時スコア加算値分計算を行う
	/// </summary>
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// For example, two curable states score 20.
		return GetBadStateNum(m_ParamB, pTarget) * 10;
	}
}
