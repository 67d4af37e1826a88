/*
 * AI use check and result view for a single-target heal. GetAIUseCheck reads HealNG from the
 * game-mode entry and gets two heal results from GetHealSkillDamage. It allows use when a non-zero
 * HP or MP result meets a low-stat threshold or fits within the missing amount. SetSkillParam only
 * shows the back-heal view when the first damage result is marked heal_ng. It applies nothing
 * else.
 */
using UnityEngine;
using System.Collections;
using lorriMex;

//単体ヒールスキルAI回復禁止時使用不能追加
//防御無視追加
//HP・MP自動回復ダメージ：4ターン
public class SkillFunc_691 : SkillFuncBase
{
	//****************************************************
	// 
	// ターゲット指定後のスキルを使用するか なるべく軽い処理でチェック(範囲化が行われた後は火を吹いても使用する)
	// 
	// 引数：pUse     使用者のキャラクター情報クラス
	// 引数：pTarget  使用対象のキャラクター情報クラス
	//
	//****************************************************
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The game-mode label is looked up at GameMode plus one.
		var info = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));
		var damage_list = GetHealSkillDamage(pUse, pTarget, m_SkillDB, info.HealNG);

		//数値が足りないなら
		if(damage_list[0].IsDamageZero() && damage_list[1].IsDamageZero()) return(false);

		var ai = ExcelDBController.GetData(pUse.s.aiType);
		for(var i = 0; i < 2; i++)
		{
			if(damage_list[i].IsDamageZero() == false)
			{
				if(damage_list[i].targetType == eDamageTarget.HP)
				{
					// HealBonus is indexed 1 when the user is dying, else 0. false uses the
					// AI_HEAL_PAR2 threshold and true uses AI_HEAL_PAR1. E.g. max HP 200 with a
					// threshold of 50 means HpNow must be below 100.
					if(ai.HealBonus[(pUse.isDying(false))?(1):(0)] == false &&
						pTarget.s.HpNow			< pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2 / 100) return(true);	//HP回復
					if(ai.HealBonus[(pUse.isDying(false))?(1):(0)] == true &&
						pTarget.s.HpNow			< pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1 / 100) return(true);	//HP回復
					// Heal amounts are negative damage. E.g. max 200, now 120, damage -50: 80
					// missing is more than 50, so the heal fits with no waste and is used.
					if(pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -damage_list[i].damage) return(true);			//ダメージ
				}
				else
				if(damage_list[i].targetType == eDamageTarget.MP)
				{
					if(ai.HealBonus[(pUse.isDying(false))?(1):(0)] == false &&
						pTarget.s.MpNow			< pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100) return(true);	//MP回復
					if(ai.HealBonus[(pUse.isDying(false))?(1):(0)] == true &&
						pTarget.s.MpNow			< pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100) return(true);	//MP回復
					if(pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow > -damage_list[i].damage) return(true);			//ダメージ
				}
			}
		}
		// No non-zero result met any threshold or fit within the missing amount.
		return(false);
	}

	//****************************************************
	// 
	// スキル効果情報の設定
	// 
	// 引数：pUse     使用者のキャラクター情報クラス
	// 引数：pTarget  使用対象のキャラクター情報クラス
	// 引数：hit_flag     命中判定の結果
	// 引数：damage_info  ダメージ処理の結果(変更しないこと)
	//
	//****************************************************
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//回復禁止
		if(damage_info[0].heal_ng == true)
		{
			// Only damage_info[0] is read, and only the view is set here.
			pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL);
		}
		yield break;
	}
}
