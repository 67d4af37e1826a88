/// <summary>
/// Applies silence. AddDamageTest previews BAD_SILENCE using DF.GetBadStateRegist with m_ParamB.
/// SetSkillParam, on a hit only, rolls the same value through StateCheck and, on success, sets
/// BAD_SILENCE for 4 turns and then waits 0.4 seconds.
/// </summary>
public class SkillFunc_611 : SkillFuncBase
{ 
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int regist = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
		pDamageText.SetAddParam(StateLabel.BAD_SILENCE, regist);
	}

	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		// ステート付与
		int regist = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
		if (StateCheck(pTarget, StateLabel.BAD_SILENCE, regist))
		{
			pTarget.SetStateParam(StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4);
	
			yield return WaitTime(0.4f);
		}
		yield break;
	}

}
