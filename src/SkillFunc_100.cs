/*
 * Sets a one-use resistance-down state of strength m_ParamB on the target.
 */
using lorriMex;
using UnityEngine;

/// <summary>
/// 対象の耐性ダウン（使って１回）
/// </summary>
public class SkillFunc_100 : SkillFuncBase
{
	public override void SetOneSkill_Target(CharaInfo pTarget)
	{
		pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamB, eTurnType.ONE);
	}
}
