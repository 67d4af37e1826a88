/*
 * On a hit, applies DEB_ALL_P_DW with value m_ParamD for four turns when the spirit check built
 * from m_ParamC passes, and plays DEB_EFFECT_ALL. AddDamageTest previews the same value.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 592
/// 防御低下
/// </summary>
public class SkillFunc_592 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//計測
		pDamageText.SetAddParam( StateLabel.DEB_ALL_P_DW,    hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// Missed attacks stop here without a resistance check.
		if( hit_flag == false )
		{
			yield break;
		}

		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//バッドか
		if ( StateCheck( pTarget, StateLabel.NONE, hit ) == true )
		{
			//デバフ付与
			pTarget.SetStateParam( StateLabel.DEB_ALL_P_DW, m_ParamD, eTurnType.TURN, 4, pUse );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_ALL, eEffecPos.BASE );

			yield return WaitTime( 0.4f );
		}
	}
}
