/*
 * Sets two one-use states on the user: item drop up by m_ParamB and gold drop up by m_ParamC.
 */
using lorriMex;
using UnityEngine;

/// <summary>
/// アイテムドロップ率上昇、敵ドロップ金増加（使って１回）
/// </summary>
public class SkillFunc_099 : SkillFuncBase
{
	public override void SetOneSkill(CharaInfo pUse)
	{
		pUse.SetStateParam(StateLabel.ONE_DROP_ITEM, m_ParamB, eTurnType.ONE);
		pUse.SetStateParam(StateLabel.ONE_DROP_GOLD, m_ParamC, eTurnType.ONE);
	}
}
