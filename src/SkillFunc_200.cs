/// <summary>
/// Paralyze add-on. DF.GetMagicBadStateRegist with m_ParamB gives a rate that the preview shows and
/// that StateCheck rolls on a hit. On success it applies BAD_PARALYZE and waits WaitTime(0.4f); a
/// miss skips the roll.
/// </summary>
public class SkillFunc_200 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, per);
	}
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}
		int rate = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, rate))
		{
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, pUse);
			yield return WaitTime(0.4f);
		}
		yield break;
	}
}
