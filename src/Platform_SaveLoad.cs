/*
 * Static front end for saving and loading: every call goes through Get, which returns the Steam
 * backend instance, and Load can undo compression on the text it gets back.
 */
using lorriMex;
using UnityEngine;
using System;

public class Platform_SaveLoad
{
	private static Platform_SaveLoad_Editor m_Editor = new Platform_SaveLoad_Editor();
	private static Platform_SaveLoad_PS		m_PS	 = new Platform_SaveLoad_PS();
	private static Platform_SaveLoad_Switch	m_Switch = new Platform_SaveLoad_Switch();
	private static Platform_SaveLoad_Xbox	m_Xbox	 = new Platform_SaveLoad_Xbox();

	private static Platform_SaveLoad_Steam m_Steam = new Platform_SaveLoad_Steam();

	public static Platform_SaveLoadBase Get()
	{
		return m_Steam;
	}


	public static void Initialize()
	{
		Get().Initialize();
	}

	public static void OnDestroy()
	{

		Get().OnDestroy();
	}

	public static void Save( string file_name , string jsonString, bool use_player_prefs_save )
	{
		Get().Save( file_name ,jsonString , use_player_prefs_save );
	}

	/// <summary>
	/// With use_compress set, the stored string is Base64-decoded, passed through
	/// lorriMex.GZipFile.Decompress and read as UTF-8; a null load then makes FromBase64String
	/// throw.
	/// </summary>
	public static string Load( string file_name , bool use_compress )
	{
		string str = Get().Load( file_name );
		if( use_compress ) {
			byte[] data = System.Convert.FromBase64String( str );
			byte[] data2=lorriMex.GZipFile.Decompress( data );

			return System.Text.Encoding.UTF8.GetString( data2);
		}

		return str;
	}

}
public class Platform_SaveLoadBase
{
	/// <summary>
	/// Static, so one flag is shared by every backend subclass.
	/// </summary>
	protected static bool m_Initialized	= false;

	public virtual void	Initialize()
	{

	}

	public virtual void OnDestroy()
	{

	}

	public virtual void Save( string file_name, string save_string, bool use_player_prefs_save )
	{
	}

	public virtual string Load( string file_name )
	{
		return null;
	}
}
