/// <summary>
/// Applies four TURN-type states to the target, two buffs and two debuffs; the HP-gain one is also
/// given the user's level.
/// </summary>
public class SkillFunc_501 : SkillFuncBase
{
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_ATK_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.DEB_HIT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
		pTarget.SetStateParam(StateLabel.DEB_TURN_HP_GAIN, m_ParamD, pUse.s.Lv, eTurnType.TURN, 4, pUse);
		yield break;
	}

	/// <summary>
	/// The AI casts while either buff is missing; the two debuffs are not checked.
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_ATK_P_UP))
		{
			return true;
		}
		if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP))
		{
			return true;
		}
		return false;
	}
}
