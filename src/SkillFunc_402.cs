/*
 * Changes the target's hate by m_ParamA, shows a message that matches the change, and adds
 * BUF_GUTS (m_ParamB) for four turns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_402 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.AddHate(m_ParamA);

        // The passive check comes first, so a target with SKILL_563_OTHER_TARGET shows
        // MES_HATE_FIX whatever the sign. When m_ParamA is 0 and the passive is absent, no message
        // appears.
        if ( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET) ){
            pTarget.SetDamageView(StateLabel.MES_HATE_FIX);
        }
        else if ( m_ParamA > 0 ){
            pTarget.SetDamageView(StateLabel.MES_HATE_ADD);
        }
        else if ( m_ParamA < 0 ){
            pTarget.SetDamageView(StateLabel.MES_HATE_SUB);
        }

        pTarget.SetStateParam(StateLabel.BUF_GUTS, m_ParamB, eTurnType.TURN, 4, pUse);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // Targets whose AITankParam is eAIRange.L are never chosen.
        if ( pTarget.AITankParam == eAIRange.L ){ return false; }

        if ( pTarget.AIHateParam >= 100 || pTarget.s.Hate >= 999 ){ return false; }//어그로가 100이상이거나 999면 더이상 넣지 않는다.

        // This check runs only after the hate limits have passed.
        if ( pTarget.IsState(StateLabel.BUF_GUTS)){ return false; }//이미 사용중이면 사용하지 않는다.

        return true;
    }
}
