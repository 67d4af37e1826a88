using lorriMex;
using UnityEngine;

/// <summary>
/// 命中UP1 HP低下時 一回
/// </summary>
public class SkillFunc_098 : SkillFuncBase
{
	public override void SetOneSkill(CharaInfo pUse)
	{
		// The one-time hit bonus goes on the user and uses ParamB.
		pUse.SetStateParam(StateLabel.ONE_HIT_P_UP_HP_LOW, m_ParamB, eTurnType.ONE);
	}
}
