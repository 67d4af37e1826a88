/*
 * Tries to lower the target's DEF and MDF rates when the skill hits. A spirit resistance of 200 or
 * more shows a resist view and stops both. Otherwise each debuff rolls separately against one
 * resistance-adjusted rate, and the preview shows that rate for both.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_483 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// This is the same GetDeBuffRegist call as the real roll, so the preview matches it.
		int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_DEF_P_DW, par);
        pDamageText.SetAddParam(StateLabel.DEB_MDF_P_DW, par);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//成功判定に失敗してたら何もしない
		if(!hit_flag)	yield break;
		// At 200 or more resistance, nothing is rolled.
		if(pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}

		// One rate serves both rolls, so either, both or neither debuff may land. Each stores
		// m_ParamC for 4 turns.
		int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);	
		//DEF率低下
		if(StateCheck(pTarget, StateLabel.NONE, par))
		{
			pTarget.SetStateParam(StateLabel.DEB_DEF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_DEF);
			yield return WaitTime(0.4f);
		}
		//MDF率低下
		if(StateCheck(pTarget, StateLabel.NONE, par))
		{
			pTarget.SetStateParam(StateLabel.DEB_MDF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_MDF);
		}
	}

}
