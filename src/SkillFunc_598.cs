/*
 * On a hit, hands off to _Knockback_Template with m_ParamB and a fixed distance of 5, and waits
 * for it to finish.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 598
/// ノックバック
/// </summary>
public class SkillFunc_598 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		//	ノックバック
		int distance = 5;
		yield return _Knockback_Template( pUse, pTarget, m_ParamB, distance );
	}
}
