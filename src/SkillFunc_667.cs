using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_667 : SkillFuncBase
{
	// スキルの効果をセットする
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (pUse.s.UType == pTarget.s.UType)
		{
			// 能力連動アップ
			pTarget.EffectPlay(EffectLabel.BTL_031_BUFF_ALL, eEffecPos.BASE);

			pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse, true);	// 能力連動アップ
			pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamB, eTurnType.TURN, 4, pUse, true);	// 体力再生

			// 属性防御アップ
			pTarget.SetStateParam(StateLabel.BUF_RES_SPIRIT_UP, m_ParamC, eTurnType.TURN, 4, pUse, true);	// 精神防御アップ

			yield return WaitTime(0.4f);
		}

		// This is the complement of the check above, so exactly one branch runs per call.
		if (pUse.s.UType != pTarget.s.UType)
		{
			// 敵の場合
			if (pTarget.s.Hate > 0)
			{
				// ヘイトを外す
				pTarget.EffectPlay(DF.DEB_EFFECT_HATE, eEffecPos.BASE);

				// Only a positive Hate triggers the effect, the reset and the wait.
				pTarget.s.Hate = 0;

				yield return WaitTime(0.4f);
			}
		}
	}

	// AI作成時の行動確認
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// 対象が自分側なら重複チェックを行う
		if (pUse.s.UType == pTarget.s.UType)
		{
			// Returns true if any one of the three buffs is missing, and false only when all three
			// are present.
			if (!pTarget.IsState(StateLabel.BUF_ALL_P_UP))
			{
				return true;
			}

			if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL))
			{
				return true;
			}

			if (!pTarget.IsState(StateLabel.BUF_RES_SPIRIT_UP))
			{
				return true;
			}
		}

		if (pUse.s.UType != pTarget.s.UType)
		{
			// 敵の場合

			// ヘイト状態なら意味があるのでヘイト状態解除を行う
			if (pTarget.s.Hate > 0)
			{
				return true;
			}
		}

		return false;
	}
}
