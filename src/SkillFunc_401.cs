/*
 * Puts BUF_HIDE on the target using the FUNC turn type with a count of 1. The AI casts it only on
 * targets that do not already have it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_401 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_HIDE, 0, eTurnType.FUNC, 1);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // Reapplying an existing BUF_HIDE is treated as wasted, so the AI skips it.
        if ( !pTarget.IsState(StateLabel.BUF_HIDE) ){ return true; }

        return false;
    }
}
