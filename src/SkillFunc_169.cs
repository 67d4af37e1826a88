/*
 * Boosts movement and jumping before the move, since UseMoveAfter returns false. Both states use
 * the FUNC turn type with a count of 1.
 */
using System.Collections;


/// <summary>
/// G_RM_BUF_MOV系
/// </summary>
public class SkillFunc_169 : SkillFuncBase
{
	/// <summary>
	/// 移動前、移動後どっちに使うスキルか
	/// </summary>
	public override bool UseMoveAfter()
	{
		// 移動前
		return false;
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_MOV_UP_N, m_ParamA, eTurnType.FUNC, 1);
		// The jump boost passes two values, m_ParamB and m_ParamC, unlike the movement boost's
		// single m_ParamA.
		pTarget.SetStateParam(StateLabel.BUF_JMP_UP_N, m_ParamB, m_ParamC, eTurnType.FUNC, 1);
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 移動強化
		if (pTarget.IsState(StateLabel.BUF_MOV_UP_N) == false)
		{
			return true;
		}
		// ジャンプ強化
		if (pTarget.IsState(StateLabel.BUF_JMP_UP_N) == false)
		{
			return true;
		}
		// The AI skips the skill only when both boosts are active.
		return false;
	}
}
