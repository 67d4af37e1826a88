/*
 * On a hit, tries to apply DEB_GRD_NG for 4 turns, with the chance from m_ParamB reduced by the
 * target's spirit resistance; AddDamageTest previews that same chance.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// カースド・アナロジー
public class SkillFunc_219 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_GRD_NG, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // A miss ends here, with no roll and no miss text.
        if (!hit_flag) { yield break; }

        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        if (StateCheck(pTarget, StateLabel.NONE, rate))
        {
            // Passed with strength 0 and pUse as the source.
            pTarget.SetStateParam(StateLabel.DEB_GRD_NG, 0, eTurnType.TURN, 4, pUse, true);
            pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
