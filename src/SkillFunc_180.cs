
/// <summary>
/// G_RM_ONE_MAG_UP_BAD系
/// </summary>
public class SkillFunc_180 : SkillFuncBase
{
	/// <summary>
	/// ワンターンスキル
	/// </summary>
	public override void SetOneSkill(CharaInfo pUse)
	{
		// One-action magic bonus of m_ParamB.
		pUse.SetStateParam(StateLabel.ONE_MAT_P_UP_BAD, m_ParamB, eTurnType.ONE, 1, null);
	}
}
