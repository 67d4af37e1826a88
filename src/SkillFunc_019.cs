/*
 * Applies a defence-down debuff to a target that was hit. AddDamageTest and SetSkillParam both get
 * the chance from DF.GetDeBuffRegist, using m_ParamB against the target's REGI_SPIRIT, so the
 * preview matches the value StateCheck receives. On success DEB_DEF_P_DW is set at strength
 * m_ParamC for 4 TURN counts, its effect plays, and the coroutine waits 0.4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ステータス異常.防御力ダウン
//付与するステータス異常
//敵に防御力ダウンを付与
public class SkillFunc_019 : SkillFuncBase
{
	//ダメージ結果の表示
	public override void AddDamageTest( UIDamageTest pDamageText , CharaInfo pUse , CharaInfo pTarget )
	{
		int regist = DF.GetDeBuffRegist( pUse , pTarget , m_ParamB , eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_DEF_P_DW , regist );
	}

	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}
		int regist = DF.GetDeBuffRegist( pUse , pTarget , m_ParamB , eCharaParam.REGI_SPIRIT );
		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.NONE , regist ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_DEF_P_DW , m_ParamC , eTurnType.TURN , 4 , pUse , true );
			pTarget.EffectPlay( DF.DEB_EFFECT_DEF , eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
	}
}
