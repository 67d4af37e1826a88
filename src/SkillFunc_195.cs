/// <summary>
/// Gives the target BUF_MPR_UP (m_ParamA), BUF_HP_P_UP (m_ParamB) and BUF_TURN_HP_HEAL (m_ParamC)
/// as TURN states. The AI check returns true while any of the three is missing.
/// </summary>
public class SkillFunc_195 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_MPR_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_HP_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamC, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// AIの使用条件は個別で指定
		if (!pTarget.IsState(StateLabel.BUF_MPR_UP)) return true;
		if (!pTarget.IsState(StateLabel.BUF_HP_P_UP)) return true;
		if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL)) return true;
		return false;
	}
}
