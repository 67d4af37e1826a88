/*
 * SetSkillParam only shows a back-heal message when the first damage entry has heal_ng set. The AI
 * computes the heal with GetHealSkillDamage, using the HealNG setting of the game mode looked up
 * at GameMode+1, and refuses when that heal is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// ヒール不可状態異常の治療 ヒール解除
public class SkillFunc_463 : SkillFuncBase
{

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		GameMode pGameMode = ExcelDBController.GetData( (GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode+1) );
		DamageInfo[] damage_info = GetHealSkillDamage( pUse, pTarget, m_SkillDB, pGameMode.HealNG );
		if( damage_info[0].IsDamageZero() == true ) return false;


		// 攻撃中の使用のみピンチになったら使用する
		AIType pAI = ExcelDBController.GetData( pUse.s.aiType );
		// HealBonus is indexed at 1 when the user is dying and 0 otherwise. A false flag uses
		// DF.AI_HEAL_PAR2 and a true flag uses DF.AI_HEAL_PAR1, each as a percent of max HP.
		if( pAI.HealBonus[pUse.isDying()?1:0] == false				// 攻撃モードは、該当フラグがないと使用しない
		&&	pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR2/100
		) return true;

		// なおかつ、HPが半分以下の時
		if( pAI.HealBonus[pUse.isDying()?1:0] == true				// 攻撃モードは、該当フラグがあると使用しちゃう
		&&	pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR1/100
		) return true;

		// The damage is negated here. For example, max 100, current 40 and damage -30 give 60 >
		// 30, which returns true.
		if( pTarget.GetParam( eCharaParam.HP ) - pTarget.s.HpNow > -damage_info[0].damage )	// 回復量がキャラの一度に回復されるHPより多い場合
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// スキルダメージ処理
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// HP関係
		if( damage_info[0].heal_ng == true )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_HEAL );
		}

		yield break;
	}
}
