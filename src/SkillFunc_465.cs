/*
 * On a hit only, knocks the target back with power 3, using m_ParamB.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_465 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if(!hit_flag)	yield break;
		const int power = 3;
		yield return _Knockback_Template(pUse, pTarget, m_ParamB, power);
	}
}
