/*
 * Applies movement from m_ParamA and jump from m_ParamB and m_ParamC, the same calls as
 * SkillFunc_429. The AI picks it while either buff is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.06.21 リタ　エアロ　３秒　５０％　魔法　中ハニ　移動力＋１　ジャンプ＋１
public class SkillFunc_462 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_MOV_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_JMP_UP, m_ParamB, m_ParamC, eTurnType.TURN, 4, pUse );
		// hit_flag and damage_info are unused, so the buffs apply on every call.
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BUF_MOV_UP ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BUF_JMP_UP ) == false ) return true;
		return false;
	}
}
