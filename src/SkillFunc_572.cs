/*
 * Puts DEB_MPR0 on a target for four turns when the spirit-resistance check built from m_ParamC
 * passes. AddDamageTest sends the same resistance value to the preview text, and SetSkillParam
 * applies the state only after a landed hit.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 572
/// MP極減
/// </summary>
public class SkillFunc_572 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//計測
		pDamageText.SetAddParam( StateLabel.DEB_MPR0, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A missed hit ends the coroutine before any resistance value is worked out.
		if( hit_flag == false )
		{
			yield break;
		}

		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//デバフか
		if ( StateCheck( pTarget, StateLabel.NONE, hit ) == true )
		{
			//MP減
			pTarget.SetStateParam( StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4, pUse );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_MPR, eEffecPos.BASE );

			yield return WaitTime( 0.4f );
		}
	}
}
