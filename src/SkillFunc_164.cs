/*
 * Multi-hit attack whose hit count and per-hit power both come from the user's BUF_POSE stance
 * counter, which the shield skill stacks. SetSkillParam swings once per stack and rolls hit for
 * each swing, applying damage through SetMultiHitDamage. It then restores animation speed and
 * deletes the stance. GetSkillDamage estimates damage as one hit times the count, and the AI uses
 * the skill only with at least one stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;


/// <summary>
/// G_RM_ATK_VARIABLE_GUARD系
/// </summary>
public class SkillFunc_164 : SkillFuncBase
{
	/// <summary>
	/// スキルダメージ計算を行う
	/// </summary>
	public override int GetSkillDamage(CharaInfo pUse, CharaInfo pTarget, CharaSkillInfo pSkill, bool Rand, bool aiRegi)
	{
		int num = pUse.GetStateParamA(StateLabel.BUF_POSE);

		// Power grows with stacks: m_ParamA 100, m_ParamB 20 and 3 stacks give param1 160.
		int param1 = m_ParamA + m_ParamB * num;
		// Only the non-random estimate is computed; a random request returns DAMAGE_NONE.
		if (Rand == false)
		{
			// Multiplying by num counts every hit as landing; with zero stacks the estimate is 0.
			return MBattle.GetDamageAtk(pUse, pTarget, param1, pUse.GetSkillRegiType(pSkill.SkillLabel), eDamageTarget.HP, Rand, aiRegi).damage * num;
		}
		return DF.DAMAGE_NONE;
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		CharaSkillInfo pSkill = pUse.GetCharaSkillInfo(m_SkillDB.SkillLabel);
		Equip pArmsDB = pUse.GetEquipDB(eEquipSlot.WEAPON);

		int attack_num = pUse.GetStateParamA(StateLabel.BUF_POSE);
		int param1 = m_ParamA + m_ParamB * attack_num;
		int hit = MBattle.GetHitSkill(pUse, pTarget, pSkill);

		// Both characters animate at double speed during the combo and are set back to 1.0 after
		// the loop.
		pUse.SetAnimationSpeed(2.0f);
		pTarget.SetAnimationSpeed(2.0f);

		int bp_add = 0;
		for (int i = 0; i < attack_num; ++i)
		{
			// A random offset t selects animation 24 + t for this swing.
			int t = SingletonMonoBehaviour<RandomTableManager>.I.GetRange(0, 4);
			pUse.SetAttackType((AnimeTypeLabel)(24 + t), true);
			pUse.SetAnime(eAnimatorTrigger.TriggerAttack);
			yield return WaitTime(pArmsDB.WaitTime / 2.0f);

			if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(hit) == false)
			{
				pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false);
				// On a miss, if SodeCheck returns non-null, Sode runs and the remaining swings are
				// abandoned.
				if (null != pTarget.SodeCheck(pUse))
				{
					pTarget.Sode(pUse);
					break;
				}
			}
			else
			{
				pTarget.EffectPlay(pUse.GetAttackEffect(), eEffecPos.BASE);
				m_DamageInfo[0] = MBattle.GetDamageAtk(pUse, pTarget, param1, pUse.GetSkillRegiType(m_SkillDB.SkillLabel), eDamageTarget.HP);
				int add = SetMultiHitDamage(pUse, pTarget, m_DamageInfo, m_SkillDB);

				// 最初にヒットしていたら
				if (m_DamageInfo[0].IsDamageZero() == false && add > 0)
				{
					// bp_add grows only when the first damage entry is nonzero and
					// SetMultiHitDamage returned a positive amount.
					bp_add += add;
				}

				// 完全ガードした時の削り
				if (pTarget.IsState(StateLabel.BUF_PERFECT_DEF_PYH))
				{
					// Each landed hit wears one point off the target's perfect physical guard, and
					// the state is deleted once it reaches zero or less.
					pTarget.SubStateParam(StateLabel.BUF_PERFECT_DEF_PYH, 1);
					if (pTarget.GetStateParamA(StateLabel.BUF_PERFECT_DEF_PYH) <= 0)
					{
						pTarget.DelStateParam(StateLabel.BUF_PERFECT_DEF_PYH);
					}
				}
			}
			// A short pause and an animation change on both sides separate each swing.
			yield return WaitTime(0.1f);
			pUse.SetAnime(eAnimatorTrigger.TriggerAnimChange);
			pTarget.SetAnime(eAnimatorTrigger.TriggerAnimChange);
		}
		pUse.SetAnimationSpeed(1.0f);
		pTarget.SetAnimationSpeed(1.0f);
		// Deleting the stance uses up all stacks, even when the loop broke early.
		pUse.DelStateParam(StateLabel.BUF_POSE);
	}
	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		int num = pUse.GetStateParamA(StateLabel.BUF_POSE);
		// At least one stack is required, since zero stacks would mean no swings.
		if (num >= 1)
		{
			return true;
		}
		return false;
	}
}
