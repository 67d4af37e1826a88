/*
 * On a hit, runs _Knockback_Template with m_ParamB and a fixed fourth argument of 1, and does
 * nothing else.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_398 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if ( hit_flag == false ){
            yield break;
        }

        int forcedStop = 1;

        yield return _Knockback_Template(pUse, pTarget, m_ParamB, forcedStop);
    }
}
