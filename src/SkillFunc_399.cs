/*
 * On a hit, tries two separate effects. BAD_SLOW is rolled with the bad-state resist from
 * m_ParamB, and DEB_HP_P_DW of strength m_ParamD is rolled with the spirit debuff resist from
 * m_ParamC. The preview in AddDamageTest shows both chances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_399 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        var regi = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
        var pregi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);

        pDamageText.SetAddParam(StateLabel.BAD_SLOW, regi);
        pDamageText.SetAddParam(StateLabel.DEB_HP_P_DW, pregi);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if ( hit_flag == false ){
            yield break;
        }

        var regi = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);

        if (StateCheck(pTarget, StateLabel.BAD_SLOW, regi))
        {
            // No source character is passed for the slow, unlike the HP debuff below.
            pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);

            yield return WaitTime(0.4f);
        }

        // regi is reused for a second, unrelated chance that has a different parameter and resist
        // stat.
        regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);

        if (StateCheck(pTarget, StateLabel.NONE, regi))
        {
            pTarget.SetStateParam(StateLabel.DEB_HP_P_DW, m_ParamD, eTurnType.TURN, 4, pUse);

            // After the HP debuff is set, current HP is clamped to whatever GetParam now returns.
            // For example, HpNow 500 with a returned max of 450 becomes 450.
            var maxHp = pTarget.GetParam(eCharaParam.HP);
        
            if ( pTarget.s.HpNow > maxHp ){
                pTarget.s.HpNow = maxHp;
            }

            pTarget.EffectPlay(DF.DEB_EFFECT_HP, eEffecPos.BASE);

            yield return WaitTime(0.4f);
        }
    }
}
