/*
 * Inflicts slow on a target that was hit. The preview and the real check both get the chance from
 * DF.GetBadStateRegist, using m_ParamB against the target's BAD_SLOW parameter. StateCheck
 * receives the BAD_SLOW label itself, whereas the debuff skills pass NONE, and success sets slow
 * with value 0 for 4 TURN counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ステータス異常.スロー
//付与するステータス異常
//敵にスローを付与
public class SkillFunc_032 : SkillFuncBase
{
	//ダメージ結果の表示
	public override void AddDamageTest( UIDamageTest pDamageText , CharaInfo pUse , CharaInfo pTarget )
	{
		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_SLOW );
		pDamageText.SetAddParam( StateLabel.BAD_SLOW , regist );
	}

	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}
		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_SLOW );
		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.BAD_SLOW , regist ) )
		{
			pTarget.SetStateParam( StateLabel.BAD_SLOW , 0 , eTurnType.TURN , 4 , pUse , true );
			yield return WaitTime( 0.4f );
		}
	}
}
