/*
 * Grants the target up to five status-resistance buffs, each at m_ParamA for 4 TURN counts.
 * m_ParamB sets how many, in the fixed order slow, poison, silence, paralyze, death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//自分に状態異常ダメージ軽減（％）バフを付与
//味方対象
public class SkillFunc_026 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		// The thresholds stack: m_ParamB of 3 gives slow, poison and silence. A value of 0 or
		// below gives nothing, and any value above 5 still gives all five.
		if( m_ParamB >= 1 )
		{
			pTarget.SetStateParam( StateLabel.BUF_RES_SLOW_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		}

		if( m_ParamB >= 2 )
		{
			pTarget.SetStateParam( StateLabel.BUF_RES_POISON_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		}

		if( m_ParamB >= 3 )
		{
			pTarget.SetStateParam( StateLabel.BUF_RES_SILENCE_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		}

		if( m_ParamB >= 4 )
		{
			pTarget.SetStateParam( StateLabel.BUF_RES_PARALYZE_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		}

		if( m_ParamB >= 5 )
		{
			pTarget.SetStateParam( StateLabel.BUF_RES_DEATH_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		}

		yield break;
  }

    //使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		// The AI uses the skill if any buff that m_ParamB would grant is missing on the target. It
		// declines when all of them are present or when m_ParamB is below 1.
		if( m_ParamB >= 1 && pTarget.IsState( StateLabel.BUF_RES_SLOW_UP ) == false )
		{
			return true;
		}

		if( m_ParamB >= 2 && pTarget.IsState( StateLabel.BUF_RES_POISON_UP ) == false )
		{
			return true;
		}

		if( m_ParamB >= 3 && pTarget.IsState( StateLabel.BUF_RES_SILENCE_UP ) == false )
		{
			return true;
		}

		if( m_ParamB >= 4 && pTarget.IsState( StateLabel.BUF_RES_PARALYZE_UP ) == false )
		{
			return true;
		}
		
		if( m_ParamB >= 5 && pTarget.IsState( StateLabel.BUF_RES_DEATH_UP ) == false )
		{
			return true;
		}

    return false;
	}
}
