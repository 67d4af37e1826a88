/// <summary>
/// Grants up to five resistance states, all with value m_ParamA. m_ParamB sets how many of them
/// apply, in a fixed order: slow, poison, silence, paralyze, death.
/// </summary>
public class SkillFunc_196 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// An m_ParamB of 3 applies the first three; 0 or less applies none, and 5 or more applies
		// all five.
		if(m_ParamB >= 1) pTarget.SetStateParam(StateLabel.BUF_RES_SLOW_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		if(m_ParamB >= 2) pTarget.SetStateParam(StateLabel.BUF_RES_POISON_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		if(m_ParamB >= 3) pTarget.SetStateParam(StateLabel.BUF_RES_SILENCE_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		if(m_ParamB >= 4) pTarget.SetStateParam(StateLabel.BUF_RES_PARALYZE_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		if(m_ParamB >= 5) pTarget.SetStateParam(StateLabel.BUF_RES_DEATH_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// AIの使用条件は個別で指定
		if(m_ParamB >= 1 && !pTarget.IsState(StateLabel.BUF_RES_SLOW_UP)) return true;
		if(m_ParamB >= 2 && !pTarget.IsState(StateLabel.BUF_RES_POISON_UP)) return true;
		if(m_ParamB >= 3 && !pTarget.IsState(StateLabel.BUF_RES_SILENCE_UP)) return true;
		if(m_ParamB >= 4 && !pTarget.IsState(StateLabel.BUF_RES_PARALYZE_UP)) return true;
		if(m_ParamB >= 5 && !pTarget.IsState(StateLabel.BUF_RES_DEATH_UP)) return true;
		// Only states within the m_ParamB count are checked, so with an m_ParamB of 0 the AI never
		// uses the skill.
		return false;
	}
}
