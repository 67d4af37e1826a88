/*
 * Applies attack and defense buffs to the target from m_ParamA and m_ParamB, each for 4 turns. The
 * AI picks the skill while either buff is missing.
 */
using System.Collections;

/// <summary>
/// G_RM_BUF_STRONG系
/// </summary>
public class SkillFunc_167 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 攻撃強化1/4
		pTarget.SetStateParam(StateLabel.BUF_ATK_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		// 防御強化1/4
		pTarget.SetStateParam(StateLabel.BUF_DEF_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		// Each buff is set independently of whether the other already exists.
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 攻撃強化1/4
		if (pTarget.IsState(StateLabel.BUF_ATK_UP) == false)
		{
			return true;
		}
		// 防御強化1/4
		if (pTarget.IsState(StateLabel.BUF_DEF_UP) == false)
		{
			return true;
		}
		// The AI rejects the skill only when both buffs are already active.
		return false;
	}
}
