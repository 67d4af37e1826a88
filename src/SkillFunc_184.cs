/// <summary>
/// Puts four TURN states on the target at once: BUF_ATK_P_UP (m_ParamA), DEB_DEF_P_DW (m_ParamB),
/// BUF_COUNTER_POW (m_ParamC) and BUF_COUNTER. The AI uses the skill while any one of them is
/// missing.
/// </summary>
public class SkillFunc_184 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_ATK_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.DEB_DEF_P_DW, m_ParamB, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_COUNTER_POW, m_ParamC, eTurnType.TURN, 4, pUse);
		// BUF_COUNTER gets value 0, and the skill's third parameter goes into BUF_COUNTER_POW
		// instead.
		pTarget.SetStateParam(StateLabel.BUF_COUNTER, 0, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 物理攻撃UP, 防御力DOWN, 反撃力UP, 反撃のいずれかの状態が解除されていたらtrue
		if (!pTarget.IsState(StateLabel.BUF_ATK_P_UP)) return true;
		if (!pTarget.IsState(StateLabel.DEB_DEF_P_DW)) return true;
		if (!pTarget.IsState(StateLabel.BUF_COUNTER_POW)) return true;
		if (!pTarget.IsState(StateLabel.BUF_COUNTER)) return true;
		return false;
	}
}
