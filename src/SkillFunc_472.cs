/*
 * Tries to lower the target's HIT and AVD rates when the skill hits. Targets with spirit
 * resistance of 200 or more are shown as resisting instead. Otherwise each debuff rolls on its own
 * against the same resistance-adjusted rate. The damage preview shows that rate for both.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_472 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The preview uses the same GetDeBuffRegist call as the real roll, so the shown rate
		// matches.
		int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_HIT_P_DW, par);
        pDamageText.SetAddParam(StateLabel.DEB_AVD_P_DW, par);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//成功判定に失敗してたら何もしない
		if(!hit_flag)	yield break;
		// At 200 or more the target is excluded before any roll, and the resist view is shown.
		if(pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}

		// Both rolls reuse this rate, so either, both or neither debuff may land. Each stores
		// m_ParamC for 4 turns.
		int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		//HIT率低下
		if(StateCheck(pTarget, StateLabel.NONE, par))
		{
			pTarget.SetStateParam(StateLabel.DEB_HIT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_HIT);
			yield return WaitTime(0.4f);
		}
		//AVD率低下
		if(StateCheck(pTarget, StateLabel.NONE, par))
		{
			pTarget.SetStateParam(StateLabel.DEB_AVD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);	
			pTarget.EffectPlay(DF.DEB_EFFECT_AVD);
			yield return WaitTime(0.4f);
		}
	}

}
