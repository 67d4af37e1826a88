/*
 * Tries silence, with the chance from m_ParamA, and paralysis, with the chance from m_ParamB, each
 * against its own resistance and rolled separately, with no hit_flag check. A target whose
 * IsInvalidAbnormal is true rejects both at once; otherwise a miss text shows only if neither
 * state landed. The AI uses the skill while either state is missing.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// パラ・ポジション
public class SkillFunc_250 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE);
        pDamageText.SetAddParam(StateLabel.BAD_SILENCE, rate);

        rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Targets immune to abnormal states show VIEW_BACK_ABNORMAL and skip both rolls.
        if (pTarget.IsInvalidAbnormal())
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL, 0, false, SystemTextLabel.NONE);
            yield break;
        }

        // Cleared after the immunity check, so the miss test below sees only this call's results.
        pTarget.SkillViewFlag = false;

        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE);
        if (StateCheck(pTarget, StateLabel.BAD_SILENCE, rate))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4, null, true);
            yield return WaitTime(0.4f);
        }

        // rate is reused for the paralysis chance; a failed silence roll does not stop this one.
        rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, rate))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, null, true);
            yield return WaitTime(0.4f);
        }

        if (!pTarget.SkillViewFlag)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
        }
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // Either missing state makes the skill worth using.
        if (!pTarget.IsState(StateLabel.BAD_SILENCE)) { return true; }
        if (!pTarget.IsState(StateLabel.BAD_PARALYZE)) { return true; }
        return false;
    }
}
