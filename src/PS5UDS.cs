/*
 * Receives the UDS, activity and trophy calls that PS5Main forwards; each method here has an empty
 * body.
 */
using System.Collections.Generic;
using UnityEngine;

// PS5 UDS処理
public class PS5UDS
{
	public void StartUDS()
	{
	}

	public void StopUDS()
	{
	}

	public void ActivityStart(string activityId)
	{
	}

	public void ActivityEnd(string activityId)
	{
	}

	public void ActivityTerminate()
	{
	}

	public void UpdateAvailableActivities(List<string> ids)
	{
	}

	public void UnlockTrophy(int trophyId)
	{
	}
}
