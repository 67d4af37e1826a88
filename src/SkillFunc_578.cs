/*
 * Grants BUF_ALL_UP with value m_ParamA for four turns, heals the bad states chosen by m_ParamB
 * and strips debuffs, all without a hit check. The AI check and the score reuse the same counts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 578
/// 全バフ＆表状態異常回復
/// </summary>
public class SkillFunc_578 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//全バフ
		pTarget.SetStateParam( StateLabel.BUF_ALL_UP, m_ParamA, eTurnType.TURN, 4, pUse );

		//状態異常回復
		BadStateHeal( m_ParamB, pTarget );
		// The removal message shows only when RemoveDebuffStateAll reports that something was
		// removed.
		if( pTarget.RemoveDebuffStateAll() == true )
		{
			pTarget.SetDamageView( StateLabel.MES_DEBUFF_REMOVE, 0 );
		}
		yield break;
	}

	/// <summary>
	/// The AI uses this when the buff is missing, a bad state can be cured or a debuff can be
	/// removed.
	/// </summary>
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//バフを張ってない
		if(  pTarget.IsState( StateLabel.BUF_ALL_UP ) == false )
		{
			return( true );
		}

		//状態異常があるか
		if( GetBadStateNum( m_ParamB, pTarget ) > 0 )
		{
			return( true );
		}

		//デバフ除去できる量がある
		if( GetDeleateDebuffNum( pTarget ) > 0 )
		{
			return( true );
		}
		return( false );
	}

	public override int GetBestScore( CharaInfo pUse, CharaInfo pTarget )
	{
		int all = GetBadStateNum( m_ParamB, pTarget ) + GetDeleateDebuffNum( pTarget );
		// Each curable item is worth ten, so two bad states plus one debuff score 30.
		return( all * 10 );
	}
}
