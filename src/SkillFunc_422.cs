/*
 * Gives BUF_AVD_P_UP_N (m_ParamB) to the user, not to pTarget, using the FUNC turn type with a
 * count of 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_422 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pUse.SetStateParam(StateLabel.BUF_AVD_P_UP_N, m_ParamB, eTurnType.FUNC, 1);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The user's state is checked here, not the target's, to match where the buff is applied.
        if ( !pUse.IsState(StateLabel.BUF_AVD_P_UP_N) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
