/*
 * Gives the target BUF_JMP_UP_N using the FUNC turn type with a count of 1. Both m_ParamA and
 * m_ParamB are passed as state values, and the skill cannot be used after moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_424 : SkillFuncBase
{
    /// <summary>
    /// onemore에서 사용가능한지
    /// </summary>
    /// <returns></returns>
    public override bool UseMoveAfter()
    {
        return false;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // This overload takes two values, m_ParamA then m_ParamB, before the turn type.
        pTarget.SetStateParam(StateLabel.BUF_JMP_UP_N, m_ParamA, m_ParamB, eTurnType.FUNC, 1);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if ( !pTarget.IsState(StateLabel.BUF_JMP_UP_N) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }

}
