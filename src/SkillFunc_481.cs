/*
 * Gives the target BUF_AVD_P_UP_N of m_ParamA, timed as FUNC with count 1. The AI uses it only on
 * a target lacking that state.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_481 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP_N, m_ParamA, eTurnType.FUNC, 1);
		yield break;
	}
	// 敵AIで自分がこの行動をとるか判定
	// false:このスキルを使わない
	// true:使う。上記「攻撃/補助/回復」と効果がなくなったらAIのレベルにより次の行動を人数、職業、EXスキル毎にチェック。
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if(!pTarget.IsState(StateLabel.BUF_AVD_P_UP_N))	return true;
		return false;
	}
}
