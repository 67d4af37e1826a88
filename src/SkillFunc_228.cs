/*
 * On a hit, tries to lower the target's speed by m_ParamC for 4 turns, with the chance from
 * m_ParamB reduced by spirit resistance; AddDamageTest previews that same chance.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// 投の儀
public class SkillFunc_228 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_SPD_P_DW, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // A miss ends the coroutine before any roll.
        if (!hit_flag) { yield break; }

        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        if (StateCheck(pTarget, StateLabel.NONE, rate))
        {
            // The rate comes from m_ParamB, but the strength comes from m_ParamC.
            pTarget.SetStateParam(StateLabel.DEB_SPD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);
            pTarget.EffectPlay(DF.DEB_EFFECT_SPD, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
