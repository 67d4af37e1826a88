/// <summary>
/// Gives the target BUF_GUTS with value m_ParamA as a TURN state. The AI uses the skill while the
/// target lacks that state.
/// </summary>
public class SkillFunc_202 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_GUTS, m_ParamA, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_GUTS)) return true;
		return false;
	}
}
