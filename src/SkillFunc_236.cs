/*
 * Raises all of the target's parameters by m_ParamA for 4 turns, and in the same step puts
 * DEB_SKILL_ITEM_NG on it for the same 4 turns.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// ビーストホーン
public class SkillFunc_236 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse, true);
        pTarget.SetStateParam(StateLabel.DEB_SKILL_ITEM_NG, 0, eTurnType.TURN, 4, pUse, true);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // Only the buff is checked, not the restriction that comes with it.
        if (!pTarget.IsState(StateLabel.BUF_ALL_P_UP)) { return true; }
        return false;
    }
}
