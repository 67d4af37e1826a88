/*
 * Knocks a hit target back one cell, with m_ParamA passed to _Knockback_Template. A miss does
 * nothing.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_549 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    if( !hit_flag )
	    {
	        yield break;
	    }
	    //1マス押し出し
	    int move_num = 1;
		yield return _Knockback_Template( pUse, pTarget, m_ParamA, move_num );
	}
}
