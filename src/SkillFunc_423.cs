/*
 * Gives the target BUF_MOV_UP_N (m_ParamA) using the FUNC turn type with a count of 1. It cannot
 * be used after moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_423 : SkillFuncBase
{
    /// <summary>
    /// onemore에서 사용가능한지
    /// </summary>
    /// <returns></returns>
    public override bool UseMoveAfter()
    {
        // Returning false blocks this skill in the onemore phase.
        return false;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // The turn type is FUNC, not the four-turn TURN used by most buffs here.
        pTarget.SetStateParam(StateLabel.BUF_MOV_UP_N, m_ParamA, eTurnType.FUNC, 1);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if ( !pTarget.IsState(StateLabel.BUF_MOV_UP_N) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
