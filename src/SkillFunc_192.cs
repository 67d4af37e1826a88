/// <summary>
/// Revives a dead ally. TargetCheck accepts only a dead character with the user's UType.
/// SetSkillParam rolls m_ParamA percent, and on success brings the target back with HP taken from
/// damage_info[0]; on failure it shows VIEW_MISS.
/// </summary>
public class SkillFunc_192 : SkillFuncBase
{
	public override bool GetType_DamageFuncSkip()
	{
		return true;
	}
	
	public override int GetResurrectionPer(CharaInfo pTarget)
	{
		return m_ParamA;
	}
	
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		pDamageText.SetAddParam(StateLabel.OTH_REVIVE, GetResurrectionPer(pTarget));
	}
	
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		// 自分の仲間の死体だけに掛けられる
		CharaInfo pTarget = pTargetMap.GetCharaInfo(true);
		if (pTarget == null)
		{
			return false;
		}
		if (pUse.s.UType != pTarget.s.UType)
		{
			return false;
		}
		return pTarget.s.BattleFlag == eBattleChara.DEAD;
	}

	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// AddDamageTest shows the same percent in the preview.
		if (lorriMex.SingletonMonoBehaviour<lorriMex.RandomTableManager>.I.CheckRandomPercent(GetResurrectionPer(pTarget), false, null))
		{
			pTarget.ResetStatus(false);
			pTarget.s.BattleFlag = eBattleChara.MAP;
			pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, damage_info[0].damage, false, SystemTextLabel.NONE);
			// HpNow is zeroed so that the AddHP call starts from nothing; damage -120 passes 120.
			pTarget.s.HpNow = 0;
			pTarget.AddHP(-damage_info[0].damage);
			// The user's TmpHateAdd grows by the absolute amount, which is 120 in that case.
			pUse.TmpHateAdd += UnityEngine.Mathf.Abs(damage_info[0].damage);
			pTarget.SetStatusIcon();
		}
		else
		{
			pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
		}
		yield break;
	}
}
