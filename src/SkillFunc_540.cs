/*
 * Sets ONE_HIT_P_DW on the user with m_ParamB, eTurnType.ONE and count 1.
 */
using lorriMex;
using UnityEngine;

public class SkillFunc_540 : SkillFuncBase
{
	//使用者に1回分の命中率ダウンを付与
	public override void SetOneSkill( CharaInfo pUse )
	{
		pUse.SetStateParam( StateLabel.ONE_HIT_P_DW, m_ParamB, eTurnType.ONE, 1 );
	}
}
