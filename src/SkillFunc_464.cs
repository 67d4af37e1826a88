/*
 * Gives the caster an MP-related buff (BUF_MPR_UP) worth m_ParamB for 4 turns. The AI check works
 * from the target's MP instead. It first estimates this skill's heal amount on the target. It then
 * decides by how low the target's MP is and by how much MP the target is missing.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_464 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pUse.SetStateParam(StateLabel.BUF_MPR_UP, m_ParamB, eTurnType.TURN, 4, pUse);

		yield break;
	}
	//敵AIで自分がこの行動をとるか判定
	//false:このスキルを使わない
	//true:使う。上記「攻撃/補助/回復」と効果がなくなったらAIのレベルにより次の行動を人数、職業、EXスキル毎にチェック。
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// The game mode record is looked up at the current GameMode value plus one, and its HealNG
		// flag goes into the heal estimate.
		GameMode work_gameMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));
		DamageInfo[] work_damageInfo = GetHealSkillDamage(pUse, pTarget, m_SkillDB, work_gameMode.HealNG);
		// A zero estimate means the skill would do nothing here, so the AI never picks it.
		if(work_damageInfo[0].IsDamageZero())	return false;
		// A target at half MP or more is skipped, e.g. max 100 with 50 left returns false.
		if(pTarget.s.MpNow >= pTarget.GetParam(eCharaParam.MP) / 2)	return false;
		AIType work_aiType = ExcelDBController.GetData((AITypeLabel)pUse.s.aiType);
		// HealBonus is indexed 1 while the user is dying and 0 otherwise. Which flag is set picks
		// the AI_HEAL_PAR2 or the AI_HEAL_PAR1 threshold.
		if(!work_aiType.HealBonus[pUse.isDying(false) ? 1 : 0] && pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100)	return true;
		if(work_aiType.HealBonus[pUse.isDying(false) ? 1 : 0] && pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100)	return true;
		// Heal damage is negative, so this compares missing MP with the heal size. For example,
		// max 100, current 40 and damage -30 give 60 > 30, which returns true.
		if(pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow > -work_damageInfo[0].damage)	return true;
		return false;
	}

}
