/*
 * Knocks a hit target back two cells, with m_ParamB passed to _Knockback_Template. A miss ends
 * immediately.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_560 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    if( !hit_flag )
	    {
	        yield break;
	    }
	    //2マス押し出し
	    int move_num = 2;
		yield return _Knockback_Template( pUse, pTarget, m_ParamB, move_num );
	}
}
