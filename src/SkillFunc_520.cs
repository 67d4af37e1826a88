/*
 * On a hit, tries to lower the target's SPD and HP by m_ParamC and m_ParamD, rolling each one
 * separately at the same spirit-resisted chance.
 */
using UnityEngine;

public class SkillFunc_520 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int deBuffRegist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_SPD_P_DW, deBuffRegist);
		pDamageText.SetAddParam(StateLabel.DEB_HP_P_DW, deBuffRegist);
	}

	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag)
		{
			// REGI_SPIRIT of 200 or more blocks both debuffs outright, skipping the rolls and
			// showing the back-debuff message.
			if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
			{
				pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0, false, SystemTextLabel.NONE);
			}
			else
			{
				int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
				if (StateCheck(pTarget, StateLabel.NONE, par))
				{
					pTarget.SetStateParam(StateLabel.DEB_SPD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
					pTarget.EffectPlay(DF.DEB_EFFECT_SPD, eEffecPos.BASE);
					yield return WaitTime(0.4f);
				}
				// A second, independent roll, so one debuff can land without the other.
				if (StateCheck(pTarget, StateLabel.NONE, par))
				{
					pTarget.SetStateParam(StateLabel.DEB_HP_P_DW, m_ParamD, eTurnType.TURN, 4, pUse);
					pTarget.EffectPlay(DF.DEB_EFFECT_HP, eEffecPos.BASE);
					yield return WaitTime(0.4f);
				}
			}
		}
	}
}
