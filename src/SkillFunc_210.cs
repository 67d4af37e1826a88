/// <summary>
/// Paralyze add-on using DF.GetBadStateRegist with m_ParamB. The preview shows the same rate. Only
/// on a hit is it rolled by StateCheck, applying BAD_PARALYZE and WaitTime(0.4f) on success.
/// </summary>
public class SkillFunc_210 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int per = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, per);
	}
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}
		int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, rate))
		{
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, pUse);
			yield return WaitTime(0.4f);
		}
		yield break;
	}
}
