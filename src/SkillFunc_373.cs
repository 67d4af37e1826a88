/*
 * On a hit, applies DEB_MPR0 to the target for 4 turns, crediting the user. The odds come from a
 * spirit-resistance roll scaled by m_ParamB, and AddDamageTest previews the same value.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_373 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_MPR0, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
            yield break;

        int par1;
        par1 = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        // StateCheck gets StateLabel.NONE, with par1 as the chance. On success, the MPR debuff
        // effect plays and the coroutine waits 0.4 seconds.
        if (StateCheck(pTarget, StateLabel.NONE, par1))
        {
            pTarget.SetStateParam(StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_MPR, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
