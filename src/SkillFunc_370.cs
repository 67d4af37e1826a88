/*
 * Tries to put BAD_DEAD_COUNT on the target using a death-resistance roll scaled by m_ParamA.
 * AddDamageTest shows that same rate. The AI uses the skill only on a target not already under the
 * count.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_370 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = 0;
        regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        pDamageText.SetAddParam(StateLabel.BAD_DEAD_COUNT, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // SkillViewFlag starts false and turns true only on success. When it stays false, a miss
        // is shown at the end. This runs even without a hit check.
        pTarget.SkillViewFlag = false;
        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        if (StateCheck(pTarget, StateLabel.BAD_DEAD_COUNT, par1))
        {
            pTarget.SkillViewFlag = true;
            // No caster is passed, and the duration is DF.COUNT_DEATH_TURN_BASE rather than 4.
            pTarget.SetStateParam(StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN_BASE);
            yield return WaitTime(0.4f);
        }

        if (pTarget.SkillViewFlag == false)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
        }
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BAD_DEAD_COUNT))
        {
            return true;
        }
        return false;
    }
}
