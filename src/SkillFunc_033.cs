/*
 * Inflicts poison on a target that was hit. The preview and the real check share one chance from
 * DF.GetBadStateRegist, using m_ParamB against BAD_POISON.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ステータス異常.毒
//付与するステータス異常
//敵に毒を付与
public class SkillFunc_033 : SkillFuncBase
{
	//ダメージ結果の表示
	public override void AddDamageTest( UIDamageTest pDamageText , CharaInfo pUse , CharaInfo pTarget )
	{
		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_POISON );
		pDamageText.SetAddParam( StateLabel.BAD_POISON , regist );
	}

	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}
		int regist = DF.GetBadStateRegist( pUse , pTarget , m_ParamB , eCharaParam.BAD_POISON );
		// レジスト＋BAD無効の確認
		if( StateCheck( pTarget , StateLabel.BAD_POISON , regist ) )
		{
			// The stored poison value is the user's level at casting rather than a skill
			// parameter, so a level 30 caster stores 30.
			pTarget.SetStateParam( StateLabel.BAD_POISON , pUse.s.Lv , eTurnType.TURN , 4 , pUse , true );

			yield return WaitTime( 0.4f );
		}
	}
}
