using UnityEngine;
using System.Collections;

/// <summary>
/// Buffs the user rather than the target: BUF_SPD_P_UP from m_ParamB, with FUNC turn type and count
/// 1. The AI check looks at the user too.
/// </summary>
public class SkillFunc_384 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pUse.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.FUNC, 1);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pUse.IsState(StateLabel.BUF_SPD_P_UP))
        {
            return true;
        }
        return false;
    }
}
