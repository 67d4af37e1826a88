/*
 * Buffs the target's evasion by m_ParamA and speed by m_ParamB. The AI keeps choosing it while
 * either buff is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.19 リタ　アクセルド　５秒　回避+１０％　速度＋１０%　２００～５００年数有意　防具１面男
public class SkillFunc_447 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_AVD_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The checks return on the first missing buff, so a target lacking only the speed buff
		// still qualifies.
		if( 	pTarget.IsState( StateLabel.BUF_AVD_P_UP ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BUF_SPD_P_UP ) == false ) return true;
		return false;
	}

}
