/// <summary>
/// Gives the target BUF_PERFECT_ATK_AVD as a FUNC state with 1 and no user argument. The AI uses
/// the skill while the target lacks that state.
/// </summary>
public class SkillFunc_214 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_PERFECT_ATK_AVD, 0, eTurnType.FUNC, 1);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// AIの使用条件は個別で指定
		if (!pTarget.IsState(StateLabel.BUF_PERFECT_ATK_AVD)) return true;
		return false;
	}
}
