/*
 * Raises the target's fire, water and wind resistances by m_ParamA and applies DEB_RES_PHYSICS_DW
 * of m_ParamB, all with count 4 and regardless of hit_flag.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_531 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    pTarget.SetStateParam( StateLabel.BUF_RES_FIRE_UP, m_ParamA, eTurnType.TURN, 4, pUse );
	    pTarget.SetStateParam( StateLabel.BUF_RES_WATER_UP, m_ParamA, eTurnType.TURN, 4, pUse );
	    pTarget.SetStateParam( StateLabel.BUF_RES_WIND_UP, m_ParamA, eTurnType.TURN, 4, pUse );
	    pTarget.SetStateParam( StateLabel.DEB_RES_PHYSICS_DW, m_ParamB, eTurnType.TURN, 4, pUse );

	    yield break;
	}

	//いずれかの耐性アップが付いていない場合は使う
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI looks only at the three resistance buffs and ignores DEB_RES_PHYSICS_DW, so a
		// target holding all three buffs is skipped.
		if( !pTarget.IsState( StateLabel.BUF_RES_FIRE_UP ) )
		{
			return true;
		}
		if( !pTarget.IsState( StateLabel.BUF_RES_WATER_UP ) )
		{
			return true;
		}
		if( !pTarget.IsState( StateLabel.BUF_RES_WIND_UP ) )
		{
			return true;
		}
	    return false;
	}
}
