/// <summary>
/// Puts BUF_MANA_BARRIER, value 0, on the target; AI use is limited to targets not already holding
/// it.
/// </summary>
public class SkillFunc_508 : SkillFuncBase
{
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_MANA_BARRIER, 0, eTurnType.TURN, 4, pUse);
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.IsState(StateLabel.BUF_MANA_BARRIER))
		{
			return true;
		}
		return false;
	}
}
