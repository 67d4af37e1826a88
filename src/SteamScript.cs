/*
 * Keeps one instance alive across scene loads and destroys duplicates. On start, it quits the
 * application unless GalaxyManager reports full initialization.
 */
using UnityEngine;

public class SteamScript : MonoBehaviour {

	public static SteamScript instance;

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
	void Start ()
	{
		// Galaxyが初期化されているか
		if(!(GalaxyManager.Instance.GalaxyFullyInitialized))
		{
			// 終了させる(Galaxyが初期化されていないとプレイできない)
			Application.Quit();
		}
	}
}
