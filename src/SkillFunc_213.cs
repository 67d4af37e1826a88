/// <summary>
/// Applies BUF_RES_POISON_UP with value m_ParamA and BUF_AROUND_POISON with value m_ParamB to the
/// target as TURN states. The AI check returns false only when the target already has both.
/// </summary>
public class SkillFunc_213 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_RES_POISON_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_AROUND_POISON, m_ParamB, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// AIの使用条件は個別で指定
		if (!pTarget.IsState(StateLabel.BUF_RES_POISON_UP)) return true;
		if (!pTarget.IsState(StateLabel.BUF_AROUND_POISON)) return true;
		return false;
	}
}
