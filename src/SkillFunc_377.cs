/*
 * Tries four ailments in a row on the target. Slow and poison are scaled by m_ParamA; silence and
 * paralysis are scaled by m_ParamB. AddDamageTest previews the same four chances for display.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_377 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW);
        pDamageText.SetAddParam(StateLabel.BAD_SLOW, par1);

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON);
        pDamageText.SetAddParam(StateLabel.BAD_POISON, par1);


        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
        pDamageText.SetAddParam(StateLabel.BAD_SILENCE, par1);

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, par1);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // A target immune to abnormal states shows the blocked view and returns at once. It gets
        // no miss view and no rolls. There is no hit_flag check at all.
        if (pTarget.IsInvalidAbnormal())
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL, 0);
            yield break;
        }

        // SkillViewFlag collects success across all four rolls, so a single landed ailment
        // suppresses the miss view.
        pTarget.SkillViewFlag = false;

        int par1;

        // Each roll is independent. A failure skips only that ailment, and each success adds a
        // 0.4-second wait, so up to four waits can occur.
        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW);
        if (StateCheck(pTarget, StateLabel.BAD_SLOW, par1))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);
            yield return WaitTime(0.4f);
        }

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON);
        if (StateCheck(pTarget, StateLabel.BAD_POISON, par1))
        {
            pTarget.SkillViewFlag = true;
            // Poison's value is the caster's level. The other ailments use 0, and no caster is
            // passed to any of the four.
            pTarget.SetStateParam(StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4);
            yield return WaitTime(0.4f);
        }

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
        if (StateCheck(pTarget, StateLabel.BAD_SILENCE, par1))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4);
            yield return WaitTime(0.4f);
        }

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, par1))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4);
            yield return WaitTime(0.4f);
        }


        if (pTarget.SkillViewFlag == false)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
        }
    }
    /// <summary>
    /// The AI casts whenever any one of the four ailments is absent, checked in the order slow,
    /// poison, silence, paralysis.
    /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BAD_SLOW))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BAD_POISON))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BAD_SILENCE))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BAD_PARALYZE))
        {
            return true;
        }
        return false;
    }
}
