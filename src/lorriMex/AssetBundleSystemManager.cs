using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace lorriMex
{
	///<summary>
	///AssetBundleの読み込み・管理
	///</summary>
	public static class AssetBundleSystemManager
	{
		/// <summary>
		/// trueならファイル名にCRCを使う (AssetBundleRecord.GetFileName)
		/// </summary>
		public static bool UseFileNameToCRC = false;

		// AssetBundleの置き場所
		private static string AssetBundlePath
		{
			get { return Application.streamingAssetsPath + "/AssetBundle/"; }
		}

		// 管理リスト
		private static AssetBundleInfo m_Info = new AssetBundleInfo();

		// 読み込み済みのAssetBundle
		private static Dictionary<string, AssetBundle> m_AssetBundleList = new Dictionary<string, AssetBundle>();

		// 常駐 (UnloadAssetBundleAllで破棄しない)
		private static List<string> m_ResidentList = new List<string>();

		// 読み込み中の名前
		private static List<string> m_LoadingList = new List<string>();

		// 起動時の読み込み中
		private static bool m_Busy = false;

		// 進捗 (読み込み済み数, 全体数)
		private static Action<int, int> m_LoadingCallback = null;

		/// <summary>
		/// 読み込み中か
		/// </summary>
		public static bool IsLoading()
		{
			return m_Busy || m_LoadingList.Count > 0;
		}

		public static void SetLoadingCallback( Action<int, int> callback )
		{
			m_LoadingCallback = callback;
		}

		/// <summary>
		/// 起動時の読み込み.
		/// 置き場所にあるAssetBundleを全て常駐で読み込む.
		/// </summary>
		public static IEnumerator IUpdate()
		{
			m_Busy = true;

			// 管理リストの作成
			m_Info = new AssetBundleInfo();
			if( Directory.Exists( AssetBundlePath ) )
			{
				// A bundle is a file, or a folder of asset files (as the stand-in engine reads them).
				string[] files = Directory.GetFileSystemEntries( AssetBundlePath );
				// Sorted, so the load order is the same on every machine.
				Array.Sort( files, StringComparer.Ordinal );
				for( int i = 0; i < files.Length; i++ )
				{
					m_Info.AddRecord( Path.GetFileName( files[i] ), 0, 0, File.Exists( files[i] ) ? new FileInfo( files[i] ).Length : 0 );
				}
			}

			int max = m_Info.Records.Count;
			for( int i = 0; i < max; i++ )
			{
				if( m_LoadingCallback != null ) m_LoadingCallback( i, max );

				yield return ILoadAssetBundle( m_Info.Records[i].SName, true );
			}
			if( m_LoadingCallback != null ) m_LoadingCallback( max, max );

			m_Busy = false;
		}

		/// <summary>
		/// AssetBundleの読み込み.
		/// resident が false のものは UnloadAssetBundleAll で破棄される.
		/// </summary>
		public static IEnumerator ILoadAssetBundle( string assetBundleName, bool resident )
		{
			// Another load of the same bundle is waited for instead of started twice.
			while( m_LoadingList.Contains( assetBundleName ) )
			{
				yield return null;
			}

			if( m_AssetBundleList.ContainsKey( assetBundleName ) == false )
			{
				m_LoadingList.Add( assetBundleName );

				// Without a record the bundle name is the file name.
				string fileName = assetBundleName;
				AssetBundleRecord record = m_Info.GetRecord( assetBundleName );
				if( record != null )
				{
					fileName = record.GetFileName();
				}

				AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync( AssetBundlePath + fileName );
				yield return request;

				if( request.assetBundle != null )
				{
					m_AssetBundleList.Add( assetBundleName, request.assetBundle );
				}
				else
				{
					Debug.LogError( Sbt.i + "AssetBundle load error " + assetBundleName );
				}

				m_LoadingList.Remove( assetBundleName );
			}

			// A bundle asked for as resident once stays resident.
			if( resident && m_AssetBundleList.ContainsKey( assetBundleName ) && m_ResidentList.Contains( assetBundleName ) == false )
			{
				m_ResidentList.Add( assetBundleName );
			}
		}

		/// <summary>
		/// 読み込み済みのAssetBundleを取得. 読み込まれていなければnull.
		/// </summary>
		public static AssetBundle GetAssetBundle( string assetBundleName )
		{
			AssetBundle assetBundle;
			if( string.IsNullOrEmpty( assetBundleName ) == false && m_AssetBundleList.TryGetValue( assetBundleName, out assetBundle ) )
			{
				return assetBundle;
			}
			return null;
		}

		/// <summary>
		/// 常駐以外のAssetBundleを全て破棄.
		/// </summary>
		public static void UnloadAssetBundleAll()
		{
			List<string> unloadList = new List<string>();
			foreach( KeyValuePair<string, AssetBundle> pair in m_AssetBundleList )
			{
				if( m_ResidentList.Contains( pair.Key ) == false )
				{
					unloadList.Add( pair.Key );
				}
			}

			for( int i = 0; i < unloadList.Count; i++ )
			{
				// Assets already taken out of the bundle stay usable (Unload(false)).
				m_AssetBundleList[unloadList[i]].Unload( false );
				m_AssetBundleList.Remove( unloadList[i] );
			}
		}
	}
}
