using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 状態異常：麻痺
/// </summary>
public class SkillFunc_081 : SkillFuncBase
{
	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// Preview uses the same chance as the real roll below.
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, badP); 
	}

	/// <summary>
	/// 修飾用の効果処理
	/// </summary>
	/// <param name="pUse">使用者</param>
	/// <param name="pTarget">ターゲット</param>
	/// <param name="hit_flag">当たりフラグ</param>
	/// <param name="damage_info">与ダメージ情報</param>
	/// <returns>コルーチン</returns>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag == false) yield break;
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, badP))
		{
			// Paralysis lasts 2 turns with no strength value.
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2);
			yield return WaitTime(0.4f);
		}
	}
}
