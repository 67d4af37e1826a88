/*
 * After a hit, heals the user by m_ParamB percent of the first damage entry. A drain effect flies
 * from the target to the user over 6 time units before the heal is shown and added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//与えたダメージの（％）HPを回復させる　失敗しやすい
public class SkillFunc_052 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		//攻撃外れたら
		if( hit_flag == false )
		{
			yield break;
		}

		// Integer division rounds down, so 30 damage at 3 percent gives 0, which is then raised to
		// 1. Any positive damage that rounds to 0 is raised to 1 in the same way.
		int heal_damage = damage_info[ 0 ].damage * m_ParamB / 100;
		if( damage_info[ 0 ].damage >= 1 && heal_damage == 0 )
		{
			heal_damage = 1;
		}
		if( heal_damage > 0 )
		{    
			float flyTime = 6f;
			yield return _IEffectPlay_Template( EffectLabel.BTL_171_DRAIN_RED_FLY , pTarget.FindPosition( eEffecPos.BASE ) , pUse.FindPosition( eEffecPos.BASE ) , flyTime );

			pUse.SetDamageView( StateLabel.VIEW_HP_DAMAGE , - heal_damage , false , SystemTextLabel.NONE );
			pUse.AddHP( heal_damage );
			pUse.EffectPlay( EffectLabel.BTL_046_HEAL_S , eEffecPos.BASE );
		}
	}
}
