/*
 * Revives a fallen ally. TargetCheck accepts only a dead character on the user's side, and
 * GetType_DamageFuncSkip returns true. SetSkillParam rolls the revive chance from m_ParamA, then
 * resets status, returns the character to the map and sets HP from the first damage entry.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 死亡状態味方復活（MAX÷指定％）
/// </summary>
public class SkillFunc_090 : SkillFuncBase
{
	/// <summary>
	/// 他の効果を行わないか判定
	/// </summary>
	/// <returns>true:他の効果をスキップする</returns>
	public override bool GetType_DamageFuncSkip()
	{
		return true;
	}

	/// <summary>
	/// 復活確率
	/// </summary>
	/// <param name="pTarget"></param>
	/// <returns></returns>
	public override int GetResurrectionPer(CharaInfo pTarget)
	{
		// The target is not used, so every target gets the same m_ParamA chance.
		return m_ParamA;
	}

	/// <summary>
	/// ダメージテストにステート情報追加
	/// </summary>
	/// <param name="pDamageText"></param>
	/// <param name="pUse"></param>
	/// <param name="pTarget"></param>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int resurrP = GetResurrectionPer(pTarget);
		pDamageText.SetAddParam(StateLabel.OTH_REVIVE, resurrP);
	}

	/// <summary>
	/// スキルの使用が可能かどうか判定
	/// </summary>
	/// <param name="pUse">発動者</param>
	/// <param name="pTargetMap">対象となるマップ info</param>
	/// <param name="override_type">ティースト用ターゲットタイプ</param>
	/// <returns>true:使用可能 false:使用不可</returns>
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		// 存在しているかをチェックする
		CharaInfo pChara = pTargetMap.GetCharaInfo(true);
		// An empty cell cannot be targeted.
		if (pChara == null) return false;

		// 味方のスキルなので、味方じゃなければ使用できない
		if (pUse.s.UType != pChara.s.UType) return false;

		// 死んでいないといけない
		return (pChara.s.BattleFlag == eBattleChara.DEAD);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 復活確率を満たしてない場合MISSを表示
		if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(GetResurrectionPer(pTarget)) == false)
		{
			// On a failed roll the target stays dead and only MISS is shown.
			pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
			yield break;
		}

		pTarget.ResetStatus();
		// Status is reset first, then the battle flag moves from DEAD to MAP.
		pTarget.s.BattleFlag = eBattleChara.MAP;
		pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, damage_info[0].damage);
		// HP restarts from zero, so AddHP receives the negated first damage value. For example, a
		// value of -120 gives AddHP 120. damage_info must hold at least one entry.
		pTarget.s.HpNow = 0;
		pTarget.AddHP(-damage_info[0].damage);
		pUse.TmpHateAdd += Mathf.Abs(damage_info[0].damage);// 蘇生した場合、敵視増加量と味方の敵視はダメージ量と同等になる。
		pTarget.SetStatusIcon();
	}
}
