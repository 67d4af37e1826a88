/*
 * Slows a hit target for four turns when the slow resistance check built from m_ParamB passes.
 * AddDamageTest previews that same value under BAD_SLOW.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 577
/// スロー
/// </summary>
public class SkillFunc_577 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );

		//計測
		pDamageText.SetAddParam( StateLabel.BAD_SLOW, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// On a miss the coroutine ends before any check.
		if( hit_flag == false )
		{
			yield break;
		}

		//抵抗力
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );

		//バッドか
		if ( StateCheck( pTarget, StateLabel.BAD_SLOW, hit ) == true )
		{
			//スロー
			pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4, null );

			yield return WaitTime( 0.4f );
		}
	}
}
