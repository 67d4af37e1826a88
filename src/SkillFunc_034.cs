/*
 * Inflicts silence on a target that was hit. The preview and the real check both get the chance
 * from DF.GetBadStateRegist, using m_ParamB against BAD_SILENCE, and StateCheck receives
 * BAD_SILENCE as the label. On success silence is set with value 0 for 4 TURN counts, followed by
 * a 0.4 second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ステータス異常.封印
//付与するステータス異常
//敵に封印を付与
public class SkillFunc_034 : SkillFuncBase
{
	//ダメージ結果の表示
	public override void AddDamageTest( UIDamageTest pDamageText , CharaInfo pUse , CharaInfo pTarget )
	{
		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_SILENCE );
		pDamageText.SetAddParam( StateLabel.BAD_SILENCE , regist );
	}

	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}
		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_SILENCE );
		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.BAD_SILENCE , regist ) )
		{
			pTarget.SetStateParam( StateLabel.BAD_SILENCE , 0 , eTurnType.TURN , 4 , pUse , true );
			yield return WaitTime( 0.4f );
		}
	}
}
