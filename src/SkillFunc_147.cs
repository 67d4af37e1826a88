using System.Collections;
using lorriMex;
using UnityEngine;


/// <summary>
/// G_RM_RESUCITATION系
/// </summary>
public class SkillFunc_147 : SkillFuncBase
{
	/// <summary>
	/// ダメージ処理をスキップするか
	/// </summary>
	public override bool GetType_DamageFuncSkip()
	{
		// Revival sets HP directly below, so the normal damage step is skipped.
		return true;
	}

	/// <summary>
	/// 蘇生％
	/// </summary>
	public override int GetResurrectionPer(CharaInfo pTarget)
	{
		return m_ParamA;
	}

	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The preview shows the revival chance in percent, taken from m_ParamA.
		pDamageText.SetAddParam(StateLabel.OTH_REVIVE, GetResurrectionPer(pTarget));
	}

	/// <summary>
	/// ターゲットの判定を行う
	/// </summary>
	/// <param name="pUse">The p use.</param>
	/// <param name="pTargetMap">The p target map.</param>
	/// <param name="override_type">Override type.</param>
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		CharaInfo pTarget = pTargetMap.GetCharaInfo(true);
		// Only an occupied tile can be targeted.
		if (pTarget == null)
		{
			return false;
		}
		// 自身と敵対
		if (pUse.s.UType != pTarget.s.UType)
		{
			// Only allies on the user's side can be revived.
			return false;
		}
		return (pTarget.s.BattleFlag == eBattleChara.DEAD);
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// A failed roll leaves the target dead with no message.
		if (!SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(GetResurrectionPer(pTarget)))
		{
			yield break;
		}

		// 状態初期化
		pTarget.ResetStatus(false);
		// 戦闘状態
		pTarget.s.BattleFlag = eBattleChara.MAP;

		pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, damage_info[0].damage);

		// HP is zeroed first so the negative heal amount becomes the new HP exactly; damage -50
		// gives HP 50.
		pTarget.s.HpNow = 0;
		pTarget.AddHP(-damage_info[0].damage);
		// Hate grows by the amount healed, taken as a positive value.
		pUse.TmpHateAdd += Mathf.Abs(damage_info[0].damage);

		pTarget.SetStatusIcon();
	}
}
