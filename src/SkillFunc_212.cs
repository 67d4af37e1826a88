/// <summary>
/// Gives the target BUF_HIDE with m_ParamA passed where the other skills here pass 4. The AI uses
/// the skill while the target lacks that state.
/// </summary>
public class SkillFunc_212 : SkillFuncBase
{
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_HIDE, 0, eTurnType.TURN, m_ParamA, pUse);
		yield break;
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 状態付与中でない場合に使用
		if (!pTarget.IsState(StateLabel.BUF_HIDE)) return true;
		return false;
	}
}
