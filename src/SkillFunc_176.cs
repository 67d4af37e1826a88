/*
 * On a hit, applies a death countdown with a chance that rises with the user's hate: m_ParamB plus
 * (Hate + 1) / m_ParamC, passed through the BAD_DEATH resist.
 */
using System.Collections;

/// <summary>
/// G_RM_DBF_HATE系
/// </summary>
public class SkillFunc_176 : SkillFuncBase
{
	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int param = m_ParamB;
		// Integer division: Hate 49 and m_ParamC 10 add 5, so m_ParamB 20 becomes 25. m_ParamC
		// must be nonzero.
		param += (pUse.s.Hate + 1) / m_ParamC;

		int num = DF.GetBadStateRegist(pUse, pTarget, param, eCharaParam.BAD_DEATH);
		pDamageText.SetAddParam(StateLabel.BAD_DEAD_COUNT, num);
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag == false)
		{
			yield break;
		}

		int param = m_ParamB;
		// Same formula as the preview, so the displayed chance matches the roll.
		param += (pUse.s.Hate + 1)/ m_ParamC;
		// 状態異常抵抗計算
		int num = DF.GetBadStateRegist(pUse, pTarget, param, eCharaParam.BAD_DEATH);
		if (StateCheck(pTarget, StateLabel.BAD_DEAD_COUNT, num))
		{
			// The countdown length is DF.COUNT_DEATH_TURN_BASE and no source character is
			// recorded.
			pTarget.SetStateParam(StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN_BASE, null);
			yield return WaitTime(0.4f);
		}
	}
}
