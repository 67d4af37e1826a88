/// <summary>
/// Applies charm. The preview and the hit both take one resist value from DF.GetDeBuffRegist
/// against REGI_SPIRIT with m_ParamB. On a hit that passes StateCheck, OTH_CHRM is set for only 2
/// turns, and the generic debuff effect plays before a 0.4 second pause.
/// </summary>
public class SkillFunc_612 : SkillFuncBase
{ 
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.OTH_CHRM, regist);
	}

	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		// ステート付与
		int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

		//チャーム
		if (StateCheck(pTarget, StateLabel.NONE, regist))
		{
			pTarget.SetStateParam(StateLabel.OTH_CHRM, 0, eTurnType.TURN, 2);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
			
			yield return WaitTime(0.4f);
		}
		yield break;
	}

}
