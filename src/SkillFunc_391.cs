/*
 * Gives the user a one-use ONE_SLAYER_CAT state and, on a hit, lets the skill try to place
 * DEB_HP_HEAL_NG on the target. AddDamageTest shows the same spirit-resist chance that
 * SetSkillParam later rolls, and both use m_ParamB.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_391 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        pUse.SetStateParam(StateLabel.ONE_SLAYER_CAT, 0, eTurnType.ONE, 1);
    }

    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_HP_HEAL_NG, regi);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // On a miss the coroutine ends before the resist roll, so no debuff can land.
        if ( hit_flag == false ){
            yield break;
        }

        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        if (StateCheck(pTarget, StateLabel.NONE, regi))
        {
            // The debuff lasts four turns and records pUse as its source.
            pTarget.SetStateParam(StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);

            // This pause lets the effect play before the caller goes on.
            yield return WaitTime(0.4f);
        }
    }
}
