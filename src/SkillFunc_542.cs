/*
 * Costs a tenth of max HP with integer division, so 157 max HP costs 15. A hit knocks the target
 * back one cell, with m_ParamB passed to _Knockback_Template.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_542 : SkillFuncBase
{
	public override int GetUseHpCost( CharaInfo pUse )
	{
		//消費HPは常に最大HPの1割
		return pUse.GetParam( eCharaParam.HP ) * 10 / 100;
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    if( !hit_flag )
	    {
	        yield break;
	    }

	    //1マス後ろに押し出す
	    int move_num = 1;
		yield return _Knockback_Template( pUse, pTarget, m_ParamB, move_num );
	}
}
