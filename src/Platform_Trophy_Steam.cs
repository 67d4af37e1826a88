/*
 * Unlocks Steam achievements through GalaxyManager. The coroutine turns the numeric ID into the
 * achievement key as its decimal text, so 12 becomes "12", calls the private overload in the same
 * step, then yields once.
 */
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------
/// <summary>
/// Steamのトロフィー機能
/// </summary>
//------------------------------------------------------------------------
public class Platform_Trophy_Steam : Platform_TrophyBase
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

	// 実績を達成する
	private void UnlockTrophy(string apiKey)
	{
		// Does nothing when Galaxy is not fully initialized or has no stats object, and reports no
		// failure to the caller.
		if (GalaxyManager.Instance.GalaxyFullyInitialized &&
			GalaxyManager.Instance.StatsAndAchievements != null )
		{
			// 実績はGalaxy経由で開放する
			GalaxyManager.Instance.StatsAndAchievements.RequestUserStatsAndAchievements();

			// Steamの開放処理を発火する
			// ・達成済みを設定した時は、何もしない
			if ( GalaxyManager.Instance.StatsAndAchievements.GetAchievement( apiKey ) == false )
			{
				// Set only when GetAchievement reports it unset, so repeat unlocks of the same key
				// are skipped.
				GalaxyManager.Instance.StatsAndAchievements.SetAchievement( apiKey );
			}
		}
	}
}
