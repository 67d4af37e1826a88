/*
 * Raises the target's GRD by m_ParamA and DEF by m_ParamB for four turns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_409 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_GRD_UP, m_ParamA, eTurnType.TURN, 4, pUse );
        pTarget.SetStateParam(StateLabel.BUF_DEF_UP, m_ParamB, eTurnType.TURN, 4, pUse );

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The AI casts if either buff is missing, even when the other one is still active. It
        // declines only when both are present.
        if ( !pTarget.IsState(StateLabel.BUF_GRD_UP) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        if ( !pTarget.IsState(StateLabel.BUF_DEF_UP) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
