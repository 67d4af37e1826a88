/*
 * Applies a movement buff from m_ParamA and a jump buff from m_ParamB and m_ParamC to the target.
 * The AI keeps choosing it while either buff is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.16 リタ　ヘイスト　５秒　移動力１０％　ジャンプ＋１　防具１面男
public class SkillFunc_429 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_MOV_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		// The jump buff is the only call here that is given two parameter values.
		pTarget.SetStateParam( StateLabel.BUF_JMP_UP, m_ParamB, m_ParamC, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BUF_MOV_UP ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BUF_JMP_UP ) == false ) return true;
		return false;
	}

}
