/*
 * Adds m_ParamA to the target's Hate and shows a message. MES_HATE_FIX appears when the target
 * equips SKILL_563_OTHER_TARGET; otherwise ADD or SUB follows the sign of m_ParamA, with no
 * message at 0.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_548 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    pTarget.AddHate( m_ParamA );
	    if( pTarget.IsPassiveSkillToEquip( SkillLabel.SKILL_563_OTHER_TARGET ) )
	    {
		    pTarget.SetDamageView( StateLabel.MES_HATE_FIX, 0 );
	    }
	    else
	    if( m_ParamA > 0 )
	    {
		    pTarget.SetDamageView( StateLabel.MES_HATE_ADD, 0 );
	    }
	    else
	    if( m_ParamA < 0 )
	    {
		    pTarget.SetDamageView( StateLabel.MES_HATE_SUB, 0 );
	    }
        yield break;
	}

	//ヘイト条件
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//タンクタイプでなければ使用しない
		if( pTarget.AITankParam != eAIRange.L )
		{
			return false;
		}

		//ヘイトがない場合は使用しない
		if( pTarget.AIHateParam <= 0 || pTarget.s.Hate == 0 )
		{
			return false;
		}

		return true;
	}

}
