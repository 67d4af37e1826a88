/// <summary>
/// Sets ONE_ATK_P_UP_HATE_HI on the user to (Hate + 1) / m_ParamB; for example, Hate 9 with
/// m_ParamB 5 gives 2.
/// </summary>
public class SkillFunc_632 : SkillFuncBase
{
	//個別スキルの発動
	public override void SetOneSkill(CharaInfo pUse)
	{
		//ヘイト量に応じて攻撃UP
		int times = (pUse.s.Hate + 1) / m_ParamB;

		pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_HATE_HI, times, eTurnType.ONE, 1);
	}
}
