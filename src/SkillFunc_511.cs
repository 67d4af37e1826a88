/*
 * Shifts the target's hate by m_ParamA and shows which way it went.
 */
using UnityEngine;

public class SkillFunc_511 : SkillFuncBase
{
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.AddHate(m_ParamA);
        // A target with SKILL_563_OTHER_TARGET shows the fixed-hate message whatever the sign;
        // otherwise positive shows add, negative shows sub, and zero shows nothing.
        if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
        {
            pTarget.SetDamageView(StateLabel.MES_HATE_FIX, 0, false, SystemTextLabel.NONE);
        }
        else if (m_ParamA > 0)
        {
            pTarget.SetDamageView(StateLabel.MES_HATE_ADD, 0, false, SystemTextLabel.NONE);
        }
        else if (m_ParamA < 0)
        {
            pTarget.SetDamageView(StateLabel.MES_HATE_SUB, 0, false, SystemTextLabel.NONE);
        }
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The AI uses it only on targets whose AITankParam is L, with positive AIHateParam and
        // nonzero hate.
        if (pTarget.AITankParam != eAIRange.L)
        {
            return false;
        }
        if (pTarget.AIHateParam <= 0 || pTarget.s.Hate == 0)
        {
            return false;
        }
        return true;
    }
}
