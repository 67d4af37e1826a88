/*
 * Puts BUF_MAG_AVD with value 0 on the target for 4 turns. The AI chooses it only for a target
 * that doesn't already have that state.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_475 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SetStateParam(StateLabel.BUF_MAG_AVD, 0, eTurnType.TURN, 4, pUse);
		yield break;
	}
	//敵AIで自分がこの行動をとるか判定
	//false:このスキルを使わない
	//true:使う。上記「攻撃/補助/回復」と効果がなくなったらAIのレベルにより次の行動を人数、職業、EXスキル毎にチェック。
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if(!pTarget.IsState(StateLabel.BUF_MAG_AVD))	return true;
		return false;
	}
}
