/// <summary>
/// Gives the target EXP, item-drop and gold-drop boosts from m_ParamA, m_ParamB and m_ParamC as
/// TURN states; the AI casts while any one of the three is missing.
/// </summary>
public class SkillFunc_513 : SkillFuncBase
{
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_EXP_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_DROP_ITEM_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_DROP_GOLD_UP, m_ParamC, eTurnType.TURN, 4, pUse);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_EXP_UP))
		{
			return true;
		}
		if (!pTarget.IsState(StateLabel.BUF_DROP_ITEM_UP))
		{
			return true;
		}
		if (!pTarget.IsState(StateLabel.BUF_DROP_GOLD_UP))
		{
			return true;
		}
		return false;
	}
}
