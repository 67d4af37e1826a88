/*
 * Targets traps and turns trap visibility on. Map objects are refreshed only when it was off, so
 * repeat uses change nothing.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_474 : SkillFuncBase
{
	public override bool GetType_TargetToTrap()
	{
		return true;
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
	{
		if(!GlobalParam.I.s.TrapView)
		{
			GlobalParam.I.s.TrapView = true;
			//カメラが映しているマップオブジェクトを更新
			GlobalParam.I.SetMapObjectTrapView(GlobalParam.I.s.TrapView);
		}
		yield break;
	}
}
