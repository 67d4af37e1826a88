/// <summary>
/// Gives the target BUF_MAG_AVD with value 0 under TURN type and 4; the AI casts only when the
/// target lacks it.
/// </summary>
public class SkillFunc_505 : SkillFuncBase
{
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_MAG_AVD, 0, eTurnType.TURN, 4, pUse);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_MAG_AVD))
		{
			return true;
		}
		return false;
	}
}
