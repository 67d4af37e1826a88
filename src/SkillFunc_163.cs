/*
 * Grants a FUNC-type defense boost and stacks a stance counter on the target. The AI keeps
 * choosing the skill until that counter reaches 3.
 */
using System.Collections;


/// <summary>
/// G_RM_SHIELD系
/// </summary>
public class SkillFunc_163 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 防御強化
		pTarget.SetStateParam(StateLabel.BUF_DEF_P_UP_N, m_ParamA, eTurnType.FUNC, 1);

		// The stance is created at value 0 only when absent, so the add below always has a state
		// to raise.
		if (pTarget.IsState(StateLabel.BUF_POSE) == false)
		{
			// 構え個
			pTarget.SetStateParam(StateLabel.BUF_POSE, 0, eTurnType.ALL, 1);
		}
		// Each use raises the stance value by 1.
		pTarget.AddStateParam(StateLabel.BUF_POSE, 1, 3);
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (pTarget.IsState(StateLabel.BUF_POSE) == false)
		{
			return true;
		}
		// For example, after three uses the value is 3 and the AI stops picking the skill.
		if (pTarget.GetStateParamA(StateLabel.BUF_POSE) < 3)
		{
			return true;
		}
		return false;
	}
}
