/*
 * Buffs the caster, not the target, with BUF_SPD_P_UP of m_ParamB. The AI likewise checks the
 * caster's state, not the target's.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_486 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pUse.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.FUNC, 1);
		yield break;
	}
	//敵AIで自分がこの行動をとるか判定
	//false:このスキルを使わない
	//true:使う。上記「攻撃/補助/回復」と効果がなくなったらAIのレベルにより次の行動を人数、職業、EXスキル毎にチェック。
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if(!pUse.IsState(StateLabel.BUF_SPD_P_UP))	return true;
		return false;
	}
}
