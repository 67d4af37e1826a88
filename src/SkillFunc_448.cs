/*
 * Changes the target's hate by m_ParamA, shows a matching message, and grants a guts buff from
 * m_ParamB.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.19 リタ　ビビビーソース　ビットリード　５秒　敵のヘイト表　倍　根性　１割の確立で耐える　防具１面女
public class SkillFunc_448 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.AddHate( m_ParamA );

		// 一部の装備を行っていると追加ヘイトが出ることがある
		if( pTarget.IsPassiveSkillToEquip( SkillLabel.SKILL_563_OTHER_TARGET ) == true )
		{
			pTarget.SetDamageView( StateLabel.MES_HATE_FIX );
		}
		else
		if( m_ParamA > 0 )
		{
			pTarget.SetDamageView( StateLabel.MES_HATE_ADD );
		}
		else
		if( m_ParamA < 0 )
		{
			pTarget.SetDamageView( StateLabel.MES_HATE_SUB );
		}
		
		pTarget.SetStateParam( StateLabel.BUF_GUTS, m_ParamB, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI skips targets with tank range L, hate parameter of at least 100, or hate of at
		// least 999. It also skips targets already under guts.
		if( pTarget.AITankParam == eAIRange.L ) return false;

		if( pTarget.AIHateParam >= 100 || pTarget.s.Hate >= 999 ) return false;

		if( pTarget.IsState( StateLabel.BUF_GUTS ) == true ) return false;

		return true;
	}

}
