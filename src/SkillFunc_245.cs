/*
 * On a hit, tries to paralyse the target for 4 turns, with the chance from m_ParamB against
 * paralysis resistance; AddDamageTest previews the same chance.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// スタングレネード
public class SkillFunc_245 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) { yield break; }

        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        // Checks against BAD_PARALYZE itself rather than NONE.
        if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, rate))
        {
            // Strength 0, with pUse passed as the source.
            pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, pUse, true);
            yield return WaitTime(0.4f);
        }
    }
}
