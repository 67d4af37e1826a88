/*
 * On a hit only, rolls a magic-resisted silence from m_ParamB, the same rate the preview shows.
 * Silence is set with value 0, and a failed roll shows nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.13 ベヌエック　２遠距離　魔封じ　６０～１００２割
public class SkillFunc_449 : SkillFuncBase
{


	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget  )

	{

		int rate = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE );
		pDamageText.SetAddParam( StateLabel.BAD_SILENCE, rate );
	}


	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A missed attack ends before any roll.
		if( hit_flag == false ) yield break;

		int rate = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE );

		// The silence label itself is passed to StateCheck, as in the poison skills.
		if( StateCheck( pTarget, StateLabel.BAD_SILENCE, rate ) )
		{
			pTarget.SetStateParam( StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4 );
			yield return WaitTime( 0.4f );
		}
	}
}
