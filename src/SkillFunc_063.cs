/*
 * Flags the skill as a shield skill. On a hit only, it passes the target to _Knockback_Template
 * with m_ParamB and AddType 1, where SkillFunc_067 passes 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//攻撃を当てた相手は[（ランダム２〜６）]マス後退する
//失敗しにくい、ダメージを与える。　盾装備で発動する。
public class SkillFunc_063 : SkillFuncBase
{
	//盾スキル（絶 防御）
	public override bool	GetType_EquipSield()
	{
		return true;
	}

	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		int AddType = 1;
		yield return _Knockback_Template( pUse , pTarget , m_ParamB , AddType );
	}
}
