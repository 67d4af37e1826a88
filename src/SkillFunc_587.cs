/*
 * Slows the target for m_ParamB turns when the slow check built from m_ParamA passes, without
 * looking at hit_flag. SkillViewFlag is cleared first and set only on success, so a failed check
 * ends with a MISS display.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 587
/// スロー 1ターン
/// </summary>
public class SkillFunc_587 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );

		//計測
		pDamageText.SetAddParam( StateLabel.BAD_SLOW, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//スキル表示フラグ
		pTarget.SkillViewFlag = false;

		//抵抗力
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );

		//バッドか
		if ( StateCheck( pTarget, StateLabel.BAD_SLOW, hit ) == true )
		{
			//スキル表示フラグ
			pTarget.SkillViewFlag = true;

			//スロー
			pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, m_ParamB, null );

			yield return WaitTime( 0.4f );
		}

		// The flag lives on the target, so it is reset at the start of each call. Otherwise an
		// earlier success would hide this MISS.
		if( pTarget.SkillViewFlag == false )
		{
			//MISS
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
		}
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//スローがすでにあったら使用しない
		if( pTarget.IsState( StateLabel.BAD_SLOW ) == false )
		{
			// The AI uses this only on targets not already slowed.
			return(true);
		}
		return( false );
	}
}
