/*
 * On a hit, tries to inflict BAD_SLOW for four turns. The chance comes from the magic bad-state
 * resist with m_ParamB, and AddDamageTest previews that same chance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_417 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        var regi = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
        pDamageText.SetAddParam(StateLabel.BAD_SLOW, regi);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // A miss ends the coroutine before any roll is made.
        if ( hit_flag == false ){
            yield break;
        }

        var regi = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);

        if (StateCheck(pTarget, StateLabel.BAD_SLOW, regi))
        {
            // The slow is applied with value 0 and no source character.
            pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);

            yield return WaitTime(0.4f);
        }
    }
}
