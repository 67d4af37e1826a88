/// <summary>
/// On a hit, knocks the target back through _Knockback_Template with m_ParamB and a max distance of
/// 5.
/// </summary>
public class SkillFunc_622 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}
		
		//最大距離
		int max_distance = 5;
		yield return _Knockback_Template(pUse, pTarget, m_ParamB, max_distance);
	}
}
