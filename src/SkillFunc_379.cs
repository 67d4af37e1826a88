/*
 * Applies three 4-turn buffs to the target, crediting the user: BUF_DEF_P_UP from m_ParamA,
 * BUF_RES_POISON_UP from m_ParamB and BUF_REF_PYH from m_ParamC. The AI casts when any one is
 * missing.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_379 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // All three are set every time, with no hit check, so reapplying overwrites any that are
        // still active.
        pTarget.SetStateParam(StateLabel.BUF_DEF_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_RES_POISON_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_REF_PYH, m_ParamC, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_DEF_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_RES_POISON_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_REF_PYH))
        {
            return true;
        }
        return false;
    }
}
