/*
 * On a hit, knocks the target back and then tries to lower its SPD by m_ParamC for four turns. The
 * resist roll uses m_ParamB, the same value the preview shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_397 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        pDamageText.SetAddParam(StateLabel.DEB_SPD_P_DW, regi);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if ( hit_flag == false ){
            yield break;
        }

        // This is the fourth argument of _Knockback_Template, and m_ParamD is the third.
        int forcedStop = 1;

        yield return _Knockback_Template(pUse, pTarget, m_ParamD, forcedStop);

        // The resist chance is computed only after the knockback coroutine has finished.
        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        if (StateCheck(pTarget, StateLabel.NONE, regi))
        {
            pTarget.SetStateParam(StateLabel.DEB_SPD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_SPD, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
