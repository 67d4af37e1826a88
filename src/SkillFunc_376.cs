/*
 * On a hit, tries BAD_PARALYZE on the target for 4 turns. The roll is resisted by paralysis
 * resistance and scaled by m_ParamB, and AddDamageTest previews the same chance.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_376 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
            yield break;

        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, par1))
        {
            // No caster is passed here, unlike the buff skills. The 0.4-second wait happens only
            // on success.
            pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, pUse);
            yield return WaitTime(0.4f);
        }
    }
}
