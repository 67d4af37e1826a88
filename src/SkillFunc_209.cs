/// <summary>
/// SetOneSkill gives the user a one-use ONE_ATK_P_UP_HIDE state with value m_ParamB.
/// </summary>
public class SkillFunc_209 : SkillFuncBase
{
	
	public override void SetOneSkill(CharaInfo pUse)
	{
		pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_HIDE, m_ParamB, eTurnType.ONE, 1);
	}
}
