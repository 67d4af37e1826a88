/*
 * Heal-block rider. On a hit it rolls StateCheck with StateLabel.NONE and the DF.GetDeBuffRegist
 * value from m_ParamB against REGI_SPIRIT. On success it applies DEB_HP_HEAL_NG for a count of 4
 * with pUse as source, plays DEB_EFFECT_ETC and waits 0.4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//回復NGデバフ(4ターン)
public class SkillFunc_319 : SkillFuncBase 
{
	//ダメージテスト
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_HP_HEAL_NG, par );
	}
	//== 効果 ==
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//命中していたらステート付与
		if( hit_flag == false )
		{
			yield break;
		}
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		if( StateCheck( pTarget, StateLabel.NONE, par ) == true )
		{
			pTarget.SetStateParam( StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_ETC, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
	}
}
