/*
 * Holds the battle scene's references (canvases, map camera, cursor, chips, controller and UI) and
 * switches them on and off over the scene's life. Initialize starts with the 3D map camera and
 * render image off; StartPrefab routes the 3D camera into the render image, enables the main and
 * front canvases and turns off post-processing on the system base camera; EndPrefab reverses these
 * and releases map models, chips, cursor and battle map. Set3DCameraEnabled fetches the 3D camera
 * lazily and toggles it with the background canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
public class Scene_Battle_Prefab : lorriMex.ScenePrefab
{
	[HideInInspector]
	public AIHeatMapInfo HeatMapInfo = new AIHeatMapInfo();
	[HideInInspector]
	public AIAreaMapInfo AreaMapInfo = new AIAreaMapInfo();
	public Canvas uiBGCanvas;
	public Canvas uiMainCanvas;
	public Canvas uiMenuCanvas;
    public Canvas uiFrontCanvas;

	[Header("▼ 参照")]
	public GameObject mapChara;
	public Battle_MapCamera mapCamera;
	public MapCursorController mapCursor;
	public MapChipController mapChip;
	public Battle_Controller battle;
	public Battle_UIMain uiMain;
	public Battle_UIMenu uiMenu;
	public UIBattleLevelUpEffect lvupEffect;
	public Battle_ArrowLineView arrowLine;
	public RawImage m_RenderImage;
	/// <summary>
	/// Cache cleared in Initialize and EndPrefab so the next use fetches the camera again.
	/// </summary>
	Camera m_Map3DCamera;

	// 初期化処理
	public void Initialize()
    {
		m_Map3DCamera = null;

        uiMain.Initialize();
		uiMenu.Initialize();

		mapCamera.GetMap3DCamera().enabled = false;
		m_RenderImage.enabled = false;
	}
	// 3Dカメラ有効化
	// カメラのEnabled操作、CanvasのEnabled操作
	public void Set3DCameraEnabled( bool camera_flag , bool canvas_flag = true )
	{
		// Fetched on first use; the later null check lets the call still set the canvas if no
		// camera is returned.
		if (m_Map3DCamera == null)
		{
			m_Map3DCamera = mapCamera.GetMap3DCamera();
		}

		uiBGCanvas.enabled  = canvas_flag;

		if (m_Map3DCamera != null)
		{
			m_Map3DCamera.enabled = camera_flag;
		}
	}

	// ドメイン毎の開始処理。
	public void StartPrefab()
	{
		GlobalParam.I.SetRenderTexture(mapCamera.GetMap3DCamera(), m_RenderImage);
		

		StaticParam.SetCameraAntialiasing(mapCamera.GetMap3DCamera());

		mapCamera.GetMap3DCamera().enabled = true;
		m_RenderImage.enabled = true;

        // Without the system scene the front canvas falls back to Camera.main.
        if(Scene_System_Behaviour.R != null)
        {
            uiFrontCanvas.worldCamera = Scene_System_Behaviour.R.GetFrontCamera();
        }
		else
        {
			uiFrontCanvas.worldCamera = Camera.main;
		}

        if (Scene_System_Behaviour.R != null)
        {
            Scene_System_Behaviour.R.GetBaseCamera().GetComponent<UnityEngine.Rendering.Universal.UniversalAdditionalCameraData>().renderPostProcessing = false;
        }

		// uiMain
		uiMain.StartFunc();

		uiMainCanvas.enabled = true;
		uiFrontCanvas.enabled = true;
        uiBGCanvas.enabled  = false;
		uiMenuCanvas.enabled= false;
		// Leaves the background canvas off and, if GetMap3DCamera returns the same camera, undoes
		// the enable made above.
		Set3DCameraEnabled(false, false);
	}

	// ドメイン毎の終了処理。
	public void EndPrefab()
	{
      // Unlike StartPrefab, this needs Scene_System_Behaviour.R set; it restores the
      // post-processing turned off at start.
      Scene_System_Behaviour.R.GetBaseCamera().GetComponent<UnityEngine.Rendering.Universal.UniversalAdditionalCameraData>().renderPostProcessing = true;

        Scene_System_Behaviour.R.SetBlurActive(false);

        // uiMain
        uiMain.EndFunc();
		uiMenu.EndFunc();

		uiBGCanvas  .enabled = false;
		uiMainCanvas.enabled = false;
		uiMenuCanvas.enabled = false;
		uiFrontCanvas.enabled = false;

		Set3DCameraEnabled(false, false);

		mapCamera.GetMap3DCamera().enabled = false;
		m_RenderImage.enabled = false;
		mapCamera.Remove();
		// Map models, chips, cursor and battle map are released after the cameras and canvases are
		// off.
		GlobalParam.I.MapModelDestroy();
		mapChip.Destroy();
		mapCursor.SetDisable();
		battle.MapRelease();

		m_Map3DCamera = null;
	}
}
