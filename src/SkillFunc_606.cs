/// <summary>
/// Gives the target BUF_AVD_P_UP_L_RANGE of m_ParamA for 4 turns, with pUse as source and no hit
/// check. The AI uses it only while the target lacks that state.
/// </summary>
public class SkillFunc_606 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//----------------------------------------------
		// 回避率UP
		// Param[A] : 回避率
		//----------------------------------------------
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP_L_RANGE, m_ParamA, eTurnType.TURN, 4, pUse);

		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP_L_RANGE)) return(true);

		return(false);
	}

}
