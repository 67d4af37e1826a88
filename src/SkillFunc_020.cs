/*
 * Applies evasion-down and speed-down debuffs to a target that was hit, and previews both with one
 * resist value from DF.GetDeBuffRegist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ステータス異常.俊敏・回避力ダウン
//付与するステータス異常
//敵に俊敏・回避力ダウンを付与
public class SkillFunc_020 : SkillFuncBase
{
	//ダメージ結果の表示
	public override void AddDamageTest( UIDamageTest pDamageText , CharaInfo pUse , CharaInfo pTarget )
	{
		int regist = DF.GetDeBuffRegist( pUse , pTarget , m_ParamB , eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_AVD_P_DW , regist );
		pDamageText.SetAddParam( StateLabel.DEB_SPD_P_DW , regist );
	}

	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		// A target with REGI_SPIRIT of 200 or more shows the debuff-bounce view and gets neither
		// debuff, with no StateCheck call; AddDamageTest does not make this check.
		if( pTarget.GetParam( eCharaParam.REGI_SPIRIT ) >= 200 )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF,0,false,SystemTextLabel.NONE );
			yield break;
		}

		// One regist value serves both StateCheck calls, but each debuff is checked separately.
		// Evasion-down at m_ParamC and speed-down at m_ParamD are each set only on their own
		// success, and each success adds a 0.4 second wait.
		int regist = DF.GetDeBuffRegist( pUse , pTarget , m_ParamB , eCharaParam.REGI_SPIRIT );
		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.NONE , regist ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_AVD_P_DW , m_ParamC , eTurnType.TURN , 4 , pUse , true );
			pTarget.EffectPlay( DF.DEB_EFFECT_AVD , eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}

		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.NONE , regist ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_SPD_P_DW , m_ParamD , eTurnType.TURN , 4 , pUse , true );
			pTarget.EffectPlay( DF.DEB_EFFECT_SPD , eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
	}
}
