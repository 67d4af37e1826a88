/// <summary>
/// Debuff add-on lowering hit and avoid by m_ParamC. One rate from DF.GetDeBuffRegist against
/// REGI_SPIRIT is shown for both debuffs in the preview. On a hit it is rolled twice, once per
/// debuff, so either, both or neither may land.
/// </summary>
public class SkillFunc_211 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_HIT_P_DW, per);
		pDamageText.SetAddParam(StateLabel.DEB_AVD_P_DW, per);
	}
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}
		// A REGI_SPIRIT of 200 or more blocks both debuffs before any roll and shows
		// VIEW_BACK_DEBUFF.
		if (pTarget.GetParam(eCharaParam.REGI_SPIRIT, null, false) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}
		int rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		if (StateCheck(pTarget, StateLabel.NONE, rate))
		{
			pTarget.SetStateParam(StateLabel.DEB_HIT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_HIT, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
		if (StateCheck(pTarget, StateLabel.NONE, rate))
		{
			pTarget.SetStateParam(StateLabel.DEB_AVD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_AVD, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
		yield break;
	}
}
