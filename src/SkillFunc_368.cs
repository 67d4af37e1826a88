/*
 * Drains on a hit. The user regains HP and MP as percentages of the damage dealt in entry 0, set
 * by m_ParamB and m_ParamC, after a projectile effect flies from target to user.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_368 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
            yield break;

        // Integer percent truncates, so any real damage is rounded up to at least 1. For example,
        // damage 30 and ParamB 2 gives 60 / 100 = 0, which is then raised to 1.
        int heal_damage_hp = damage_info[0].damage * m_ParamB / 100;
        if (damage_info[0].damage >= 1 && heal_damage_hp == 0)
        {
            heal_damage_hp = 1;
        }
        int heal_damage_mp = damage_info[0].damage * m_ParamC / 100;
        if (damage_info[0].damage >= 1 && heal_damage_mp == 0)
        {
            heal_damage_mp = 1;
        }

        // When both amounts are 0, no effect plays and nothing is restored.
        if (heal_damage_hp > 0 || heal_damage_mp > 0)
        {

            float wait_time = 6f;
            // The fly effect is yielded with a 6-second wait, so the numbers and the heal appear
            // only after it ends.
            yield return _IEffectPlay_Template(EffectLabel.BTL_173_DRAIN_ALL_FLY, pTarget.FindPosition(eEffecPos.BASE), pUse.FindPosition(eEffecPos.BASE), wait_time);

            pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, -heal_damage_hp);
            pUse.AddHP(heal_damage_hp);
            pUse.SetDamageView(StateLabel.VIEW_MP_DAMAGE, -heal_damage_mp);
            pUse.AddMP(heal_damage_mp);

            pUse.EffectPlay(EffectLabel.BTL_053_HEAL_ALL2, eEffecPos.BASE);
        }
    }
}
