/*
 * On a hit, rolls slow on the target with a chance from the slow bad-state resistance on m_ParamB.
 * The damage test previews the same chance.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 状態異常：速鈍足
/// </summary>
public class SkillFunc_093 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		pDamageText.SetAddParam(StateLabel.BAD_SLOW, badP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// A miss exits without a roll or a MISS message.
		if (hit_flag == false) yield break;
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		if (StateCheck(pTarget, StateLabel.BAD_SLOW, badP))
		{
			// Slow carries value 0 for 4 turns, followed by a pause before the coroutine ends.
			pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}
	}
}
