/*
 * On a hit, tries slow and then silence on the target, each with its own chance from
 * DF.GetBadStateRegist: m_ParamB for slow and m_ParamC for silence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//攻撃を当てた相手にステータス異常.スローと、状態異常.封印付与判定を行う
//失敗しにくい、ダメージを与える。
public class SkillFunc_065 : SkillFuncBase
{
	//ダメージ結果の表示
	public override void AddDamageTest( UIDamageTest pDamageText , CharaInfo pUse , CharaInfo pTarget )
	{
		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_SLOW );
		pDamageText.SetAddParam( StateLabel.BAD_SLOW , regist );

		regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamC , eCharaParam.BAD_SILENCE );
		pDamageText.SetAddParam( StateLabel.BAD_SILENCE , regist );
	}
  
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		//状態異常無効なら
		if( pTarget.IsInvalidAbnormal() )
		{
			// A target immune to status ailments shows the ailment-bounce view and skips both
			// checks, although the preview still lists both chances.
			pTarget.SetDamageView( StateLabel.VIEW_BACK_ABNORMAL , 0 , false , SystemTextLabel.NONE );
			yield break;
		}

		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_SLOW );
		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.BAD_SLOW , regist ) )
		{
			pTarget.SetStateParam( StateLabel.BAD_SLOW , 0 , eTurnType.TURN , 4 , pUse , true );
			yield return WaitTime( 0.4f );
		}

		// Silence is tried whether or not slow landed, and each success adds its own 0.4 second
		// wait.
		regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamC , eCharaParam.BAD_SILENCE );
		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.BAD_SILENCE , regist ) )
		{
			pTarget.SetStateParam( StateLabel.BAD_SILENCE , 0 , eTurnType.TURN , 4 , pUse , true );
			yield return WaitTime( 0.4f );
		}
	}
}
