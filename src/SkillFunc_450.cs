/*
 * Buffs the target's attack by m_ParamA and hit by m_ParamB. The AI picks it while either buff is
 * missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;


// 2022.05.12 サルガ　水渦サポ　　５秒　攻撃プラス２割命中プラス３割　
public class SkillFunc_450 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_ATK_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_HIT_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The first missing buff is enough to return true, so a half-buffed target still
		// qualifies.
		if( 	pTarget.IsState( StateLabel.BUF_ATK_UP ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BUF_HIT_UP ) == false ) return true;

		return false;
	}


}
