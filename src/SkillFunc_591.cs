/*
 * On a hit, tries to strip all of the target's buffs and then to seal buffs for two turns. Each
 * step has its own spirit check: m_ParamB for removal and m_ParamC for the seal. A target with
 * REGI_SPIRIT of 200 or more gets VIEW_BACK_DEBUFF before either check. AddDamageTest previews
 * both values.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 591
/// バフ消し・バフ封印
/// </summary>
public class SkillFunc_591 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit1 = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		int hit2 = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//計測
		pDamageText.SetAddParam( StateLabel.MES_BUFF_REMOVE, hit1 );
		pDamageText.SetAddParam( StateLabel.DEB_BUFF_NG,     hit2 );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		//特殊抵抗力
		if( pTarget.GetParam( eCharaParam.REGI_SPIRIT ) >= 200 )
		{
			//一定以上のスペルレジストは無効（100％効かない）
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0 );
			// This early return skips both the removal and the seal.
			yield break;
		}

		//抵抗力
		int hit1 = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );

		//バフ削除
		if ( StateCheck( pTarget, StateLabel.NONE, hit1 ) == true && pTarget.RemoveBuffStateAll( ( pUse.s.UType != pTarget.s.UType ) ) == true )
		{
			//パネルメッセージ
			pTarget.SetDamageView( StateLabel.MES_BUFF_REMOVE, 0 );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_ETC, eEffecPos.BASE );

			// The seal check runs whether or not removal happened. Removal needs both a passed
			// check and RemoveBuffStateAll returning true, with the UType comparison as its
			// argument.
			yield return WaitTime( 0.4f );
		}

		//抵抗力
		int hit2 = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//デバフ付与成功
		if ( StateCheck( pTarget, StateLabel.NONE, hit2 ) == true )
		{
			//バフ封印
			pTarget.SetStateParam( StateLabel.DEB_BUFF_NG, 0, eTurnType.TURN, 2, pUse );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_ETC, eEffecPos.BASE );

			// A passed check adds DEB_BUFF_NG for two turns with the user as source.
			yield return WaitTime( 0.4f );
		}
	}
}
