using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_668 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int Rate;

		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_ALL_P_DW, Rate);
		pDamageText.SetAddParam(StateLabel.DEB_RES_SPIRIT_DW, Rate);
		pDamageText.SetAddParam(StateLabel.DEB_MPR0, Rate);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// 精神力パラメータが200以上なので処理をキャンセル
		if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}

		int Rate;

		// Cleared here and set by any success, so MISS appears only when none of the three debuffs
		// was applied.
		pTarget.SkillViewFlag = false;

		// 能力低下
		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
		if ( StateCheck(pTarget, StateLabel.NONE, Rate) )
		{
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam(StateLabel.DEB_ALL_P_DW, m_ParamB, eTurnType.TURN, 4, pUse, true);	// 能力低下
			pTarget.EffectPlay(DF.DEB_EFFECT_ALL, eEffecPos.BASE);

			yield return WaitTime(0.4f);
		}

		// 精神抵抗ダウン
		if ( StateCheck(pTarget, StateLabel.NONE, Rate) )
		{
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam(StateLabel.DEB_RES_SPIRIT_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);	// 精神抵抗ダウン
			pTarget.EffectPlay(DF.DEB_EFFECT_REGI, eEffecPos.BASE);

			yield return WaitTime(0.4f);
		}

		// MPR0付与
		if ( StateCheck(pTarget, StateLabel.NONE, Rate) )
		{
			pTarget.SkillViewFlag = true;

			// Amount 0, unlike the two debuffs above, which take m_ParamB and m_ParamC.
			pTarget.SetStateParam(StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4, pUse, true);		// MPR0付与
			pTarget.EffectPlay(DF.DEB_EFFECT_MPR, eEffecPos.BASE);
		
			yield return WaitTime(0.4f);
		}

		if (pTarget.SkillViewFlag == false)
		{
			// MISSを出す
			pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
		}
	}
}
