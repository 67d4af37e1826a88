
/// <summary>
/// G_RM_ONE_CRITICAL系
/// </summary>
public class SkillFunc_160 : SkillFuncBase
{
	/// <summary>
	/// ワンターンスキル
	/// </summary>
	public override void SetOneSkill(CharaInfo pUse)
	{
		// Grants a critical bonus to the user alone for one action.
		pUse.SetStateParam(StateLabel.ONE_CRT_UP, m_ParamB, eTurnType.ONE, 1, null);
	}
}
