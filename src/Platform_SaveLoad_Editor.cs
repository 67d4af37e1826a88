/*
 * Editor backend that only sets the shared initialized flag; Save discards the data and Load
 * returns null.
 */
using UnityEngine;

public class Platform_SaveLoad_Editor : Platform_SaveLoadBase
{
	public override void Initialize()
	{
		m_Initialized = true;
	}

	public override void OnDestroy()
	{
	}

	public override void Save( string file_name, string save_string, bool use_player_prefs_save )
	{
	}

	public override string Load( string file_name )
	{
		return null;
	}
}
