/// <summary>
/// Gives the target BUF_BATTLE_AURA with value 0 as a TURN state. The AI uses the skill whenever
/// the target lacks that state.
/// </summary>
public class SkillFunc_186 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_BATTLE_AURA, 0, eTurnType.TURN, 4, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// バトルオーラが解除されていたらtrue
		if (!pTarget.IsState(StateLabel.BUF_BATTLE_AURA)) return true;
		return false;
	}
}
