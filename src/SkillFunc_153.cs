/*
 * After a hit, rolls a spirit-resisted chance from m_ParamB to lower the target's speed by
 * m_ParamC. The UI preview shows the same GetDeBuffRegist value that the roll uses.
 */
using System.Collections;

/// <summary>
/// G_RM_DBF_SLOW系
/// </summary>
public class SkillFunc_153 : SkillFuncBase
{
	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_SPD_P_DW, num);
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// A miss ends the coroutine before any roll.
		if (hit_flag == false)
		{
			yield break;
		}

		// 状態異常抵抗計算
		int num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		// StateCheck is passed StateLabel.NONE instead of the debuff label. On success the debuff
		// lasts 4 turns, an effect plays and the coroutine waits 0.4 seconds.
		if (StateCheck(pTarget, StateLabel.NONE, num))
		{
			pTarget.SetStateParam(StateLabel.DEB_SPD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_SPD, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
