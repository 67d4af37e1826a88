/*
 * On a hit, applies an all-stats-down debuff of strength m_ParamC for 4 turns when the
 * spirit-resistance debuff roll on m_ParamB succeeds.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 全能力ダウン
/// </summary>
public class SkillFunc_102 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// Shows the same chance SetSkillParam rolls, under the debuff's state.
		int badP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_ALL_P_DW, badP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// A miss skips the roll without showing MISS.
		if (hit_flag == false) yield break;
		int regiP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		// Debuff rolls in these skills pass StateLabel.NONE, while bad-state rolls pass their own
		// label.
		if (StateCheck(pTarget, StateLabel.NONE, regiP))
		{
			pTarget.SetStateParam(StateLabel.DEB_ALL_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_ALL, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
