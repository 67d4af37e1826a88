/*
 * The constructor and both launch-activity methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.Events;

// PS5 ゲームインテント処理
public class PS5GameIntent
{
	public PS5GameIntent()
	{
	}

	public void SetOnLaunchActivity(UnityAction<string> action)
	{
	}

	public void ResetOnLaunchActivity()
	{
	}
}
