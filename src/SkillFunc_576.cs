/*
 * Silences a hit target for two turns when the silence check built from m_ParamB passes.
 * AddDamageTest shows the same resistance value in the preview under BAD_SILENCE.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 576
/// 沈黙
/// </summary>
public class SkillFunc_576 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE );

		//計測
		pDamageText.SetAddParam( StateLabel.BAD_SILENCE, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A missed attack returns at once, so neither resistance nor state is touched.
		if( hit_flag == false )
		{
			yield break;
		}

		//抵抗力
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE );

		//バッドか
		if ( StateCheck( pTarget, StateLabel.BAD_SILENCE, hit ) == true )
		{
			//沈黙
			pTarget.SetStateParam( StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 2, null );

			yield return WaitTime( 0.4f );
		}
	}
}
