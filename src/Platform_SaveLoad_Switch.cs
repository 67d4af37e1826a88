/*
 * Switch save/load that only tracks initialization: Initialize sets m_Initialized once, Save
 * returns without writing whether or not it is set, and Load returns null in both cases. Callers
 * therefore get null here, where the Steam version returns an empty string for a missing file.
 */
using UnityEngine;

//------------------------------------------------------------------------
/// <summary>
/// Platform Save/Load
/// Switch版
/// </summary>
//------------------------------------------------------------------------
public class Platform_SaveLoad_Switch : Platform_SaveLoadBase
{
	/// <summary>セーブデータの名前(NintendoSDK上の)</summary>
	private const string MOUNT_NAME = "save_data";
	/// <summary>
	/// Static, so one value is shared by every instance of this class.
	/// </summary>
	private static string m_FilePath;

    //------------------------------------------------------------------------
    // 初期化
    //------------------------------------------------------------------------
    public override void Initialize()
	{
		// Repeat calls return at once, so Initialize is idempotent.
		if (m_Initialized)
		{
			return;
		}
		m_Initialized = true;
	}

	//------------------------------------------------------------------------
	// 開放
	//------------------------------------------------------------------------
	public override void OnDestroy()
	{
	}

	//------------------------------------------------------------------------
	public override void Save(string file_name, string save_string, bool use_player_prefs_save)
	{
		if (!m_Initialized)
		{
			return;
		}
	}

	//------------------------------------------------------------------------
	public override string Load(string file_name)
	{
		if (!m_Initialized)
		{
			return null;
		}
		return null;
	}


	//-----------------------------------------------------
	private void _MountData(string file_name)
	{
	}

	//-----------------------------------------------------
	private void _UnMountData()
	{
	}

	//-----------------------------------------------------
	private void _CloseUser()
	{
	}
}
