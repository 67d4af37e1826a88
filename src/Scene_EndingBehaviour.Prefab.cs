/*
 * Holds the ending scene's references: canvas, timeline director and asset, both texts, save list,
 * fade animation, and the IsPlaying flag that MAIN waits on.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using TMPro;

public class Scene_Ending_Prefab : lorriMex.ScenePrefab
{
	public	Canvas				uiCanvas;
	public	PlayableDirector	playableDirector;
    public  PlayableAsset       playableAsset;
	
	public	TextMeshProUGUI			messageText;
	public	TextMeshProUGUI			lastText;

	public	UISaveLoad			saveLoad;

	public	UIAnimation			uiAnimation_Fine;

    public  bool                IsPlaying;
}
