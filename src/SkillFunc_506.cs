/// <summary>
/// Raises the target's DEF and MDF by m_ParamA and m_ParamB as TURN states; the AI casts while
/// either buff is missing, not only when both are.
/// </summary>
public class SkillFunc_506 : SkillFuncBase
{
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_DEF_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_MDF_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_DEF_UP))
		{
			return true;
		}
		if (!pTarget.IsState(StateLabel.BUF_MDF_UP))
		{
			return true;
		}
		return false;
	}
}
