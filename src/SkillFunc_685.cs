using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_685 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int Rate;
		
		// 麻痺発動無効化
		Rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, Rate);

		// 滅殺発動無効化
		Rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamD, eCharaParam.BAD_DEATH);
		pDamageText.SetAddParam(StateLabel.BAD_DEAD_COUNT, Rate);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		// 状態異常無効がある場合は出さない
		if (pTarget.IsInvalidAbnormal())
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL, 0);
			yield break;
		}

		int Rate;
		
		// 麻痺付与判定
		Rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
		if ( StateCheck(pTarget, StateLabel.BAD_PARALYZE, Rate) )
		{
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2);	// 麻痺付与
			yield return WaitTime(0.4f);
		}

		// 滅殺付与判定
		Rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamD, eCharaParam.BAD_DEATH);
		if ( StateCheck(pTarget, StateLabel.BAD_DEAD_COUNT, Rate) )
		{
			// The turn value comes from DF.COUNT_DEATH_TURN1 rather than a literal like the
			// paralysis call's 2.
			pTarget.SetStateParam(StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN1);	// 滅殺付与
			yield return WaitTime(0.4f);
		}
	}
}
