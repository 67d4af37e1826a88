/*
 * Tries to lower the target's speed. AddDamageTest shows the chance from m_ParamA after spirit
 * resistance, SetSkillParam rolls that same chance and applies the debuff, and GetAIUseCheck
 * offers the skill only while the target lacks it.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// はらいの儀
public class SkillFunc_218 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_SPD_P_DW, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Cleared first so the miss text at the end appears only when this call applied nothing.
        pTarget.SkillViewFlag = false;

        // hit_flag is not consulted, so this roll runs whether or not the action hit.
        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
        if (StateCheck(pTarget, StateLabel.NONE, rate))
        {
            pTarget.SkillViewFlag = true;
            // Strength m_ParamB for 4 turns, with pUse passed as the source.
            pTarget.SetStateParam(StateLabel.DEB_SPD_P_DW, m_ParamB, eTurnType.TURN, 4, pUse, true);
            pTarget.EffectPlay(DF.DEB_EFFECT_SPD, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }

        if (!pTarget.SkillViewFlag)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
        }
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.DEB_SPD_P_DW)) { return true; }
        return false;
    }
}
