/// <summary>
/// Gives the target BUF_AVD_P_UP_S_RANGE at m_ParamA; the AI only picks targets that lack it.
/// </summary>
public class SkillFunc_510 : SkillFuncBase
{
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP_S_RANGE, m_ParamA, eTurnType.TURN, 4, pUse);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP_S_RANGE))
		{
			return true;
		}
		return false;
	}
}
