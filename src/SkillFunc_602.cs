/*
 * Puts ONE_HIT_P_DW with value m_ParamB on the user, with turn type ONE and a count of 1.
 */
using UnityEngine;

/// <summary>
/// スキル処理 602
/// 通常攻撃もヒートクエイクの効果を受ける
/// </summary>
public class SkillFunc_602 : SkillFuncBase
{
	public override void SetOneSkill( CharaInfo pUse )
	{
		pUse.SetStateParam( StateLabel.ONE_HIT_P_DW, m_ParamB, eTurnType.ONE, 1, null );
	}
}
