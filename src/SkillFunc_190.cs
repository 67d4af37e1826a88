/// <summary>
/// Cures the target's bad states selected by m_ParamA through BadStateHeal. The AI uses the skill
/// when GetBadStateNum finds at least one, and scores 10 per state, so 3 states give 30.
/// </summary>
public class SkillFunc_190 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		BadStateHeal(m_ParamA, pTarget);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if(GetBadStateNum(m_ParamA, pTarget) > 0) return true;
		return false;
	}
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		return GetBadStateNum(m_ParamA, pTarget) * 10;
	}
}
