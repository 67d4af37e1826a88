/*
 * Applies hit, avoidance and speed buffs to the target from m_ParamA, m_ParamB and m_ParamC, each
 * for 4 turns. The AI uses the skill as long as any one of the three is missing.
 */
using System.Collections;

/// <summary>
/// G_RM_BUF_POWER系
/// </summary>
public class SkillFunc_150 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 命中強化1/4
		pTarget.SetStateParam(StateLabel.BUF_HIT_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		// 回避強化1/4
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		// 速度強化1/4
		pTarget.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamC, eTurnType.TURN, 4, pUse);
		// The three buffs are set independently, so one already active does not prevent the others
		// from being set.
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 命中強化1/4
		if (pTarget.IsState(StateLabel.BUF_HIT_P_UP) == false)
		{
			return true;
		}
		// 回避強化1/4
		if (pTarget.IsState(StateLabel.BUF_AVD_P_UP) == false)
		{
			return true;
		}
		// 速度強化1/4
		if (pTarget.IsState(StateLabel.BUF_SPD_P_UP) == false)
		{
			return true;
		}
		// The AI rejects the skill only when all three buffs are present.
		return false;
	}
}
