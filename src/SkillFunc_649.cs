/*
 * Gives the target a long-range avoidance buff at m_ParamA, counter power at m_ParamB and a long
 * counter state, each for 4 turns. The AI hook returns true while any of the three is absent and
 * false once the target already carries all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_649 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // ステート付与
        pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP_L_RANGE, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_COUNTER_POW, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_COUNTER_LONG, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }

    /// <summary>
    /// 使用チェック味方単体
    /// ここにない場合は true としてください
    /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // ステート付与
        if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP_L_RANGE)) return true;
        if (!pTarget.IsState(StateLabel.BUF_COUNTER_POW)) return true;
        if (!pTarget.IsState(StateLabel.BUF_COUNTER_LONG)) return true;

        return false;
    }
}
