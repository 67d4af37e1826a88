/*
 * Combines a one-use spear power buff on the user with a paralysis attempt on a hit. The paralysis
 * chance is m_ParamB reduced by the target's paralysis resistance, and AddDamageTest previews it.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// ヴェネーノ
public class SkillFunc_229 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        // Strength m_ParamC, using the ONE turn type with a count of 1.
        pUse.SetStateParam(StateLabel.ONE_POW_UP_SPEAR, m_ParamC, eTurnType.ONE, 1, null, true);
    }

    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Without a hit, no paralysis roll is made.
        if (!hit_flag) { yield break; }

        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, rate))
        {
            // Paralysis is set with strength 0 and a null source for 4 turns.
            pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, null, true);
            yield return WaitTime(0.4f);
        }
    }
}
