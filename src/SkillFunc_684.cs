using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_684 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int Rate;

		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_TURN_HP_GAIN, Rate);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		// バフ解除
		if (pTarget.RemoveBuffStateAll(!(pUse.s.UType == pTarget.s.UType)))
		{
			pTarget.SetDamageView(StateLabel.MES_BUFF_REMOVE, 0);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
			
			yield return WaitTime(0.4f);
		}
		
		// 精神力パラメータが200以上なので処理をキャンセル
		if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}

		int Rate;

		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		if ( StateCheck(pTarget, StateLabel.NONE, Rate) )
		{
			// This SetStateParam call also passes the user's level after m_ParamC, unlike the
			// other state calls in these skills.
			pTarget.SetStateParam(StateLabel.DEB_TURN_HP_GAIN, m_ParamC, pUse.s.Lv, eTurnType.TURN, 4, pUse, true);	// 体力再生ダメージ付与
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
		
			yield return WaitTime(0.4f);
		}
	}
}
