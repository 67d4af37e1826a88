using System;
using System.Collections.Generic;
using UnityEngine;

namespace lorriMex
{
	/// <summary>
	/// プレハブのプール.
	/// Setupで決まった数だけ作っておき、名前を指定して貸し出す. 使い終わったらReturnで戻す.
	/// </summary>
	[Serializable]
	public class PrefabPoolController
	{
		/// <summary>
		/// 複製元と最初に作っておく数
		/// </summary>
		[Serializable]
		public class ObjectInfo
		{
			public UnityEngine.Object	target;
			public int					createNum;
		}

		[SerializeField]
		private List<ObjectInfo> m_ObjectInfoList = new List<ObjectInfo>();

		// 作成したもの全て
		private List<GameObject> m_CreateList = new List<GameObject>();
		// 貸し出し中
		private List<GameObject> m_RentalList = new List<GameObject>();

		private Transform m_Parent = null;
		private Func<UnityEngine.Object, GameObject> m_Instantiate = null;

		/// <summary>
		/// 複製元の追加 (Setupの前に呼ぶ)
		/// </summary>
		public void AddObjectInfo( UnityEngine.Object target, int createNum )
		{
			// One entry per source; a second add of the same object is ignored.
			for( int i = 0; i < m_ObjectInfoList.Count; i++ )
			{
				if( m_ObjectInfoList[i].target == target ) return;
			}
			ObjectInfo info = new ObjectInfo();
			info.target		= target;
			info.createNum	= createNum;
			m_ObjectInfoList.Add( info );
		}

		/// <summary>
		/// 初期化. 複製元ごとに createNum 個作って非表示で置いておく.
		/// </summary>
		public void Setup( MonoBehaviour owner, Transform parent, Func<UnityEngine.Object, GameObject> instantiate )
		{
			// Without a parent, pooled objects wait under the owner.
			m_Parent		= ( parent != null )? parent : owner.transform;
			m_Instantiate	= instantiate;

			for( int i = 0; i < m_ObjectInfoList.Count; i++ )
			{
				ObjectInfo info = m_ObjectInfoList[i];
				if( info.target == null ) continue;

				// A repeated Setup only tops the pool up to createNum.
				int num = CountCreate( info.target.name );
				for( ; num < info.createNum; num++ )
				{
					_Create( info.target );
				}
			}
		}

		/// <summary>
		/// 貸し出し. 空きが無ければ新しく作る. 登録されていない名前はnull.
		/// </summary>
		public GameObject Rental( string name, Transform parent )
		{
			// Objects destroyed elsewhere are dropped first.
			m_CreateList.RemoveAll( x => x == null );
			m_RentalList.RemoveAll( x => x == null );

			GameObject obj = null;
			for( int i = 0; i < m_CreateList.Count; i++ )
			{
				if( m_CreateList[i].name == name && m_RentalList.Contains( m_CreateList[i] ) == false )
				{
					obj = m_CreateList[i];
					break;
				}
			}

			if( obj == null )
			{
				for( int i = 0; i < m_ObjectInfoList.Count; i++ )
				{
					if( m_ObjectInfoList[i].target != null && m_ObjectInfoList[i].target.name == name )
					{
						obj = _Create( m_ObjectInfoList[i].target );
						break;
					}
				}
			}

			if( obj == null )
			{
				Debug.LogError( Sbt.i + "PrefabPool not found " + name );
				return null;
			}

			m_RentalList.Add( obj );
			obj.transform.SetParent( parent, false );
			obj.SetSelfActive( true );
			return obj;
		}

		/// <summary>
		/// 返却. 非表示にしてプールの親の下に戻す.
		/// </summary>
		public void Return( GameObject go )
		{
			if( go == null ) return;

			// Objects that did not come from this pool are left alone.
			if( m_RentalList.Remove( go ) )
			{
				go.SetSelfActive( false );
				go.transform.SetParent( m_Parent, false );
			}
		}

		private int CountCreate( string name )
		{
			int num = 0;
			for( int i = 0; i < m_CreateList.Count; i++ )
			{
				if( m_CreateList[i] != null && m_CreateList[i].name == name ) num++;
			}
			return num;
		}

		private GameObject _Create( UnityEngine.Object target )
		{
			GameObject obj = m_Instantiate( target );
			obj.SetSelfActive( false );
			m_CreateList.Add( obj );
			return obj;
		}
	}
}
