/*
 * Rolls a death countdown on a target that was hit. The chance comes from the death resistance
 * roll on m_ParamB and is previewed under the countdown state.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 状態異常：死のカウント
/// </summary>
public class SkillFunc_086 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The resistance kind is BAD_DEATH, while the state shown is BAD_DEAD_COUNT.
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_DEATH);
		pDamageText.SetAddParam(StateLabel.BAD_DEAD_COUNT, badP); 
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag == false) yield break;
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_DEATH);
		if (StateCheck(pTarget, StateLabel.BAD_DEAD_COUNT, badP))
		{
			// Value 0, with the turn count taken from DF.COUNT_DEATH_TURN_BASE instead of a fixed
			// number.
			pTarget.SetStateParam(StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN_BASE);
			yield return WaitTime(0.4f);
		}
	}
}
