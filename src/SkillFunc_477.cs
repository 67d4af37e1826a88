/*
 * Gives the target BUF_MAG_AVD for 4 turns. Cast on oneself, it also adds BUF_PERFECT_ATK_AVD. The
 * AI check looks only at MP. It estimates the skill's heal, then uses the skill if target MP is
 * below the AI's threshold or missing MP exceeds that heal.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_477 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_MAG_AVD, 0, eTurnType.TURN, 4, pUse);
		//自分自身にかけた時は完全回避を追加で与える。
		if(pUse == pTarget)	pTarget.SetStateParam(StateLabel.BUF_PERFECT_ATK_AVD, 0, eTurnType.TURN, 4, pUse);
		yield break;
	}
	//敵AIで自分がこの行動をとるか判定
	//false:このスキルを使わない
	//true:使う。上記「攻撃/補助/回復」と効果がなくなったらAIのレベルにより次の行動を人数、職業、EXスキル毎にチェック。
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		GameMode work_gameMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));
		DamageInfo[] work_damageInfo = GetHealSkillDamage(pUse, pTarget, m_SkillDB, work_gameMode.HealNG);
		// A zero heal estimate rules the skill out for the AI.
		if(work_damageInfo[0].IsDamageZero())	return false;
		AIType work_aiType = ExcelDBController.GetData((AITypeLabel)pUse.s.aiType);
		// HealBonus[1] applies while the user is dying and HealBonus[0] otherwise. That flag
		// decides whether AI_HEAL_PAR2 or AI_HEAL_PAR1 is the threshold.
		if(!work_aiType.HealBonus[pUse.isDying(false) ? 1 : 0] && pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100)	return true;
		if(work_aiType.HealBonus[pUse.isDying(false) ? 1 : 0] && pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100)	return true;
		// For example, max MP 80, current 20 and damage -40 give 60 > 40, so the AI uses it.
		if(pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow > -work_damageInfo[0].damage)	return true;
		return false;
	}
}
