/*
 * On a hit, lowers the target's MAT by m_ParamC when a roll succeeds at the spirit-resisted chance
 * from m_ParamB, the same chance the preview shows.
 */
using UnityEngine;

public class SkillFunc_521 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int deBuffRegist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_MAT_P_DW, deBuffRegist);
	}

	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag)
		{
			int deBuffRegist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
			if (StateCheck(pTarget, StateLabel.NONE, deBuffRegist))
			{
				pTarget.SetStateParam(StateLabel.DEB_MAT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
				pTarget.EffectPlay(DF.DEB_EFFECT_MAT, eEffecPos.BASE);
				// The wait happens only when the debuff lands.
				yield return WaitTime(0.4f);
			}
		}
	}
}
