using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_686 : SkillFuncBase
{
	// 被ダメージ画面にスキルに効果がある場合は書き込む
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int Rate;

		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_SKILL_ITEM_NG, Rate);
	}

	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		int Rate;

		// スキル使用不可付与
		Rate = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		// Nothing is shown when the roll fails; only a success plays the effect and waits.
		if ( StateCheck(pTarget, StateLabel.NONE, Rate) )
		{
			pTarget.SetStateParam(StateLabel.DEB_SKILL_ITEM_NG, 0, eTurnType.TURN, 2, pUse, true);	// スキル使用不可付与
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
		
			yield return WaitTime(0.4f);
		}
	}
}
