using UnityEngine;
using System.Collections;

/// <summary>
/// Sets BUF_GUTS on the target with value m_ParamA for 4 turns, crediting the user. The AI casts
/// only when the target lacks it.
/// </summary>
public class SkillFunc_380 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_GUTS, m_ParamA, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_GUTS))
        {
            return true;
        }
        return false;
    }
}
