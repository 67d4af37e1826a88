
/// <summary>
/// G_RM_ONE_ATP_UP_BAD系
/// </summary>
public class SkillFunc_178 : SkillFuncBase
{
	/// <summary>
	/// ワンターンスキル
	/// </summary>
	public override void SetOneSkill(CharaInfo pUse)
	{
		// One-action attack bonus of m_ParamB.
		pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_BAD, m_ParamB, eTurnType.ONE, 1, null);
	}
}
