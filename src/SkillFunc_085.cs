/*
 * Sets a one-use attack-up state of strength m_ParamB on the user.
 */
using lorriMex;
using UnityEngine;

/// <summary>
/// 攻撃UP１＆バッドステータス時ターンが変わるとなくなる
/// </summary>
public class SkillFunc_085 : SkillFuncBase
{
	public override void SetOneSkill(CharaInfo pUse)
	{
		pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_BAD, m_ParamB, eTurnType.ONE);
	}
}
