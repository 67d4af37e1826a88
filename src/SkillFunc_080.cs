/*
 * Rolls poison on a target that was hit. The chance comes from the poison bad-state resistance
 * roll on m_ParamB, and the damage test previews the same chance.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 状態異常：猛毒
/// </summary>
public class SkillFunc_080 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
		pDamageText.SetAddParam(StateLabel.BAD_POISON, badP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// A miss ends the coroutine with no roll and no MISS display.
		if (hit_flag == false) yield break;
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
		if (StateCheck(pTarget, StateLabel.BAD_POISON, badP))
		{
			// Poison strength is the user's level, so a level-20 user gives 20. It lasts 4 turns,
			// and a pause follows only a successful roll.
			pTarget.SetStateParam(StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4);// 術者のレベル値
			yield return WaitTime(0.4f);
		}
	}
}
