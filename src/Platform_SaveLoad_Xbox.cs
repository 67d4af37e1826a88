/*
 * Xbox save/load that discards every save and returns null for every load, so callers must accept
 * null here rather than the empty string the Steam version gives.
 */
using UnityEngine;

//------------------------------------------------------------------------
/// <summary>
/// Platform Save/Load
/// Xbox版
/// </summary>
//------------------------------------------------------------------------
public class Platform_SaveLoad_Xbox : Platform_SaveLoadBase
{
	//------------------------------------------------------------------------
	// セーブ／ロード
	//------------------------------------------------------------------------
	public override void Save(string file_name, string save_string, bool use_player_prefs_save)
	{
	}

	public override string Load(string file_name)
	{
		return null;
	}
}
