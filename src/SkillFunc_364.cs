/*
 * Applies three 4-turn buffs to the target, crediting the user: BUF_MPR_UP from m_ParamA, BUF_GUTS
 * from m_ParamB and BUF_TURN_HP_HEAL from m_ParamC. All three are set on every use, with no hit
 * check.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_364 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {

        pTarget.SetStateParam(StateLabel.BUF_MPR_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_GUTS, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamC, eTurnType.TURN, 4, pUse);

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
        // The checks short-circuit in order, and any one missing buff makes the skill worth
        // casting.
        if (!pTarget.IsState(StateLabel.BUF_MPR_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_GUTS))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL))
        {
            return true;
        }
        return false;
    }
}
