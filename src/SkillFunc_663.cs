using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_663 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int Rate;
		
		// 麻痺発動無効化
		Rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, Rate);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Reset first so that the MISS check reflects only this call's outcome.
		pTarget.SkillViewFlag = false;

		int Rate;
		
		// 麻痺付与判定
		Rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_PARALYZE);
		// Uses the same m_ParamA rate that AddDamageTest shows in the preview.
		if ( StateCheck(pTarget, StateLabel.BAD_PARALYZE, Rate) )
		{
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2);	// 麻痺付与
			yield return WaitTime(0.4f);
		}

		if (pTarget.SkillViewFlag == false)
		{
			// MISSを出す
			pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
		}
	}

	// AI作成時の行動確認
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 麻痺状態じゃない場合はOK
		if (!pTarget.IsState(StateLabel.BAD_PARALYZE))
		{
			return true;
		}

		return false;
	}
}
