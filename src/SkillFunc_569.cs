/*
 * Grants BUF_ALL_P_UP, BUF_GUTS and BUF_RES_SPIRIT_UP with strengths m_ParamA, m_ParamB and
 * m_ParamC, each with count 4 under eTurnType.TURN, whatever hit_flag is.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_569 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    pTarget.SetStateParam( StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );	
		pTarget.SetStateParam( StateLabel.BUF_GUTS, m_ParamB, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_RES_SPIRIT_UP, m_ParamC, eTurnType.TURN, 4, pUse );
	    yield break;
	}

	//いずれかのアップが付いてない場合は使う
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI uses it while any of the three buffs is missing, so a target holding two of them
		// still qualifies.
		if( !pTarget.IsState( StateLabel.BUF_ALL_P_UP ) )
		{
			return true;
		}
		if( !pTarget.IsState( StateLabel.BUF_GUTS ) )
		{
			return true;
		}
		if( !pTarget.IsState( StateLabel.BUF_RES_SPIRIT_UP ) )
		{
			return true;
		}
		return false;
	}
}
