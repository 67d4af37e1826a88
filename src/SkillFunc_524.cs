/*
 * Applies BUF_DEF_P_UP of strength m_ParamA with count 4 under eTurnType.TURN, whether or not the
 * skill hit. The AI offers it only to targets lacking that state.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_524 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    pTarget.SetStateParam( StateLabel.BUF_DEF_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );

	    yield break;
	}

	//防力アップが付いていない場合は使う
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_DEF_P_UP ) )
		{
			return true;
		}
	    return false;
	}
}
