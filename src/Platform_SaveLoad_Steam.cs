/*
 * Saves and loads one string per file for the Steam build by writing it with BinaryFormatter into
 * a per-user folder under Application.persistentDataPath. getSaveFolder chooses the folder at each
 * call, so a save made before GalaxyManager finishes initializing and a load made after it use
 * different folders. Load returns an empty string for a missing or zero-length file.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

//------------------------------------------------------------------------
/// <summary>
/// Platform Save/Load
/// Steam版
/// </summary>
//------------------------------------------------------------------------
public class Platform_SaveLoad_Steam : Platform_SaveLoadBase
{
	//------------------------------------------------------------------------
	// セーブ／ロード
	//------------------------------------------------------------------------
	public override void Save(string file_name, string save_string, bool use_player_prefs_save)
	{
		// The PlayerPrefs flag is ignored; every save goes to a file.
		SaveSteamPC(file_name, save_string);
	}

	public override string Load(string file_name)
	{
		return LoadSteamPC(file_name);
	}

	//-----------------------------------------------------
	private void SaveSteamPC(string file_name, string save_string)
	{
		string path = getSaveFolder();
		if (!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}

		BinaryFormatter binaryFormatter = new BinaryFormatter();
		// File.Create truncates an existing file, so each save replaces the whole previous
		// content.
		System.IO.FileStream fileStream = System.IO.File.Create(path + file_name);
		binaryFormatter.Serialize(fileStream, save_string);
		fileStream.Close();
	}

	//------------------------------------------------------------------------
	private string LoadSteamPC(string file_name)
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		// The binder throws SerializationException for any type it is asked to bind, and Load does
		// not catch it.
		binaryFormatter.Binder = new StringOnlyBinder();
		string path = getSaveFolder();
		if (!System.IO.File.Exists(path + file_name))
		{
			return "";
		}
		using System.IO.FileStream fileStream = System.IO.File.Open(path + file_name, System.IO.FileMode.Open);
		if (fileStream.Length == 0)
		{
			fileStream.Close();
			return "";
		}
		// A file whose content is not a serialized string throws here; the using closes the stream.
		string obj = (string)binaryFormatter.Deserialize(fileStream);
		fileStream.Close();

		return obj;
	}

	// セーブデータには文字列以外の型を許可しない
	private sealed class StringOnlyBinder : System.Runtime.Serialization.SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			throw new System.Runtime.Serialization.SerializationException("Unexpected type in save data: " + typeName);
		}
	}

	// セーブするフォルダを取得する
	private static string getSaveFolder()
	{
		// セーブ用のパスを作成
		var path = Application.persistentDataPath + "/";

		// Steam利用時
		if ( GalaxyManager.Instance.GalaxyFullyInitialized &&
			 GalaxyManager.Instance.MyGalaxyID != null )
		{
			// Steamユーザのパスを作成する
			path += GalaxyManager.Instance.MyGalaxyID.ToString() + "/";
		} else
		{
			// Steam非利用時はsaveフォルダを使用する
			path += "save/";
		}
		// Example: with Galaxy not ready the result is persistentDataPath + "/save/", and
		// file_name is appended to it directly.
		return path;
	}
}
