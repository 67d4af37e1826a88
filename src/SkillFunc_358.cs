/*
 * Applies two buffs to the target for 4 turns, crediting the user: BUF_ALL_P_UP from m_ParamA and
 * BUF_MPR_UP from m_ParamB. The AI casts while the target lacks at least one of them.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_358 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {

        pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_MPR_UP, m_ParamB, eTurnType.TURN, 4, pUse);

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
        // Either missing buff is reason enough, since the effect always sets both again.
        if (!pTarget.IsState(StateLabel.BUF_ALL_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_MPR_UP))
        {
            return true;
        }
        return false;
    }
}
