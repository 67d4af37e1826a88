/*
 * Paralyzes a hit target for four turns when the magic bad-state check built from m_ParamB passes.
 * It uses GetMagicBadStateRegist rather than the plain check, and AddDamageTest previews the same
 * value.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 593
/// 魔法麻痺
/// </summary>
public class SkillFunc_593 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );

		//計測
		pDamageText.SetAddParam( StateLabel.BAD_PARALYZE, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A miss ends the coroutine at once.
		if( hit_flag == false )
		{
			yield break;
		}

		//抵抗力
		int hit = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );

		//バッドか
		if ( StateCheck( pTarget, StateLabel.BAD_PARALYZE, hit ) == true )
		{
			//麻痺
			pTarget.SetStateParam( StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, null );

			yield return WaitTime( 0.4f );

		}
	}
}
