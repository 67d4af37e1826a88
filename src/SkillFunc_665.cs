using lorriMex;
using UnityEngine;

public class SkillFunc_665 : SkillFuncBase
{
	// 被ダメージの予定が立つ時に相手に対するパラメータセット
	public override void SetOneSkill_Target(CharaInfo pTarget)
	{
		// m_ParamB lowers resistance for this one hit only.
		pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamB, eTurnType.ONE, 1);
	}
}
