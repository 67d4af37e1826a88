/*
 * Resets each target's Hate to zero and afterwards gives the user 999 Hate. The user also receives
 * BUF_HP_P_UP of m_ParamA and OTH_HATE_NO_RECOVERY, each with count 4.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_525 : SkillFuncBase
{
	//ヘイトを解除
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    // A target equipping SKILL_563_OTHER_TARGET keeps its Hate and only shows
	    // OTH_HATE_NO_RECOVERY. A target whose Hate is 0 or less is left untouched and gets no
	    // message.
	    if( pTarget.IsPassiveSkillToEquip( SkillLabel.SKILL_563_OTHER_TARGET ) )
	    {
		    pTarget.SetDamageView( StateLabel.OTH_HATE_NO_RECOVERY, 0 );
	    }
	    else
	    if( pTarget.s.Hate > 0 )
	    {
		    pTarget.SetDamageView( StateLabel.MES_HATE_SUB, 0 );
		    pTarget.s.Hate = 0;
	    }

	    yield break;
	}

	//ヘイト999＆HPアップ
	public override IEnumerator SetSkillParamAfter( CharaInfo pUse )
	{
	    // MES_HATE_ADD shows only when Hate is below 999 before AddHate, so a user already at 999
	    // or more sees no message.
	    if( pUse.s.Hate < 999 )
	    {
		    pUse.SetDamageView( StateLabel.MES_HATE_ADD, 0 );
	    }
	    pUse.AddHate( 999 );
	    pUse.SetStateParam( StateLabel.BUF_HP_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
	    pUse.SetStateParam( StateLabel.OTH_HATE_NO_RECOVERY, 0, eTurnType.TURN, 4, pUse );

	    yield break;
	}
}
