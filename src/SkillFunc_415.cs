/*
 * Gives the target BUF_MPR_UP (m_ParamA) and BUF_TURN_HP_HEAL (m_ParamB) for four turns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_415 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_MPR_UP, m_ParamA, eTurnType.TURN, 4, pUse );
        pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamB, eTurnType.TURN, 4, pUse );

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // One missing buff is enough for the AI to cast. It skips only targets that have both.
        if ( !pTarget.IsState(StateLabel.BUF_MPR_UP) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        if ( !pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
