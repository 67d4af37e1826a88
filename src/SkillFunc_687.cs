using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_687 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// 属性防御ダウン
		pDamageText.SetAddParam(StateLabel.DEB_RES_FIRE_DW, 100);
		pDamageText.SetAddParam(StateLabel.DEB_RES_WATER_DW, 100);
		pDamageText.SetAddParam(StateLabel.DEB_RES_WIND_DW, 100);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		// 精神力パラメータが200以上なので処理をキャンセル
		if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}

		// All three flags start true and never change, so the effect plays once and every state
		// below is set.
		bool FireFlag  = true;
		bool WaterFlag = true;
		bool WindFlag  = true;

		if (FireFlag || WaterFlag || WindFlag)
		{
			pTarget.EffectPlay(DF.DEB_EFFECT_REGI, eEffecPos.BASE);
		}

		if (FireFlag)
		{
			// Each state gets its own wait, so the three applications are paced one after another.
			pTarget.SetStateParam(StateLabel.DEB_RES_FIRE_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);		// 属性防御ダウン
			yield return WaitTime(0.4f);
		}
		if (WaterFlag)
		{
			pTarget.SetStateParam(StateLabel.DEB_RES_WATER_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);	// 属性防御ダウン
			yield return WaitTime(0.4f);
		}
		if (WindFlag)
		{
			pTarget.SetStateParam(StateLabel.DEB_RES_WIND_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);		// 属性防御ダウン
			yield return WaitTime(0.4f);
		}
	}
}
