/*
 * After a hit, rolls the magic bad-state resist chance from m_ParamB against BAD_SILENCE and, on
 * success, silences the target for 4 turns. The preview shows the same chance.
 */
using System.Collections;

/// <summary>
/// G_RM_DBF_SILENCE系
/// </summary>
public class SkillFunc_155 : SkillFuncBase
{
	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int num = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
		pDamageText.SetAddParam(StateLabel.BAD_SILENCE, num);
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// A miss ends the coroutine without rolling.
		if (hit_flag == false)
		{
			yield break;
		}

		// 状態異常抵抗計算
		int num = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
		if (StateCheck(pTarget, StateLabel.BAD_SILENCE, num))
		{
			// Unlike the stat debuffs in this group, no user is recorded and no effect plays; only
			// the 0.4 second wait follows.
			pTarget.SetStateParam(StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}
	}
}
