/*
 * Sets BUF_DROP_GOLD_UP on the target with value m_ParamA for 4 turns, crediting the user. The AI
 * picks this skill only when the target does not already have that state.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_363 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_DROP_GOLD_UP, m_ParamA, eTurnType.TURN, 4, pUse);

        yield break;
    }

    /// <summary>
    /// AI使用判定
    /// </summary>
    /// <param name="pUse"></param>
    /// <param name="pTarget"></param>
    /// <returns></returns>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_DROP_GOLD_UP))
        {
            return true;
        }
        return false;
    }
}
