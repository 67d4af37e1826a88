/// <summary>
/// Blocks HP healing. The preview and the hit share one resist value from DF.GetDeBuffRegist
/// against REGI_SPIRIT with m_ParamB. On a hit that passes StateCheck, DEB_HP_HEAL_NG is set for 4
/// turns with pUse as source, and the generic debuff effect plays. This skill has no REGI_SPIRIT
/// 200 cutoff.
/// </summary>
public class SkillFunc_613 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_HP_HEAL_NG, regist);
    }

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag)
        {
            yield break;
        }

        // ステート付与
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        //DEBUFF_HP_HEAL_NG
        if (StateCheck(pTarget, StateLabel.NONE, regist))
        {
            pTarget.SetStateParam(StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
	
            yield return WaitTime(0.4f);
        }
        yield break;
    }
}
