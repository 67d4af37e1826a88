/*
 * After a hit, drains HP and MP for the user from the first damage entry. HP is damage times
 * m_ParamB over 100 and MP is damage times m_ParamC over 100. Each rises to 1 when damage was
 * dealt but its share rounds to zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 596
/// 体攻吸収
/// </summary>
public class SkillFunc_596 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		//吸収量1
		int heal_damage_hp = damage_info[0].damage * m_ParamB / 100;
		// For example, 250 damage with 10 and 4 gives 25 HP and 10 MP, and 5 damage at 4 gives 0,
		// raised to 1.
		if( damage_info[0].damage >= 1 && heal_damage_hp == 0 )
		{
			heal_damage_hp = 1;
		}

		//吸収量2
		int heal_damage_mp = damage_info[0].damage * m_ParamC / 100;
		if( damage_info[0].damage >= 1 && heal_damage_mp == 0 )
		{
			heal_damage_mp = 1;
		}

		//回復量がある
		if( heal_damage_hp > 0 || heal_damage_mp > 0 )
		{
			//エフェクト
			float waitTime = 3.0f;
			// One effect is awaited for both gains. Both views and additions then run even if one
			// amount is zero.
			yield return _IEffectPlay_Template( EffectLabel.BTL_173_DRAIN_ALL_FLY, pTarget.FindPosition( eEffecPos.BASE ), pUse.FindPosition( eEffecPos.BASE ), waitTime );

			//回復
			pUse.SetDamageView( StateLabel.VIEW_HP_DAMAGE, -heal_damage_hp );
			pUse.AddHP( heal_damage_hp );
			pUse.SetDamageView( StateLabel.VIEW_MP_DAMAGE, -heal_damage_mp );
			pUse.AddMP( heal_damage_mp );
			pUse.EffectPlay( EffectLabel.BTL_046_HEAL_S, eEffecPos.BASE );
		}
	}
}
