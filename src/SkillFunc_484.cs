/*
 * Gives the target BUF_HIT_P_UP of m_ParamA for 4 turns. The AI picks it only when the target
 * doesn't already have that buff.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_484 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_HIT_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
		yield break;
	}
	// 敵AIで自分がこの行動をとるか判定
	// false:このスキルを使わない
	// true:使う。上記「攻撃/補助/回復」と効果がなくなったらAIのレベルにより次の行動を人数、職業、EXスキル毎にチェック。
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if(!pTarget.IsState(StateLabel.BUF_HIT_P_UP))	return true;
		return false;
	}
}
