/*
 * SetOneSkill lowers the user's own hit rate for one turn by m_ParamB. On a hit, the skill also
 * gives a paralysis chance from m_ParamC, and the UI preview and the roll share the same
 * GetBadStateRegist value.
 */
using System.Collections;

/// <summary>
/// G_RM_ONE_DBF_HIT_PARALYZE系
/// </summary>
public class SkillFunc_174 : SkillFuncBase
{
	/// <summary>
	/// ワンターンスキル
	/// </summary>
	public override void SetOneSkill(CharaInfo pUse)
	{
		// Applied to the user itself with the ONE turn type and no source character.
		pUse.SetStateParam(StateLabel.ONE_HIT_P_DW, m_ParamB, eTurnType.ONE, 1, null);
	}

	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int num = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, num);
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Misses never paralyze.
		if (hit_flag == false)
		{
			yield break;
		}

		// 状態異常抵抗計算
		int num = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, num))
		{
			// Paralysis lasts 2 turns, shorter than the 4-turn states elsewhere here, and carries
			// no strength value.
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2, pUse);
			yield return WaitTime(0.4f);
		}
	}
}
