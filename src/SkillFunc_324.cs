/*
 * On a hit, makes two separate rolls. The first applies BAD_SLOW using DF.GetMagicBadStateRegist
 * with m_ParamB; the second applies DEB_SPD_P_DW of strength m_ParamD using DF.GetDeBuffRegist
 * with m_ParamC. The preview computes both values the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//亜光魔法＋素早さデバフ
public class SkillFunc_324 : SkillFuncBase 
{
    //ダメージテスト
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );
		pDamageText.SetAddParam( StateLabel.BAD_SLOW, par );
		par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );
        pDamageText.SetAddParam( StateLabel.DEB_SPD_P_DW, par );
	}
	//== 効果 ==
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//命中していたらステート付与
		if( hit_flag == false )
		{
			yield break;
		}
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );
		if( StateCheck( pTarget, StateLabel.BAD_SLOW, par ) == true )
		{
			pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4 );
			yield return WaitTime( 0.4f );
		}
		// The speed roll runs even if the slow roll failed, and par is overwritten with the new
		// value. Each success waits 0.4, so two successes wait 0.8 in total.
		par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );
		if( StateCheck( pTarget, StateLabel.NONE, par ) == true )
		{
			pTarget.SetStateParam( StateLabel.DEB_SPD_P_DW, m_ParamD, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_SPD, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
	}
}
