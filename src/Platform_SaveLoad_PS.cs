#if UNITY_PS4
using UnityEngine.PS4;
using UnityEngine.PS4.Savedata;
#endif

public class Platform_SaveLoad_PS : Platform_SaveLoadBase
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
