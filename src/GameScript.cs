using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

#if INPUT_SYSTEM_EXIST && INPUT_SYSTEM_CONFIGURED
using UnityEngine.InputSystem;
#endif

#if INPUT_SYSTEM_EXIST && INPUT_SYSTEM_CONFIGURED
using UnityEngine.InputSystem.LowLevel;
#endif

public class GameScript : MonoBehaviour
{
	public static GameScript instance;

	private void Awake()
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

	private static bool isFocus = true;
	/// <summary>フォーカスの入っている状態か</summary>
	public static bool IsApplicationFocus => isFocus;
	private void OnApplicationFocus(bool hasFocus)
    {
		isFocus = hasFocus;
    }

	private static bool isPause = false;
	/// <summary>ポーズ中の状態か</summary>
	public static bool IsApplicationPause => isPause;
	private void OnApplicationPause(bool pauseStatus)
	{
		isPause = pauseStatus;
	}

}
