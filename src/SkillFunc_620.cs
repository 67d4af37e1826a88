/// <summary>
/// Applies defence down and magic defence down, each by m_ParamC for 4 turns. A target with
/// REGI_SPIRIT of 200 or more gets a resisted view and nothing else. Every other target faces two
/// separate StateCheck rolls against one resist value from DF.GetDeBuffRegist with m_ParamB, each
/// with its own effect and 0.4 second pause.
/// </summary>
public class SkillFunc_620 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        // The preview shows the same resist value for both debuffs, matching the single value used
        // on hit, but it does not apply the 200 cutoff.
        pDamageText.SetAddParam(StateLabel.DEB_DEF_P_DW, regist);
        pDamageText.SetAddParam(StateLabel.DEB_MDF_P_DW, regist);
    }

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag)
        {
            yield break;
        }

		//抵抗力200以上は成り立たない
		if( 200 <= pTarget.GetParam( eCharaParam.REGI_SPIRIT ) )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0 ) ;
			yield break;
		}

        // ステート付与
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        //DEBUFF_DEFENSE
        if (StateCheck(pTarget, StateLabel.NONE, regist))
        {
            pTarget.SetStateParam(StateLabel.DEB_DEF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_DEF, eEffecPos.BASE);

            yield return WaitTime(0.4f);
        }

        //DEBUFF_MDEFENSE
        if (StateCheck(pTarget, StateLabel.NONE, regist))
        {
            pTarget.SetStateParam(StateLabel.DEB_MDF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_MDF, eEffecPos.BASE);

            yield return WaitTime(0.4f);
        }
        yield break;
    }
}
