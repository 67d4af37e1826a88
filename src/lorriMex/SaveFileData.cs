using System;
using System.Text;
using UnityEngine;

namespace lorriMex
{
	/// <summary>
	/// セーブデータの基底. 生成時に Initialize が呼ばれる.
	/// </summary>
	[Serializable]
	public class SaveDataBase
	{
		public SaveDataBase()
		{
			// A virtual call from the base constructor: the subclass fields already hold their
			// initial values, and the override sets up its arrays and lists.
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void Initialize()
		{
		}
	}

	/// <summary>
	/// セーブファイル1つ分. Data をJSONにして Platform_SaveLoad で書き込み・読み込みを行う.
	/// </summary>
	public class SaveFileData<T> where T : class, new()
	{
		private string	m_FileName;
		private T		m_Data;
		private bool	m_Busy = false;

		public T Data
		{
			get { return m_Data; }
		}

		public SaveFileData( string file_name )
		{
			m_FileName	= file_name;
			m_Data		= new T();
		}

		/// <summary>
		/// 書き込み中か
		/// </summary>
		public bool IsBusy()
		{
			return m_Busy;
		}

		/// <summary>
		/// 書き込み.
		/// use_compress が true なら GZip にして Base64 で書く (Platform_SaveLoad.Load で読める形).
		/// </summary>
		public void Save( bool use_compress = false, bool use_player_prefs_save = false )
		{
			m_Busy = true;

			string str = JsonUtility.ToJson( m_Data );
			if( use_compress )
			{
				str = Convert.ToBase64String( GZipFile.Compress( Encoding.UTF8.GetBytes( str ) ) );
			}
			Platform_SaveLoad.Save( m_FileName, str, use_player_prefs_save );

			m_Busy = false;
		}

		/// <summary>
		/// 読み込み. ファイルが無ければ初期状態のデータになる.
		/// </summary>
		public void Load( bool use_compress )
		{
			string str = Platform_SaveLoad.Load( m_FileName, use_compress );
			if( string.IsNullOrEmpty( str ) )
			{
				m_Data = new T();
				return;
			}
			m_Data = JsonUtility.FromJson<T>( str );
		}
	}
}
