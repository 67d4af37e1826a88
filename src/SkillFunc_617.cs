/// <summary>
/// Applies slow. AddDamageTest previews the BAD_SLOW chance from DF.GetBadStateRegist with
/// m_ParamB. SetSkillParam, on a hit only, rolls that value through StateCheck and, if it passes,
/// sets BAD_SLOW for 4 turns and then pauses 0.4 seconds.
/// </summary>
public class SkillFunc_617 : SkillFuncBase
{ 
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int regist = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		pDamageText.SetAddParam(StateLabel.BAD_SLOW, regist);
	}

	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		// ステート付与
		int regist = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		if (StateCheck(pTarget, StateLabel.BAD_SLOW, regist))
		{
			pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);
	
			yield return WaitTime(0.4f);
		}
		yield break;
	}
}
