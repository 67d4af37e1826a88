/*
 * On a hit, tries to block the target's HP healing with DEB_HP_HEAL_NG for 4 turns. The chance is
 * m_ParamB reduced by spirit resistance, and AddDamageTest previews that same chance.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// ヒールナイフ
public class SkillFunc_243 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_HP_HEAL_NG, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Without a hit, nothing is rolled.
        if (!hit_flag) { yield break; }

        int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        if (StateCheck(pTarget, StateLabel.NONE, rate))
        {
            // Strength 0, with pUse passed as the source.
            pTarget.SetStateParam(StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse, true);
            pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
