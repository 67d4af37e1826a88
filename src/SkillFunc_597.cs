/*
 * Charms a hit target for two turns when the spirit check built from m_ParamB passes, and plays
 * DEB_EFFECT_ETC. AddDamageTest previews the same value under OTH_CHRM.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 597
/// 魅了
/// </summary>
public class SkillFunc_597 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );

		//計測
		pDamageText.SetAddParam( StateLabel.OTH_CHRM, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A miss returns before the resistance check.
		if( hit_flag == false )
		{
			yield break;
		}

		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );

		//魅了に成功したか
		if( StateCheck( pTarget, StateLabel.NONE, hit ) == true  )
		{
			//魅了する
			pTarget.SetStateParam( StateLabel.OTH_CHRM, 0, eTurnType.TURN, 2, null );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_ETC, eEffecPos.BASE );

			yield return WaitTime( 0.4f );
		}
	}
}
