/// <summary>
/// Gives the target three buffs for 4 turns with pUse as source and no hit check: all-stat up by
/// m_ParamB, turn-start HP heal by m_ParamC, and magic resistance up by m_ParamD. GetAIUseCheck
/// returns true while any of the three is missing on the target.
/// </summary>
public class SkillFunc_628 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//----------------------------------------------
		// 全能力UP
		// Param[B] : 全能力
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		
		//----------------------------------------------
		// ターン開始時にHP回復
		// Param[C] : HP
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamC, eTurnType.TURN, 4, pUse);

		//----------------------------------------------
		// 魔法抵抗力UP
		// Param[D] : 魔法抵抗力
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_RES_SPIRIT_UP, m_ParamD, eTurnType.TURN, 4, pUse);
		
		yield break;
	}

	//-----------------------------------------------
	// AIでの使用判定
	//-----------------------------------------------
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_ALL_P_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_RES_SPIRIT_UP)) return (true);

		// Reached only when all three buffs are already present.
		return (false);
	}
}
