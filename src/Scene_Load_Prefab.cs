/*
 * Wraps the loading canvas and its main UI. Call Initialize once on creation, StartPrefab to
 * attach the camera and show and start the UI, and EndPrefab to stop and hide it.
 */
using UnityEngine;

public class Scene_Load_Prefab : lorriMex.ScenePrefab
{
	public	Canvas	uiCanvas;
	[Header("▼ 参照")]
	public	Load_UIMain	uiMain;

	public void Initialize()
	{
		uiMain.Initialize();
	}

	public void StartPrefab()
	{
		uiCanvas.worldCamera	= Scene_System_Behaviour.R.GetBaseCamera();
		uiCanvas.enabled		= true;
		uiMain.StartFunc();
	}

	public void EndPrefab()
	{
		uiMain.EndFunc();
		uiCanvas.enabled		= false;
	}
}
