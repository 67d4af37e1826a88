/*
 * Buffs movement by m_ParamA and speed by m_ParamB. The AI picks it while either buff is absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.06.21 リタ　ウインド　３秒 ５０％　魔法　中距離　移動速度＋１　速さ１０％
public class SkillFunc_461 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// No hit or resistance roll is made, so both buffs are set on every call.
		pTarget.SetStateParam( StateLabel.BUF_MOV_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BUF_MOV_UP ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BUF_SPD_P_UP ) == false ) return true;
		return false;
	}
}
