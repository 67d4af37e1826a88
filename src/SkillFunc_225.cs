/*
 * Tries to put a death count on the target. The chance comes from m_ParamA against magic death
 * resistance, a miss text shows when the roll fails, and the AI picks the skill only while no
 * death count is running.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// デス
public class SkillFunc_225 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        pDamageText.SetAddParam(StateLabel.BAD_DEAD_COUNT, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SkillViewFlag = false;

        int rate = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        // Checks against BAD_DEAD_COUNT itself rather than NONE.
        if (StateCheck(pTarget, StateLabel.BAD_DEAD_COUNT, rate))
        {
            pTarget.SkillViewFlag = true;
            // The duration is DF.COUNT_DEATH_TURN_BASE turns, and the source passed is null rather
            // than pUse.
            pTarget.SetStateParam(StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN_BASE, null, true);
            yield return WaitTime(0.4f);
        }

        if (!pTarget.SkillViewFlag)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
        }
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BAD_DEAD_COUNT)) { return true; }
        return false;
    }
}
