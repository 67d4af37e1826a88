/*
 * Puts three FUNC-type states on the target, each for one count with no source: evasion up by
 * m_ParamA, counter power m_ParamB, and a counter stance state with value 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//回避力+（％）/その攻撃に対してダメージとEP回復万倍でカウンター
public class SkillFunc_028 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_AVD_P_UP_N , m_ParamA , eTurnType.FUNC , 1 , null , true );
		pTarget.SetStateParam( StateLabel.BUF_COUNTER_POW , m_ParamB , eTurnType.FUNC , 1 , null , true );
		pTarget.SetStateParam( StateLabel.BUF_COUNTER_STANCE , 0 , eTurnType.FUNC , 1 , null , true );

		yield break;
	}
}
