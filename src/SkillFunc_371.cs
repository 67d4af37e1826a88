/*
 * Tries to drop the target to a dying HP level, using a death-resistance roll scaled by m_ParamA.
 * AddDamageTest shows that rate. The AI picks a target that is not already dying.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_371 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = 0;
        regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        pDamageText.SetAddParam(StateLabel.MES_NEAR_DEAD, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SkillViewFlag = false;

        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        if (StateCheck(pTarget, StateLabel.MES_NEAR_DEAD, par1))
        {
            // A target already dying is left unchanged and counts as a miss, since SkillViewFlag
            // stays false.
            if (!pTarget.isDying())
            {
                pTarget.SkillViewFlag = true;

                // HP is set, not reduced: DYING_PAR percent of max HP, truncated. For example,
                // with max 200 and DYING_PAR 10 the target is set to 20, even if its current HP
                // was lower.
                pTarget.s.HpNow = (pTarget.GetParam(eCharaParam.HP) * DF.DYING_PAR) / 100;
                pTarget.EffectPlay(EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE);
                yield return WaitTime(0.4f);
            }
        }


        if (pTarget.SkillViewFlag == false)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
        }
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // No resistance is weighed here; only the dying state matters.
        if (!pTarget.isDying()) return true;
        return false;
    }
}
