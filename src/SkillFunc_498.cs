/*
 * Strikes one target a random number of times drawn by GetRange(m_ParamB, m_ParamC + 1), each
 * swing rolling the same hit chance and applying a full attack at power m_ParamA. SetOneSkill puts
 * a one-use ONE_HIT_P_DW of m_ParamD on the user. Both characters animate at double speed for the
 * whole sequence.
 */
using lorriMex;
using UnityEngine;

public class SkillFunc_498 : SkillFuncBase
{
    public override bool GetType_UserDying()
    {
        return true;
    }

    public override void SetOneSkill(CharaInfo pUse)
    {
        pUse.SetStateParam(StateLabel.ONE_HIT_P_DW, m_ParamD, eTurnType.ONE, 1);
    }

    public override int GetSkillDamage(CharaInfo pUse, CharaInfo pTarget, CharaSkillInfo pSkill, bool Rand, bool aiRegi)
    {
        // The non-random estimate assumes m_ParamB hits: one hit of 120 with m_ParamB 3 gives 360.
        // The random path returns DAMAGE_NONE because real damage is applied swing by swing in
        // SetSkillParam.
        if (!Rand)
        {
            return MBattle.GetDamageAtk(pUse, pTarget, m_ParamA, pUse.GetSkillRegiType(pSkill.SkillLabel), eDamageTarget.HP, Rand, aiRegi).damage * m_ParamB;
        }
        return DF.DAMAGE_NONE;
    }

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        CharaSkillInfo pSkill = pUse.GetCharaSkillInfo(m_SkillDB.SkillLabel);
        Equip pArmsDB = pUse.GetEquipDB(eEquipSlot.WEAPON);
        int attack_num = RandomTableManager.I.GetRange(m_ParamB, m_ParamC + 1);
        // Hit chance is computed once and reused for every swing.
        int hit = MBattle.GetHitSkill(pUse, pTarget, pSkill);
        pUse.SetAnimationSpeed(2f);
        pTarget.SetAnimationSpeed(2f);
        int bp_add = 0;
        for (int i = 0; i < attack_num; i++)
        {
            int num = RandomTableManager.I.GetRange(0, 4);
            pUse.SetAttackType((AnimeTypeLabel)(24 + num));
            pUse.SetAnime(eAnimatorTrigger.TriggerAttack, 0, 0);
            yield return WaitTime(pArmsDB.WaitTime / 2f);
            if (!RandomTableManager.I.CheckRandomPercent(hit))
            {
                pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
                // On a miss, a non-null SodeCheck lets the target run Sode against the user and
                // ends the remaining swings.
                if (pTarget.SodeCheck(pUse) != null)
                {
                    pTarget.Sode(pUse);
                    break;
                }
            }
            else
            {
                pTarget.EffectPlay(pUse.GetAttackEffect(), eEffecPos.BASE);
                m_DamageInfo[0] = MBattle.GetDamageAtk(pUse, pTarget, m_ParamA, pUse.GetSkillRegiType(m_SkillDB.SkillLabel), eDamageTarget.HP);
                int num2 = SetMultiHitDamage(pUse, pTarget, m_DamageInfo, m_SkillDB);
                if (!m_DamageInfo[0].IsDamageZero() && num2 > 0)
                {
                    bp_add += num2;
                }
                // Each landed swing spends one BUF_PERFECT_DEF_PYH count and deletes the state at
                // zero, so a count of 2 is removed after the second landed swing.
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
            pUse.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
            pTarget.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
        }
        // Speeds are restored after the loop, including after a Sode break.
        pUse.SetAnimationSpeed(1f);
        pTarget.SetAnimationSpeed(1f);
    }
}
