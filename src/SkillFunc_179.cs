/*
 * On a hit, makes two independent rolls. The first is a magic-resisted slow from m_ParamB, and the
 * second is a spirit-resisted avoidance debuff from m_ParamC with strength m_ParamD. The UI
 * preview lists both chances.
 */
using System.Collections;

/// <summary>
/// G_RM_SLOW_AVD系
/// </summary>
public class SkillFunc_179 : SkillFuncBase
{
	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int num = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		pDamageText.SetAddParam(StateLabel.BAD_SLOW, num);
		
		// num is reused for the second chance.
		num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_AVD_P_DW, num);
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

		// 状態異常抵抗計算
		int num = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		// A failed slow roll does not stop the avoidance roll. Each success adds its own 0.4
		// second wait, up to 0.8 seconds in total.
		if (StateCheck(pTarget, StateLabel.BAD_SLOW, num))
		{
			// Slow records no user and no strength value, and lasts 4 turns.
			pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}


		// 状態異常抵抗計算
		num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
		// The second roll passes StateLabel.NONE, like the other stat debuffs.
		if (StateCheck(pTarget, StateLabel.NONE, num))
		{
			pTarget.SetStateParam(StateLabel.DEB_AVD_P_DW, m_ParamD, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_AVD, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
