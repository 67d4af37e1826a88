/*
 * Tries to apply BAD_SLOW to a hit target with count 4, passing the user as source. The preview
 * and the StateCheck roll both use the DF.GetBadStateRegist value for m_ParamB.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_541 : SkillFuncBase
{
	//ダメージ計算前に特殊処理をさせるための関数
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );

	    //補正の文字点滅
	    pDamageText.SetAddParam( StateLabel.BAD_SLOW, par );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    // A miss returns before any roll. A failed roll shows nothing and does not wait.
	    if( !hit_flag )
	    {
	        yield break;
	    }

		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );
	    if( StateCheck( pTarget, StateLabel.BAD_SLOW, par ) )
	    {
	        pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4, pUse );
	        yield return WaitTime( 0.4f );
	    }
	}
}
