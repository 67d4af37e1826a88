/*
 * Gives the target both BUF_KNOCKBACK_INVALID and BUF_ZOC_INVALID with count 4 under
 * eTurnType.TURN, whatever hit_flag is.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_530 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    pTarget.SetStateParam( StateLabel.BUF_KNOCKBACK_INVALID, 0, eTurnType.TURN, 4, pUse );
	    pTarget.SetStateParam( StateLabel.BUF_ZOC_INVALID, 0, eTurnType.TURN, 4, pUse );

	    yield break;
	}

	//強制移動とZOCを受けない状態の付与が付いていない場合は使う
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI uses it when either state is missing, so a target holding only one of them still
		// qualifies.
		if( !pTarget.IsState( StateLabel.BUF_KNOCKBACK_INVALID ) )
		{
			return true;
		}
		if( !pTarget.IsState( StateLabel.BUF_ZOC_INVALID ) )
		{
			return true;
		}
	    return false;
	}
}
