/// <summary>
/// Gives the target BUF_JMP_UP through the SetStateParam overload that takes two values, m_ParamA
/// and m_ParamB. The AI uses the skill while that state is missing.
/// </summary>
public class SkillFunc_215 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_JMP_UP, m_ParamA, m_ParamB, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// AIの使用条件は個別で指定
		if (!pTarget.IsState(StateLabel.BUF_JMP_UP)) return true;
		return false;
	}
}
