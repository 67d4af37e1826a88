/// <summary>
/// Applies two magic bad states with independent rolls from DF.GetMagicBadStateRegist. The first is
/// paralysis, with its chance from m_ParamC, for 2 turns. The second is a death countdown, with its
/// chance from m_ParamD, set to DF.COUNT_DEATH_TURN4 turns. The preview shows both values.
/// </summary>
public class SkillFunc_621 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, regist);

		regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamD, eCharaParam.BAD_DEATH);
		pDamageText.SetAddParam(StateLabel.BAD_DEAD_COUNT, regist);
	}

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag)
        {
            yield break;
        }
        
        //無効ステータスを持っていたら終了
        if(pTarget.IsInvalidAbnormal())
        {
			pTarget.SetDamageView( StateLabel.VIEW_BACK_ABNORMAL, 0 ) ;
			yield break;
        }

        // ステート付与
        int regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
        // ステート付与
        if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, regist))
        {
            pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2);
	
			yield return WaitTime(0.4f);
        }

		// ステート付与
		regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamD, eCharaParam.BAD_DEATH);
		if (StateCheck(pTarget, StateLabel.BAD_DEAD_COUNT, regist))
		{
			pTarget.SetStateParam(StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN4);

			yield return WaitTime(0.4f);
		}

		yield break;
    }
}
