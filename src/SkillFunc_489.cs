/*
 * Sets a one-use HIT drop of m_ParamB before the action. On a hit, it rolls poison against a
 * resistance-adjusted rate, and the preview shows that same rate.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_489 : SkillFuncBase
{
	public override void SetOneSkill(CharaInfo pUse)
	{
		//一回だけ効力発動させて
		pUse.SetStateParam(StateLabel.ONE_HIT_P_DW, m_ParamB, eTurnType.ONE, 1);
	}

	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int par = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_POISON);
        pDamageText.SetAddParam(StateLabel.BAD_POISON, par);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//成功判定に失敗してたら何もしない
		if(!hit_flag)	yield break;
		// The rate comes from m_ParamC adjusted by the target's poison resistance.
		int par = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_POISON);
		//状態異常 毒
		if(StateCheck(pTarget, StateLabel.BAD_POISON, par))
		{
			// The poison stores the caster's level and lasts 4 turns.
			pTarget.SetStateParam(StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}
	}

}
