/// <summary>
/// Applies two debuffs, defence down and HP down, each by m_ParamC for 4 turns. AddDamageTest
/// previews both with one resist value. On a hit, SetSkillParam first stops at any target whose
/// REGI_SPIRIT is 200 or more and shows a resisted view. Otherwise it runs a separate StateCheck
/// for each debuff against the same value, so one, both or neither may land.
/// </summary>
public class SkillFunc_608 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_DEF_P_DW, regist);
        pDamageText.SetAddParam(StateLabel.DEB_HP_P_DW, regist);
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

        //DEBUFF_DEFE
        if (StateCheck(pTarget, StateLabel.NONE, regist))
        {
            pTarget.SetStateParam(StateLabel.DEB_DEF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_DEF, eEffecPos.BASE);
	
            yield return WaitTime(0.4f);
        }

        //DEBUFF_HP
        if (StateCheck(pTarget, StateLabel.NONE, regist))
        {
            pTarget.SetStateParam(StateLabel.DEB_HP_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            // HP down can leave current HP above the lowered GetParam(HP) value, so HpNow is
            // clamped to it; for example, HpNow 500 against 400 becomes 400.
            int max_hp = pTarget.GetParam(eCharaParam.HP);
            if (pTarget.s.HpNow > max_hp)
            {
                pTarget.s.HpNow = max_hp;
            }
            pTarget.EffectPlay(DF.DEB_EFFECT_HP, eEffecPos.BASE);
	
            yield return WaitTime(0.4f);
        }
        yield break;
    }
}
