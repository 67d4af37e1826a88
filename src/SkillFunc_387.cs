using UnityEngine;
using System.Collections;

/// <summary>
/// Applies BUF_ATK_UP from m_ParamA and BUF_HIT_UP from m_ParamB to the target for 4 turns,
/// crediting the user. The AI casts when either one is missing.
/// </summary>
public class SkillFunc_387 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {

        pTarget.SetStateParam(StateLabel.BUF_ATK_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_HIT_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {

        if (!pTarget.IsState(StateLabel.BUF_ATK_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_HIT_UP))
        {
            return true;
        }
        return false;
    }
}
