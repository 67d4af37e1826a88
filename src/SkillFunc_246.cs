/*
 * On a hit, tries to lower both defence and magic defence by m_ParamC for 4 turns. Both rolls use
 * the same chance from m_ParamB against spirit resistance but are made separately, so the target
 * may end up with one, both or neither.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// 櫛の儀
public class SkillFunc_246 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        // The preview shows one shared chance for both debuffs.
        pDamageText.SetAddParam(StateLabel.DEB_DEF_P_DW, rate);
        pDamageText.SetAddParam(StateLabel.DEB_MDF_P_DW, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) { yield break; }

        // Spirit resistance of 200 or more blocks both debuffs outright, showing VIEW_BACK_DEBUFF
        // and skipping the rolls.
        if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0, false, SystemTextLabel.NONE);
            yield break;
        }

        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        if (StateCheck(pTarget, StateLabel.NONE, rate))
        {
            pTarget.SetStateParam(StateLabel.DEB_DEF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);
            pTarget.EffectPlay(DF.DEB_EFFECT_DEF, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
        // A second, independent roll at the same rate.
        if (StateCheck(pTarget, StateLabel.NONE, rate))
        {
            pTarget.SetStateParam(StateLabel.DEB_MDF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);
            pTarget.EffectPlay(DF.DEB_EFFECT_MDF, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
