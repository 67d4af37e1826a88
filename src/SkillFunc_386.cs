/*
 * Applies three 4-turn buffs to the target, crediting the user: defense from m_ParamA, evasion
 * from m_ParamB and speed from m_ParamC. The AI casts when any one of them is missing.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_386 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {

        // All three are set on every use, with no hit check, so the ones still active are
        // refreshed.
        pTarget.SetStateParam(StateLabel.BUF_DEF_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamC, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {

        if (!pTarget.IsState(StateLabel.BUF_DEF_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_SPD_P_UP))
        {
            return true;
        }
        return false;
    }
}
