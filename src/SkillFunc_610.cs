/// <summary>
/// Gives the target four buffs for 4 turns with pUse as source and no hit check: evasion by
/// m_ParamA, speed by m_ParamB, movement by m_ParamC, and perfect attack evasion. GetAIUseCheck
/// lets the AI cast it while any one of the four is missing.
/// </summary>
public class SkillFunc_610 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//----------------------------------------------
		// 回避率UP
		// Param[A] : 回避率
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		//----------------------------------------------
		// 速度UP
		// Param[B] : 速度
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		//----------------------------------------------
		// 移動力UP
		// Param[C] : 移動力
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_MOV_UP, m_ParamC, eTurnType.TURN, 4, pUse);
		//----------------------------------------------
		// 攻撃をパーフェクト回避
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_PERFECT_ATK_AVD, 0, eTurnType.TURN, 4, pUse);

		yield break;
	}


	//-----------------------------------------------
	// AIでの使用判定
	//-----------------------------------------------
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_SPD_P_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_MOV_UP)) return (true);
		if (!pTarget.IsState(StateLabel.BUF_PERFECT_ATK_AVD)) return (true);

		// Reached only when all four states are already on the target.
		return (false);
	}
}
