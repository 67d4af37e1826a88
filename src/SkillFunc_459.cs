/*
 * On a hit, runs the shared knockback routine with m_ParamB and a knock_back value of 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 前方１マスにキャラならノック　無根性
public class SkillFunc_459 : SkillFuncBase
{

	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A missed attack causes no knockback.
		if( hit_flag == false ) yield break;

		int knock_back = 1;
		yield return _Knockback_Template( pUse, pTarget, m_ParamB, knock_back );
	}
}
