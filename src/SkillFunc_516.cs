/*
 * On a hit, lowers the target's DEF by m_ParamC if a roll succeeds at the spirit-resisted chance
 * built from m_ParamB; the preview shows that same chance.
 */
using UnityEngine;

public class SkillFunc_516 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int deBuffRegist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_DEF_P_DW, deBuffRegist);
	}

	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag)
		{
			int deBuffRegist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
			if (StateCheck(pTarget, StateLabel.NONE, deBuffRegist))
			{
				pTarget.SetStateParam(StateLabel.DEB_DEF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
				pTarget.EffectPlay(DF.DEB_EFFECT_DEF, eEffecPos.BASE);
				// Waits only when the debuff lands, leaving time for the effect.
				yield return WaitTime(0.4f);
			}
		}
	}
}
