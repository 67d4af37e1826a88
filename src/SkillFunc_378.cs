/*
 * On a hit, tries BAD_SILENCE on the target for 4 turns. The roll is resisted by silence
 * resistance and scaled by m_ParamB, and AddDamageTest previews the same chance.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_378 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
        pDamageText.SetAddParam(StateLabel.BAD_SILENCE, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
            yield break;

        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
        // The state label itself goes to StateCheck. On success the coroutine waits 0.4 seconds;
        // on failure it ends without a miss view.
        if (StateCheck(pTarget, StateLabel.BAD_SILENCE, par1))
        {
            pTarget.SetStateParam(StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4);
            yield return WaitTime(0.4f);
        }
    }
}
