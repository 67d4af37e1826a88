/// <summary>
/// Gives the target five buffs for 4 turns with pUse as source and no hit check. Guts uses
/// m_ParamA, fire, water and wind resistance up all share m_ParamB, and magic reflection uses
/// m_ParamC. GetAIUseCheck returns false only once all five are present.
/// </summary>
public class SkillFunc_630 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// ステートエフェクト付与
		pTarget.SetStateParam(StateLabel.BUF_GUTS, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_RES_FIRE_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_RES_WATER_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_RES_WIND_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_REF_MAG, m_ParamC, eTurnType.TURN, 4, pUse);
		
		yield break;
	}
	//-----------------------------------------------
	// AIでの使用判定
	//-----------------------------------------------
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_GUTS)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_RES_FIRE_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_RES_WATER_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_RES_WIND_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_REF_MAG)) return (true);
		return (false);
	}
}
