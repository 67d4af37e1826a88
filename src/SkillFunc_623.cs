/// <summary>
/// Gives the target all-stat up by m_ParamA and a turn-start HP heal by m_ParamB for 4 turns, with
/// pUse as source and no hit check. The AI uses it while either state is missing and skips it once
/// both are present.
/// </summary>
public class SkillFunc_623 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//----------------------------------------------
		// 全能力UP
		// Param[A] : 全能力
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		
		//----------------------------------------------
		// ターン開始時にHP回復
		// Param[B] : HP
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamB, eTurnType.TURN, 4, pUse);
		
		yield break;
	}
	//-----------------------------------------------
	// AIでの使用判定
	//-----------------------------------------------
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_ALL_P_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL)) return (true);
		return (false);
	}
}
