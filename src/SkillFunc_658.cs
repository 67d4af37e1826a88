using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_658 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int Rate;

		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_SKILL_ITEM_NG, Rate);
	}

	// 被ダメージの予定が立つ時に相手に対するパラメータセット
	public override void SetOneSkill_Target(CharaInfo pTarget)
	{
		pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamC, eTurnType.ONE, 1);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		int Rate;

		// バフ解除
		if (pTarget.RemoveBuffStateAll(!(pUse.s.UType == pTarget.s.UType)))
		{
			pTarget.SetDamageView(StateLabel.MES_BUFF_REMOVE, 0);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
		
			yield return WaitTime(0.4f);
		}

		// バフ発動無効化
		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		// Decided apart from the buff removal above, so it can succeed even when nothing was
		// stripped.
		if ( StateCheck(pTarget, StateLabel.NONE, Rate) )
		{
			pTarget.SetStateParam(StateLabel.DEB_SKILL_ITEM_NG, 0, eTurnType.TURN, 2, pUse, true);	// バフ発動無効化
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
		
			yield return WaitTime(0.4f);
		}
	}
}
