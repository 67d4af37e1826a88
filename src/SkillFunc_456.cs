/*
 * Grants a parry buff of m_ParamA. The AI uses it only on a target whose PARRY parameter is above
 * 0 and that does not already have the buff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;


// 2022.06.21 リタ　バリー　３秒　防具破壊を無効に

public class SkillFunc_456 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_PARRY, m_ParamA, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// A zero or negative PARRY rules the target out for the AI.
		if( pTarget.GetParam( eCharaParam.PARRY ) <= 0 ) return false;

		// 効果は効果中で終了する
		if( pTarget.IsState( StateLabel.BUF_PARRY ) == true ) return false;

		return true;
	}
}
