/// <summary>
/// On a hit, knocks the target back, passing m_ParamB and mode 3.
/// </summary>
public class SkillFunc_517 : SkillFuncBase
{
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (hit_flag)
		{
			int pMode = 3;
			yield return _Knockback_Template(pUse, pTarget, m_ParamB, pMode);
		}
	}
}
