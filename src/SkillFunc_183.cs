/// <summary>
/// Applies BUF_RES_SLOW_UP with value m_ParamA and BUF_AROUND_SLOW with value m_ParamB to the
/// target as TURN states. The AI check returns false only when the target already has both.
/// </summary>
public class SkillFunc_183 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_RES_SLOW_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_AROUND_SLOW, m_ParamB, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// スロウ耐性か周囲への減速がかかっていなければtrueで返す
		if (!pTarget.IsState(StateLabel.BUF_RES_SLOW_UP)) return true;
		if (!pTarget.IsState(StateLabel.BUF_AROUND_SLOW)) return true;
		return false;
	}
}
