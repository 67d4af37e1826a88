/*
 * Grants an MP regeneration buff of strength m_ParamA for 4 turns. The AI requires the target to
 * be below half MP and not already buffed.
 */
using System.Collections;


/// <summary>
/// G_RM_BUF_MP系
/// </summary>
public class SkillFunc_168 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_MPR_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The half uses integer division: max MP 45 gives 22, so 22 MP already counts as enough.
		if (pTarget.s.MpNow >= pTarget.GetParam(eCharaParam.MP) / 2)
		{
			return false;
		}

		if (pTarget.IsState(StateLabel.BUF_MPR_UP) == false)
		{
			return true;
		}
		// An active buff also makes the AI decline.
		return false;
	}
}
