/*
 * On a hit, drains from the first damage entry. HP gained is damage × m_ParamC / 100 and MP gained
 * is damage × m_ParamD / 100. Each is raised to 1 when damage is at least 1 but integer division
 * gives 0. For example, damage 45 with m_ParamC 2 gives 90 / 100 = 0, which is lifted to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.13 ラッシ　ヴァ属性　ドレ何でもドレイン 一割
public class SkillFunc_452 : SkillFuncBase
{
	/// <summary>
	/// スキルダメージ処理
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// ダメージが０未満もしくは巣、回復無効の場合は処理なし
		if( hit_flag == false ) yield break;

		// ドレイン計算
		int heal_damage_hp = damage_info[0].damage * m_ParamC / 100;

		// 回復
		if( damage_info[0].damage >= 1 && heal_damage_hp == 0 ) heal_damage_hp = 1;




		// ドレイン計算
		int heal_damage_mp = damage_info[0].damage * m_ParamD / 100;

		// 回復
		if( damage_info[0].damage >= 1 && heal_damage_mp == 0 ) heal_damage_mp = 1;




		// ドレイン時はダメージ無効を抜け道に、ダメージはいる場合は回復
		if( heal_damage_hp > 0 || heal_damage_mp > 0 )	
		{				
			// エフェクトプレイ
			float wait_time = 6.0f;
			// The drain effect runs from target to user and is yielded before the gains are
			// applied.
			yield return _IEffectPlay_Template( EffectLabel.BTL_173_DRAIN_ALL_FLY, pTarget.FindPosition(), pUse.FindPosition(), wait_time );
			
			
			// ダメージと回復を行う
			pUse.SetDamageView( StateLabel.VIEW_HP_DAMAGE, -heal_damage_hp );
			// If either gain is positive, both are shown and applied, so one of them may be 0.
			pUse.AddHP( heal_damage_hp );

			pUse.SetDamageView( StateLabel.VIEW_MP_DAMAGE, -heal_damage_mp );
			pUse.AddMP( heal_damage_mp );
			
			// 回復時のエフェクト発生
			pUse.EffectPlay( EffectLabel.BTL_053_HEAL_ALL, eEffecPos.BASE );
		}
	}
}
