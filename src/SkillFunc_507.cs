/// <summary>
/// Sets BUF_REF_PYH and BUF_REF_MAG on the target with values m_ParamA and m_ParamB; the AI keeps
/// casting until the target holds both.
/// </summary>
public class SkillFunc_507 : SkillFuncBase
{
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_REF_PYH, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_REF_MAG, m_ParamB, eTurnType.TURN, 4, pUse);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_REF_PYH))
		{
			return true;
		}
		if (!pTarget.IsState(StateLabel.BUF_REF_MAG))
		{
			return true;
		}
		return false;
	}
}
