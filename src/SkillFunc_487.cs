/*
 * Before one action, gives the user one-use HIT (m_ParamB) and CRT (m_ParamC) boosts.
 */
using lorriMex;

public class SkillFunc_487 : SkillFuncBase
{
	public override void SetOneSkill(CharaInfo pUse)
	{
		pUse.SetStateParam(StateLabel.ONE_HIT_P_UP, m_ParamB, eTurnType.ONE, 1);
		pUse.SetStateParam(StateLabel.ONE_CRT_UP, m_ParamC, eTurnType.ONE, 1);
	}
}
