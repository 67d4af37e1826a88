/*
 * After a hit, turns a share of the first damage entry into MP for the user. The share is damage
 * times m_ParamB over 100.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 581
/// 物理吸収
/// </summary>
public class SkillFunc_581 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( hit_flag == false )
		{
			yield break;
		}

		//吸収量
		int heal_damage = damage_info[0].damage * m_ParamB / 100;
		// Integer division can round a small drain to zero. For example, 30 damage at 3 gives
		// 90/100 = 0, which is raised here to 1.
		if( damage_info[0].damage >= 1 && heal_damage == 0 )
		{
			heal_damage = 1;
		}

		//回復量がある
		if( heal_damage > 0 )
		{
			//エフェクト
			float waitTime = 3.0f;
			// The drain effect from target to user is awaited before the MP is added.
			yield return _IEffectPlay_Template( EffectLabel.BTL_172_DRAIN_BLUE_FLY, pTarget.FindPosition( eEffecPos.BASE ), pUse.FindPosition( eEffecPos.BASE ), waitTime );

			//回復
			pUse.SetDamageView( StateLabel.VIEW_MP_DAMAGE, -heal_damage );
			pUse.AddMP( heal_damage );
			pUse.EffectPlay( EffectLabel.BTL_052_HEAL_MP, eEffecPos.BASE );
		}
	}
}
