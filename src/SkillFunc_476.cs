/*
 * Cures the target's bad states selected by m_ParamA and removes all its debuffs. A message shows
 * only when debuffs were removed. The AI uses it when either count is above zero.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_476 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		BadStateHeal(m_ParamA, pTarget);
		if(pTarget.RemoveDebuffStateAll())
		{
			pTarget.SetDamageView(StateLabel.MES_DEBUFF_REMOVE, 0);
		}
		yield break;
	}
	//敵AIで自分がこの行動をとるか判定
	//false:このスキルを使わない
	//true:使う。上記「攻撃/補助/回復」と効果がなくなったらAIのレベルにより次の行動を人数、職業、EXスキル毎にチェック。
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if(GetBadStateNum(m_ParamA, pTarget) > 0)	return true;
		if(GetDeleateDebuffNum(pTarget) > 0)	return true;
		return false;
	}
	
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// Each curable state is worth 10 points, e.g. 2 bad states plus 1 debuff scores 30.
		return (GetBadStateNum(m_ParamA, pTarget) + GetDeleateDebuffNum(pTarget)) * 10;
	}
}
