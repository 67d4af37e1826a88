/*
 * After a hit, restores the user's MP by m_ParamB percent of the first damage entry. The coroutine
 * waits for a drain effect to fly from the target to the user before showing and adding the
 * amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//与えたダメージの（％）MPを回復させる　失敗しやすい
public class SkillFunc_053 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		//攻撃外れたら
		if( hit_flag == false )
		{
			yield break;
		}
       
		// Integer division rounds down, so 250 damage at 3 percent gives 7. Any positive damage
		// that rounds to 0 becomes 1.
		int heal_damage = damage_info[ 0 ].damage * m_ParamB / 100;
		if( damage_info[ 0 ].damage >= 1 && heal_damage == 0 )
		{
			heal_damage = 1;
		}
		if( heal_damage > 0 )
		{    
			float flyTime = 6f;
			yield return _IEffectPlay_Template( EffectLabel.BTL_172_DRAIN_BLUE_FLY , pTarget.FindPosition( eEffecPos.BASE ) , pUse.FindPosition( eEffecPos.BASE ) , flyTime );

			pUse.SetDamageView( StateLabel.VIEW_MP_DAMAGE , - heal_damage , false , SystemTextLabel.NONE );
			pUse.AddMP( heal_damage );
			pUse.EffectPlay( EffectLabel.BTL_052_HEAL_MP , eEffecPos.BASE );
		}
	}
}
