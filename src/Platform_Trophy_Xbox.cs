/*
 * Xbox trophy handler; the coroutine turns the numeric ID into its decimal text, passes it to a
 * string overload with an empty body, and yields once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------
/// <summary>
/// Xboxのトロフィー機能
/// </summary>
//------------------------------------------------------------------------
public class Platform_Trophy_Xbox : Platform_TrophyBase
{
	//------------------------------------------------------------------------
	// 初期化
	//------------------------------------------------------------------------
	public override void Initialize(PlatformInitializeParam init_param)
	{
	}

	//-------------------------------------------------------------------
	// コールバック
	//-------------------------------------------------------------------
	public override IEnumerator UnlockTrophy(int lockedId, List<int> pList)
	{
		UnlockTrophy(lockedId.ToString()); 
		yield return null;
	}

	/// <summary>
	/// Overloads by parameter type; the int override calls this one, not itself.
	/// </summary>
	private void UnlockTrophy(string achievementID)
	{
	}
}
