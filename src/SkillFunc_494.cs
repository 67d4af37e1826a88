/*
 * Tries to put the target into near-death, with the same resistance-adjusted BAD_DEATH chance in
 * the preview and in the roll.
 */
using lorriMex;
using UnityEngine;

public class SkillFunc_494 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int badStateRegist = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
		pDamageText.SetAddParam(StateLabel.MES_NEAR_DEAD, badStateRegist);
	}

	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		pTarget.SkillViewFlag = false;
		int badStateRegist = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
		// Targets already dying are skipped; otherwise HP becomes DYING_PAR percent of HP, e.g.
		// 800 with DYING_PAR 25 gives 200. SkillViewFlag stays false on failure, so a miss is
		// shown.
		if (StateCheck(pTarget, StateLabel.MES_NEAR_DEAD, badStateRegist) && !pTarget.isDying())
		{
			pTarget.SkillViewFlag = true;
			pTarget.s.HpNow = pTarget.GetParam(eCharaParam.HP) * DF.DYING_PAR / 100;
			pTarget.EffectPlay(EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE);
		}
		if (!pTarget.SkillViewFlag)
		{
			pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
		}
		yield break;
	}

	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (!pTarget.isDying())
		{
			return true;
		}
		return false;
	}
}
