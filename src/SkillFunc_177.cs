
/// <summary>
/// G_RM_ONE_ATP_BIG系
/// </summary>
public class SkillFunc_177 : SkillFuncBase
{
	/// <summary>
	/// ワンターンスキル
	/// </summary>
	public override void SetOneSkill(CharaInfo pUse)
	{
		// The bonus scales with hate: hate 199 and B=50 gives 4.
		int num = (pUse.s.Hate + 1) / m_ParamB;
		pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_HATE_HI, num, eTurnType.ONE, 1, null);
	}
}
