/*
 * Applies two turn-based buffs to the target, with strengths m_ParamA and m_ParamB, each lasting 4
 * turns. The AI picks the skill while either buff is missing on the target.
 */
using System.Collections;

/// <summary>
/// G_RM_BUF_FORCE系
/// </summary>
public class SkillFunc_148 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 物理強化1/4
		pTarget.SetStateParam(StateLabel.BUF_ATK_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		// 魔法強化1/4
		pTarget.SetStateParam(StateLabel.BUF_MAT_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 物理強化1/4
		if (pTarget.IsState(StateLabel.BUF_ATK_P_UP) == false)
		{
			return true;
		}
		// 魔法強化1/4
		if (pTarget.IsState(StateLabel.BUF_MAT_P_UP) == false)
		{
			return true;
		}
		// The AI rejects the skill only when both buffs are already active.
		return false;
	}
}
