/*
 * Raises the target's avoidance by m_ParamA for 4 turns. The AI uses the skill only when the
 * target lacks that buff.
 */
using System.Collections;

/// <summary>
/// G_RM_BUF_AVOID系
/// </summary>
public class SkillFunc_165 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 回避強化1/4
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 回避強化1/4
		if (pTarget.IsState(StateLabel.BUF_AVD_P_UP) == false)
		{
			return true;
		}
		// If the buff is already active, the AI declines.
		return false;
	}
}
