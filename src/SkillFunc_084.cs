/*
 * On a hit, rolls slow from the slow bad-state resistance with m_ParamB, then a speed-down debuff
 * from spirit resistance with m_ParamC. The two rolls are independent.
 */
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 速鈍足、速度ダウン
/// </summary>
public class SkillFunc_084 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		pDamageText.SetAddParam(StateLabel.BAD_SLOW, badP);
		// デバフ入りにくさ
		badP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
		// badP now holds the debuff chance, which uses the spirit-resistance debuff roll rather
		// than a bad-state roll.
		pDamageText.SetAddParam(StateLabel.DEB_SPD_P_DW, badP);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag == false) yield break;
		int badP = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		if (StateCheck(pTarget, StateLabel.BAD_SLOW, badP))
		{
			// Slow carries value 0 for 4 turns.
			pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);
			yield return WaitTime(0.4f);
		}

		int deebuffP = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
		if (StateCheck(pTarget, StateLabel.NONE, deebuffP))
		{
			// Debuff strength is m_ParamD, kept apart from the chance parameter m_ParamC.
			pTarget.SetStateParam(StateLabel.DEB_SPD_P_DW, m_ParamD, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_SPD, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
