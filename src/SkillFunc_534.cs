/*
 * Tries to paralyze a hit target with BAD_PARALYZE at count 4. AddDamageTest flashes the
 * DF.GetMagicBadStateRegist value for m_ParamB in the preview, and SetSkillParam recomputes it for
 * StateCheck.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_534 : SkillFuncBase
{
	//ダメージ計算前に特殊処理をさせるための関数
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );

	    //補正の文字点滅
	    pDamageText.SetAddParam( StateLabel.BAD_PARALYZE, par );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
	    // A miss ends before the roll. A failed roll ends without delay, while a success waits 0.4
	    // seconds.
	    if( !hit_flag )
	    {
	        yield break;
	    }

		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );
	    if( StateCheck( pTarget, StateLabel.BAD_PARALYZE, par ) )
	    {
	        pTarget.SetStateParam( StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4 );
	        yield return WaitTime( 0.4f );
	    }
	}
}
