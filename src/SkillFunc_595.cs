/*
 * On a hit, and only when REGI_SPIRIT is under 200, applies DEB_HP_P_DW and then DEB_ALL_P_DW,
 * each with value m_ParamD for four turns. Both use one resistance value from m_ParamC but call
 * StateCheck separately, so either can land without the other.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 595
/// HD低下
/// </summary>
public class SkillFunc_595 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//計測
		pDamageText.SetAddParam( StateLabel.DEB_HP_P_DW,    hit );
		// One resistance value feeds both preview labels, as in SetSkillParam.
		pDamageText.SetAddParam( StateLabel.DEB_ALL_P_DW,	hit );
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
			// The 200 cutoff shows VIEW_BACK_DEBUFF and skips both debuffs.
			yield break;
		}

		//抵抗力
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//バッドか
		if ( StateCheck( pTarget, StateLabel.NONE, par ) == true )
		{
			//デバフ付与 HD低下
			pTarget.SetStateParam( StateLabel.DEB_HP_P_DW, m_ParamD, eTurnType.TURN, 4, pUse );

			//HDが減ったからHPを調整する
			int max = pTarget.GetParam( eCharaParam.HP );
			// Max HP is read after the debuff is set, and current HP is clamped to it. For
			// example, 900 HP against a max of 800 becomes 800.
			if( pTarget.s.HpNow > max )
			{
				pTarget.s.HpNow = max;
			}

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_ETC, eEffecPos.BASE );

			yield return WaitTime( 0.4f );
		}


		//デバフ付与 防御・魔防低下
		if ( StateCheck( pTarget, StateLabel.NONE, par ) == true )
		{
			//防御とかを低下
			pTarget.SetStateParam( StateLabel.DEB_ALL_P_DW, m_ParamD, eTurnType.TURN, 4, pUse );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_HP, eEffecPos.BASE );

			yield return WaitTime( 0.4f );
		}
	}
}
