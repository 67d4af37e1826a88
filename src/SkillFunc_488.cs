/*
 * Gives a one-use attack boost of (1000 - Hate) / m_ParamB. For example, Hate 400 and m_ParamB 20
 * give 30.
 */
using lorriMex;

public class SkillFunc_488 : SkillFuncBase
{
	public override void SetOneSkill(CharaInfo pUse)
	{
		//ヘイトを減らして強くなる計算式も
		int par = (1000 - pUse.s.Hate) / m_ParamB;
		pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_HATE_LOW, par, eTurnType.ONE, 1);
	}
}
