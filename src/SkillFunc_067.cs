/*
 * On a hit, passes the target to _Knockback_Template with m_ParamB and AddType 2; a miss does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//攻撃を当てた相手は[（ランダム２〜６）]マス前進する
//失敗しにくい、ダメージを与える。
public class SkillFunc_067 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		int AddType = 2;
		yield return _Knockback_Template( pUse , pTarget , m_ParamB , AddType );
	}
}
