/*
 * Multi-swing physical attack. GetSkillDamage returns a fixed estimate of one hit times m_ParamB,
 * while SetSkillParam swings a random number of times between m_ParamB and m_ParamC. Each swing
 * rolls its own hit and damage, and the damage goes through m_DamageInfo[0] into
 * SetMultiHitDamage. Both characters animate at double speed during the sequence and are set back
 * to 1 afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;
using Debug = UnityEngine.Debug;

// 舞刃エンジェル
public class SkillFunc_220 : SkillFuncBase
{
    public override int GetSkillDamage(CharaInfo pUse, CharaInfo pTarget, CharaSkillInfo pSkill, bool Rand = false, bool aiRegi = false)
    {
        // Non-random call: one hit's damage times m_ParamB, e.g. 120 per hit with m_ParamB 3 gives
        // 360. The random path returns DAMAGE_NONE because real damage is rolled per swing in
        // SetSkillParam.
        if (!Rand)
        {
            return (MBattle.GetDamageAtk(pUse, pTarget, m_ParamA, pUse.GetSkillRegiType(pSkill.SkillLabel), eDamageTarget.HP, Rand, aiRegi).damage * m_ParamB);
        }
        else
        {
            return DF.DAMAGE_NONE;
        }
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        CharaSkillInfo pSkill = pUse.GetCharaSkillInfo(m_SkillDB.SkillLabel);
        Equip pArmsDB = pUse.GetEquipDB(eEquipSlot.WEAPON);

        // The +1 lets m_ParamC itself be drawn, given the exclusive upper end that the four-way
        // animation pick below relies on.
        int attack_num = RandomTableManager.I.GetRange(m_ParamB, m_ParamC + 1);
        // The hit chance is computed once and reused for every swing.
        int hit = MBattle.GetHitSkill(pUse, pTarget, pSkill);

        pUse.SetAnimationSpeed(2f);
        pTarget.SetAnimationSpeed(2f);
        int bp_add = 0;
        for (int i = 0; i < attack_num; i++)
        {
            // Picks one of four attack animations, offset from EQUIP_ATTACK1.
            int type = RandomTableManager.I.GetRange(0, 4);

            pUse.SetAttackType((AnimeTypeLabel)((int)AnimeTypeLabel.EQUIP_ATTACK1 + type), true);
            pUse.SetAnime(eAnimatorTrigger.TriggerAttack);
            // Half the weapon's wait time passes before the swing resolves.
            yield return WaitTime(pArmsDB.WaitTime / 2f);

            if (!RandomTableManager.I.CheckRandomPercent(hit, false))
            {
                pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
                // When a sode response exists for this miss, it runs and the remaining swings are
                // dropped. The closing wait and animation reset are skipped, but speeds are still
                // restored after the loop.
                if (pTarget.SodeCheck(pUse) != null)
                {
                    pTarget.Sode(pUse);
                    break;
                }
            }
            else
            {
                pTarget.EffectPlay(pUse.GetAttackEffect(), eEffecPos.BASE);

                // Rand is true, so each swing rolls its own damage.
                m_DamageInfo[0] = MBattle.GetDamageAtk(pUse, pTarget, m_ParamA, pUse.GetSkillRegiType(m_SkillDB.SkillLabel), eDamageTarget.HP, true, false);

                int bp_damage = SetMultiHitDamage(pUse, pTarget, m_DamageInfo, m_SkillDB);
                if (!m_DamageInfo[0].IsDamageZero() && bp_damage > 0)
                {
                    bp_add += bp_damage;
                }

                // Each landed swing uses one charge of BUF_PERFECT_DEF_PYH, and the state is
                // removed once its count reaches 0.
                if (pTarget.IsState(StateLabel.BUF_PERFECT_DEF_PYH))
                {
                    pTarget.SubStateParam(StateLabel.BUF_PERFECT_DEF_PYH, 1);
                    if (pTarget.GetStateParamA(StateLabel.BUF_PERFECT_DEF_PYH) <= 0)
                    {
                        pTarget.DelStateParam(StateLabel.BUF_PERFECT_DEF_PYH);
                    }
                }
            }

            yield return WaitTime(0.1f);
            pUse.SetAnime(eAnimatorTrigger.TriggerAnimChange);
            pTarget.SetAnime(eAnimatorTrigger.TriggerAnimChange);
        }

        pUse.SetAnimationSpeed(1f);
        pTarget.SetAnimationSpeed(1f);
    }
}
