/*
 * Keeps one persistent WindowsScript instance that shows the mouse cursor when the mouse moves or
 * a mouse button is held, and hides the cursor when a pad button or any non-mouse key is pressed.
 * Its FullScreenChecker runs in each LateUpdate and, on the frame the game switches into
 * fullscreen, trims the screen size to 16:9, prefers a larger listed 16:9 resolution, and applies
 * it.
 */
using lorriMex;
using System;
using UnityEngine;


public class WindowsScript : MonoBehaviour {
	public static WindowsScript instance;
	FullScreenChecker fullScreenChecker = new FullScreenChecker();
	Vector3 mousePosition_old;
	
	void Awake()
	{
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		fullScreenChecker.OnStart();
		mousePosition_old = Input.mousePosition;
	}


	void Update()
	{
		if (IsInputMouse())
		{
			// 特定のキー入力 を 検出したらマウス表示
			if(!Cursor.visible)
			{
				Cursor.visible = true;
			}
		}
		else if (Cursor.visible)
		{
			// 任意の特定なキーが押されたらマウスを非表示にしたい
			if (IsInputEnyKey())
			{
				Cursor.visible = false;
			}
		}

		// Stored every frame so that mouse movement is measured from one frame to the next.
		mousePosition_old = Input.mousePosition ;
	}

	bool IsInputEnyKey()
	{
		// パッドの任意のボタンが押されているか
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.ANY_KEY))
		{
			return true;
		}
		// キーボードの任意のボタンが押されているか
		var array = Enum.GetValues(typeof(KeyCode));
		// Every KeyCode value is checked each frame while the cursor is visible. Mouse buttons are
		// skipped because they count as mouse input.
		foreach (KeyCode key in array)
		{
			// 除外
			if (KeyCode.Mouse0 <= key && key <= KeyCode.Mouse6)
			{
				continue;
			}

			if (Input.GetKey(key))
			{
				return true;
			}


		}
		return false;
	}
	bool IsInputMouse()
	{
		// マウスカーソルを移動
		if ((Input.mousePosition - mousePosition_old).magnitude >0)
		{
			return true;
		}
		// マウスが押されているか
		if (Input.GetKey(KeyCode.Mouse0)
			|| Input.GetKey(KeyCode.Mouse1)
			|| Input.GetKey(KeyCode.Mouse2)
			|| Input.GetKey(KeyCode.Mouse3)
			|| Input.GetKey(KeyCode.Mouse4)
			|| Input.GetKey(KeyCode.Mouse5)
			|| Input.GetKey(KeyCode.Mouse6))
		{
			return true;
		}
		return false;
	}

	void LateUpdate()
	{
		fullScreenChecker.OnLateUpdate();
	}
}

public class FullScreenChecker
{
	/// <summary>
	/// Fullscreen state from the previous frame, so the resize runs only on the switch into
	/// fullscreen.
	/// </summary>
	bool isFullScreen;

	public void OnStart()
	{
		isFullScreen = Screen.fullScreen;
	}
	public void OnLateUpdate()
	{
		AdjustResolution();
	}


	/// <summary>
	/// フルスクリーン、ウィンドウモード切替後にアスペクト比補正
	/// ウィンドウーモードのサイズ変更後にアスペクト比補正
	/// </summary>
	void AdjustResolution()
	{
		// ウィンドウモードからフルスクリーンモードに変えたとき
		if (Screen.fullScreen && (this.isFullScreen != Screen.fullScreen))
		{
			// フルスクリーンにゲーム画面をリサイズ。
			var resolution = Screen.currentResolution;

			resolution.width = Screen.width;
			resolution.height = Screen.height;

			// Trims the longer side to 16:9. Example: 1920x1200 gives 17280 < 19200, so height
			// becomes 1920*9/16 = 1080.
			if (resolution.width * 9 != resolution.height * 16)
			{
				if (resolution.width * 9 > resolution.height * 16)
				{
					// Example: 2560x1080 gives 23040 > 17280, so width becomes 1080 * 16 / 9 =
					// 1920.
					resolution.width = resolution.height * 16 / 9;
				}
				else
				{
					resolution.height = resolution.width * 9 / 16;
				}
			}

			// フルスクリーンのアスペクト比を継承。
			foreach (var r in Screen.resolutions)
			{
				if (r.width * 9 == r.height * 16)
				{
					// Any listed 16:9 entry that is wider or taller than the current pick replaces
					// it, so the result depends on list order. Example: from 1920x1080, a listed
					// 2560x1440 is taken.
					if (resolution.width < r.width || resolution.height < r.height)
					{
						resolution = r;
					}
				}
			}

			Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
		}
		this.isFullScreen = Screen.fullScreen;
	}
}
