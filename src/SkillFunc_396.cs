/*
 * On a hit, tries to lower the target's HIT and AVD by m_ParamC for four turns. Each debuff is
 * rolled separately against the spirit-resist chance that AddDamageTest previews.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_396 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        pDamageText.SetAddParam(StateLabel.DEB_HIT_P_DW, regi);
        pDamageText.SetAddParam(StateLabel.DEB_AVD_P_DW, regi);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if ( hit_flag == false ){
            yield break;
        }

        // A target with REGI_SPIRIT of 200 or more gets the VIEW_BACK_DEBUFF message, and no roll
        // is made for either debuff.
        if(pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200 )
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF);
            yield break;
        }

        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        // The same chance is used for both rolls, but they are independent. Zero, one or both
        // debuffs can land.
        if (StateCheck(pTarget, StateLabel.NONE, regi))
        {
            pTarget.SetStateParam(StateLabel.DEB_HIT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_HIT, eEffecPos.BASE);

            yield return WaitTime(0.4f);
        }

        // The second roll happens even if the first one failed.
        if (StateCheck(pTarget, StateLabel.NONE, regi))
        {
            pTarget.SetStateParam(StateLabel.DEB_AVD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_AVD, eEffecPos.BASE);

            yield return WaitTime(0.4f);
        }
    }
}
