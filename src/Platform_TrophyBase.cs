/*
 * Base for trophy handling; both IEnumerator methods end with yield break, so a caller running
 * them as coroutines finishes on the first step.
 */
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------
/// <summary>
/// トロフィー機能の基底
/// </summary>
//------------------------------------------------------------------------
public class Platform_TrophyBase
{
	public virtual void Initialize(PlatformInitializeParam init_param)
	{
	}

	public virtual IEnumerator RegisterTrophyPack()
	{
		yield break;
	}

	public virtual IEnumerator UnlockTrophy(int lockedId, List<int> pList)
	{
		yield break;
	}
}
