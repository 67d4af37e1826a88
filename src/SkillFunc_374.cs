/*
 * On a hit, applies DEB_ALL_P_DW for 4 turns, crediting the user. The odds come from m_ParamC
 * through a spirit-resistance roll, and the strength is m_ParamD.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_374 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_ALL_P_DW, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
            yield break;

        int par1;
        par1 = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        // StateCheck gets StateLabel.NONE, with par1 as the chance. AddDamageTest computes the
        // same par1 to preview it.
        if (StateCheck(pTarget, StateLabel.NONE, par1))
        {
            pTarget.SetStateParam(StateLabel.DEB_ALL_P_DW, m_ParamD, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ALL, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
