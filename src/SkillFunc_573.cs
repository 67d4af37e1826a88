/*
 * Tries two separate effects on a hit target. The first is a two-turn paralysis, checked against
 * paralysis resistance with m_ParamB. The second strips all buffs, checked against spirit
 * resistance with m_ParamC. AddDamageTest sends both resistance values to the preview under their
 * own labels, matching the two checks SetSkillParam makes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 573 
/// 麻痺バフ消し
/// </summary>
public class SkillFunc_573 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit1 = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );
		int hit2 = DF.GetDeBuffRegist(   pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//計測
		pDamageText.SetAddParam( StateLabel.BAD_PARALYZE,      hit1 );
		pDamageText.SetAddParam( StateLabel.MES_BUFF_REMOVE,   hit2 );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		//抵抗力
		int hit1 = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );

		//バッドか
		if ( StateCheck( pTarget, StateLabel.BAD_PARALYZE, hit1 ) == true )
		{
			//麻痺
			pTarget.SetStateParam( StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2, null );

			// The pause runs only when paralysis lands, so a failed check moves straight on to the
			// buff-removal attempt.
			yield return WaitTime( 0.4f );
		}

		//抵抗力
		int hit2 = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		//バフ削除
		if ( StateCheck( pTarget, StateLabel.NONE, hit2 ) == true && pTarget.RemoveBuffStateAll( ( pUse.s.UType != pTarget.s.UType ) ) == true )
		{
			//パネルメッセージ
			pTarget.SetDamageView( StateLabel.MES_BUFF_REMOVE, 0 );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_ETC, eEffecPos.BASE );

			// Because of the &&, RemoveBuffStateAll is called only after the spirit check passes.
			// Its argument is whether user and target have different UType. The message and effect
			// show only when it returns true.
			yield return WaitTime( 0.4f );
		}
	}
}
