/*
 * Caches loaded assets per asset bundle name so that each file is loaded once and then handed out
 * or instantiated from the cache. Every Load2 method first calls Load, which fills m_PoolInfoList
 * when StaticParam reports ASSET_BUNDLE_USE, and then reads the cached object back through
 * _GetData by bundle name and file name. The cache holds one PoolList per bundle name, each with
 * PoolInfo records that store the file name, the object, and the dontDestroy and sound flags.
 * Clear drops the records not marked dontDestroy. isBusy is held across the async loader's yields,
 * so async loads run one after another.
 */
using UnityEngine;
using UnityEngine.U2D;
using System.Collections;
using System.Collections.Generic;

namespace lorriMex
{
  /// <summary>
  /// リソースのプール.
  /// 
  /// </summary>
  [System.Serializable]
  public class Pool_Resources
  {
    public bool isLoading;

    // ビジー中.
    private bool isBusy = false;

    /// <summary>
    /// AssetBundleを使用する場合はtrueが返る.
    /// </summary> 
    private bool _useAssetBundle()
    {
      // The define is checked on every call, so all load and lookup paths follow the current
      // StaticParam setting.
      return StaticParam.isDefine("ASSET_BUNDLE_USE");
    }


    //=============================================================
    // ロード処理
    //=============================================================    
    /// <summary>
    /// ロード処理.
    /// パスとファイル名を指定する.
    /// </summary>    
    public void Load(string editorPath, string assetBundleName, string fileName)
    {
      Load(editorPath, assetBundleName, fileName, false, false);
    }
    /// <summary>
    /// Dispatches on the bundle define. With bundles off, only a non-empty editorPath reaches
    /// _LoadEditor. With bundles on, editorPath is ignored and fileName is loaded from the named
    /// bundle.
    /// </summary>
    public void Load(string editorPath, string assetBundleName, string fileName, bool dontDestroy, bool isAudioClip)
    {
      if (_useAssetBundle() == false)
      {
        if (string.IsNullOrEmpty(editorPath) == false)
        {
          _LoadEditor(assetBundleName, editorPath, fileName, dontDestroy, isAudioClip);
        }
      }
      else
      {
        _LoadAssetBundle(assetBundleName, fileName, dontDestroy, isAudioClip);
      }
    }

    /// <summary>
    /// ロード処理.
    /// パスとファイル名を指定するとロードを行う。
    /// 完了を待つ必要がある場合はコルーチン経由で使用する
    /// </summary>    
    public IEnumerator LoadAsync(string editorPath, string assetBundleName, string fileName)
    {
      yield return LoadAsync(editorPath, assetBundleName, fileName, false, false);
    }
    /// <summary>
    /// Uses the same dispatch as Load, but the bundle path yields to _LoadAssetBundleAsync. A
    /// caller that uses yield return resumes only after the asset is pooled or the load has failed.
    /// </summary>
    public IEnumerator LoadAsync(string editorPath, string assetBundleName, string fileName, bool dontDestroy, bool isAudioClip)
    {
      if ( _useAssetBundle() == false )
      {
        if (string.IsNullOrEmpty(editorPath) == false)
        {
          _LoadEditor(assetBundleName, editorPath, fileName, dontDestroy, isAudioClip);
        }
      }
      else
      {
        yield return _LoadAssetBundleAsync(assetBundleName, fileName, dontDestroy, isAudioClip);
      }
    }

    /// <summary>
    /// ロード後のデータを返す.
    /// </summary>    
    public T Load2Data<T>(string editorPath, string assetBundleName, string fileName) where T : UnityEngine.Object
    {
      return Load2Data<T>(editorPath, assetBundleName, fileName, false, false);
    }
    public T Load2Data<T>(string editorPath, string assetBundleName, string fileName, bool dontDestroy, bool isAudioClip)  where T : UnityEngine.Object
    {
      // Load fills the pool first. _GetData then returns null when the bundle or file is missing,
      // and the as T cast gives null when the cached object is not a T.
      Load(editorPath, assetBundleName, fileName, dontDestroy, isAudioClip);
      
      // With bundles off, a Sprite request is built from a cached Texture2D as a new Sprite
      // covering the whole texture, with its pivot at the bottom-left. For example, a 256x128
      // texture gives Rect(0, 0, 256, 128). Each call creates a new Sprite.
      if (_useAssetBundle() == false && typeof(T) == typeof(Sprite ))
      {
        Texture2D xTex = _GetData(assetBundleName, fileName) as Texture2D;        
        return xTex == null ? null : Sprite.Create(xTex, new Rect(0, 0, xTex.width, xTex.height), Vector2.zero) as T;
      }
      
      return _GetData(assetBundleName, fileName) as T;
    }

    
    /// <summary>
    /// Sprite/UI用.
    /// </summary>   
    public Sprite[] Load2Sprites( string editorPath, string assetBundleName, string fileName )
    {     
      // Only the bundle path fills this array, with every Sprite sub-asset stored under fileName;
      // with bundles off null is returned. The sprites are read straight from the bundle and are
      // not added to the pool.
      Sprite[] xImages = null;

      if (_useAssetBundle())
      {
        AssetBundle assetBundle = AssetBundleSystemManager.GetAssetBundle( assetBundleName );        
        xImages = assetBundle.LoadAssetWithSubAssets<Sprite>( fileName );        
      }
      
      return xImages;
    } 

    /// <summary>
    /// Sprite(Atlas用).
    /// </summary>   
    public Sprite Load2SpriteAtlas(SpriteAtlas spriteAtlas, string editorPath, string fileName)
    {
      Sprite xSprite = null;
      // Returns null when bundles are off or no atlas is given. Otherwise SpriteAtlas.GetSprite
      // finds the sprite by name without going through the pool.
      if (_useAssetBundle() && spriteAtlas != null)
      {        
        xSprite = spriteAtlas.GetSprite(fileName);
      }
      return xSprite;
    } 

    /// <summary>
    /// ロード後、複製して返す.
    /// </summary>    
    public T Load2Create<T>(string editorPath, string assetBundleName, string fileName) where T : UnityEngine.Component
    {
      return Load2Create<T>(editorPath, assetBundleName, fileName, false);
    }
    public T Load2Create<T>(string editorPath, string assetBundleName, string fileName, bool dontDestroy) where T : UnityEngine.Component
    {
      // GetComponent<T> is taken on the root of the new instance, so T must sit on the prefab's
      // root object.
      return Load2Create(editorPath, assetBundleName, fileName, dontDestroy).GetComponent<T>();
    }

    public T Load2Create<T>(string editorPath, string assetBundleName, string fileName, Transform parent) where T : UnityEngine.Component
    {
      return Load2Create<T>(editorPath, assetBundleName, fileName, false, parent, false);
    }
    public T Load2Create<T>(string editorPath, string assetBundleName, string fileName, Transform parent, bool instantiateInWorldSpace) where T : UnityEngine.Component
    {
      return Load2Create<T>(editorPath, assetBundleName, fileName, false, parent, instantiateInWorldSpace);
    }
    public T Load2Create<T>(string editorPath, string assetBundleName, string fileName, bool dontDestroy, Transform parent, bool instantiateInWorldSpace) where T : UnityEngine.Component
    {
      return Load2Create(editorPath, assetBundleName, fileName, dontDestroy, parent, instantiateInWorldSpace).GetComponent<T>();
    }

    public GameObject Load2Create(string editorPath, string assetBundleName, string fileName)
    {
      return Load2Create(editorPath, assetBundleName, fileName, false );
    }
    public GameObject Load2Create(string editorPath, string assetBundleName, string fileName, bool dontDestroy )
    {
      Load(editorPath, assetBundleName, fileName, dontDestroy, false );
      // Each call makes a new instance from the one pooled prefab. The instance is not tracked
      // here, so Clear does not remove it.
      return RLib.Instantiate(_GetData(assetBundleName, fileName)) as GameObject;
    }

    public GameObject Load2Create(string editorPath, string assetBundleName, string fileName, Transform parent)
    {
      return Load2Create(editorPath, assetBundleName, fileName, false, parent, false);
    }
    public GameObject Load2Create(string editorPath, string assetBundleName, string fileName, Transform parent, bool instantiateInWorldSpace)
    {
      return Load2Create(editorPath, assetBundleName, fileName, false, parent, instantiateInWorldSpace);
    }
    public GameObject Load2Create(string editorPath, string assetBundleName, string fileName, bool dontDestroy, Transform parent, bool instantiateInWorldSpace)
    {
      Load(editorPath, assetBundleName, fileName, dontDestroy, false );
      // Hands parent and instantiateInWorldSpace to RLib.Instantiate together with the pooled
      // object.
      return RLib.Instantiate(_GetData(assetBundleName, fileName), parent, instantiateInWorldSpace) as GameObject;
    }


    /// <summary>
    /// クリア.
    /// dontDestroyのフラグがたっていない場合は削除する
    /// </summary>    
    public void Clear()
    {
      // Clear(name) removes records but never the PoolList entry itself, so m_PoolInfoList.Count
      // stays fixed while this loop runs.
      for( int qi=0; qi<m_PoolInfoList.Count; qi++ )
      {
        Clear( m_PoolInfoList[qi].AssetBundleName );
      }
    }
    public void Clear(string assetBundleName)
    {
      int listNo = _GetAssetBundleListNo( assetBundleName );
      if( listNo == -1 )
      {
        return;
      }
      // Removal happens in a second pass over m_DeleteList. Removing from the list while indexing
      // forward through it would skip the record after each removed one.
      m_DeleteList.Clear();
      for (int qi = 0; qi < m_PoolInfoList[listNo].List.Count; qi++)
      {
        if (m_PoolInfoList[listNo].List[qi].dontDestroy == false)
        {
          // Sound records had LoadAudioData called at load time, so their sample data is unloaded
          // before the record is dropped.
          if ( m_PoolInfoList[listNo].List[qi].soundFile ) 
          {
            ( m_PoolInfoList[listNo].List[qi].pData as UnityEngine.AudioClip ).UnloadAudioData();
          }
          m_DeleteList.Add(m_PoolInfoList[listNo].List[qi]);
        }
      }
      for (int qi = 0; qi < m_DeleteList.Count; qi++)
      {
        // Each PoolInfo instance is added to the pool only once, so one Remove per collected
        // record is enough.
        m_PoolInfoList[listNo].List.Remove(m_DeleteList[qi]);
      }
      m_DeleteList.Clear();
    }

    /// <summary>
    /// リスト番号を取得.
    /// -1が返ってきたら存在していない
    /// </summary>    
    private int _GetAssetBundleListNo(string assetbundle_name)
    {
      // Linear search by exact bundle name. The loaders add a new PoolList only when this returns
      // -1, so each name appears at most once.
      for (int qi = 0; qi < m_PoolInfoList.Count; qi++)
      {
        if (m_PoolInfoList[qi].AssetBundleName == assetbundle_name)
        {
          return qi;
        }
      }
      return -1;
    }
    private int _GetListNo(string assetbundle_name, string filePath)
    {
      // Returns the record's index within its bundle's list, or -1 when either the bundle or the
      // file name is absent. Callers use it only to test whether a file is present.
      int assetBundleListNo = _GetAssetBundleListNo(assetbundle_name);
      if (assetBundleListNo == -1)
      {
        return -1;
      }
      for (int qi = 0; qi < m_PoolInfoList[assetBundleListNo].List.Count; qi++)
      {
        if (m_PoolInfoList[assetBundleListNo].List[qi].filePath == filePath)
        {
          return qi;
        }
      }
      return -1;
    }

    /// <summary>
    /// データを取得.
    /// Unity上で使用する
    /// </summary>    
    private UnityEngine.Object _GetData(string assetbundle_name, string filePath)
    {
      // Uses the same search as _GetListNo but returns the pooled object. Files are keyed per
      // bundle, so two bundles can each hold a file of the same name.
      int assetBundleListNo = _GetAssetBundleListNo(assetbundle_name);
      if (assetBundleListNo == -1)
      {
        return null;
      }
      for (int qi = 0; qi < m_PoolInfoList[assetBundleListNo].List.Count; qi++)
      {
        if (m_PoolInfoList[assetBundleListNo].List[qi].filePath == filePath)
        {
          return m_PoolInfoList[assetBundleListNo].List[qi].pData;
        }
      }
      return null;
    }
#pragma warning disable 414

    // Unity上で使用するやつ
    [SerializeField] 
    private List<PoolList> m_PoolInfoList = new List<PoolList>();

    // 削除用.
    private List<PoolInfo> m_DeleteList = new List<PoolInfo>();

#pragma warning restore 414


    //=============================================================
    // 処理部分
    //=============================================================    
    /// <summary>
    /// ロード処理.リソースプレハブからロード
    /// </summary>   
    private void _LoadEditor(string assetBundleName, string filePath, string fileName, bool dontDestroy, bool isAudioClip)
    {
      isBusy = true;

      // Both the path and the file name must be non-empty. Otherwise an error is logged and isBusy
      // is cleared before returning.
      if (string.IsNullOrEmpty(filePath) || string.IsNullOrEmpty(fileName))
      {
        UnityEngine.Debug.LogError(Sbt.i + "ファイルパスが空ですよ " + filePath + " : " + fileName);
        isBusy = false;
        return;
      }

      // ファイルが見つからなければ読み込み.
      // エディタの場合はそのまま path を入力する
      if ( _GetListNo( assetBundleName, fileName) == -1)
      {  
        if (_useAssetBundle()) 
        {
        }
      }

      isBusy = false;
    }


    /// <summary>
    /// ロード処理.AssetBundleからロード
    /// </summary>   
    private void _LoadAssetBundle(string assetBundleName, string fileName, bool dontDestroy, bool isAudioClip)
    {
      // This synchronous load does not wait on isBusy, and isBusy is cleared on every exit path.
      isBusy = true;

      if (string.IsNullOrEmpty(fileName) )
      {
        UnityEngine.Debug.LogError(Sbt.i + "ファイルパスが空ですよ " + fileName);
        isBusy = false;
        return;
      }

      // ファイルが見つからなければ読み込み.
      // ここの場合は、ファイルが取得できるかどうか調べる
      if (_GetListNo(assetBundleName, fileName) == -1)
      {
        // Reached only when fileName is not yet pooled under this bundle. Repeat loads therefore
        // cost one lookup and keep the dontDestroy and isAudioClip flags from the first call.
        AssetBundle assetBundle = AssetBundleSystemManager.GetAssetBundle(assetBundleName);
        if (assetBundle == null)
        {
          UnityEngine.Debug.LogError(Sbt.i + "AssetBundle is null " + assetBundleName );
          isBusy = false;
          return;
        }
        // If no asset of that name exists, the load logs an error and stores nothing, so later
        // _GetData calls also return null.
        UnityEngine.Object xFile = assetBundle.LoadAsset(fileName);
        if (xFile == null)
        {
          UnityEngine.Debug.LogError(Sbt.i + "LoadFile is null " + fileName );
          isBusy = false;
          return;
        }
        // LoadAudioData preloads the clip's samples. Clear later calls UnloadAudioData for records
        // flagged soundFile.
        if ( isAudioClip )
        {
          ( xFile as UnityEngine.AudioClip ).LoadAudioData();
        }

        PoolInfo poolInfo = new PoolInfo();
        poolInfo.filePath = fileName;
        poolInfo.pData = xFile;
        poolInfo.dontDestroy = dontDestroy;
        poolInfo.soundFile = isAudioClip;
        // Appends the record to the bundle's existing PoolList, or creates the first PoolList for
        // that bundle name.
        int listNo = _GetAssetBundleListNo(assetBundleName);
        if (0 <= listNo)
        {
          m_PoolInfoList[listNo].List.Add(poolInfo);
        }
        else
        {
          PoolList xPool = new PoolList();
          xPool.AssetBundleName = assetBundleName;
          xPool.List.Add( poolInfo );
          m_PoolInfoList.Add( xPool );
        }
      }

      isBusy = false;
    }

    /// <summary>
    /// ロード処理.(AssetBundleからロード)
    /// </summary>   
    private IEnumerator _LoadAssetBundleAsync(string assetBundleName, string fileName, bool dontDestroy, bool isAudioClip)
    {
      // Waits one frame at a time until no other load holds isBusy. It then holds isBusy across
      // every yield below, so pooled async loads run one at a time.
      while (isBusy)
      {
        yield return null;
      }
      isBusy = true;

      if (string.IsNullOrEmpty(fileName))
      {
        UnityEngine.Debug.LogError(Sbt.i + "ファイルパスが空ですよ " + fileName);
        isBusy = false;
        yield break;
      }

      // ファイルが見つからなければ読み込み.
      // ここの場合は、ファイルが取得できるかどうか調べる（回っているインスタンスの関係上、調べる意味がない？）
      if (_GetListNo(assetBundleName, fileName) == -1)
      {
        AssetBundle assetBundle = AssetBundleSystemManager.GetAssetBundle(assetBundleName);        
        if (assetBundle == null)
        {
          UnityEngine.Debug.LogError(Sbt.i + "AssetBundle is null " + assetBundleName );
          isBusy = false;
          yield break;
        }
        // LoadAssetAsync starts the read. Yielding the request resumes this coroutine once the
        // asset is available in RRequest.asset.
        AssetBundleRequest RRequest = assetBundle.LoadAssetAsync(fileName);
        if( RRequest == null )
        {
          UnityEngine.Debug.LogError(Sbt.i + "LoadFile is null 1 " + fileName);
          isBusy = false;
          yield break;
        }
        // テクスチャなどのデータの取得を待つ
        yield return RRequest;

        if( RRequest.asset == null )
        {
          UnityEngine.Debug.LogError(Sbt.i + "LoadFile is null 2 " + fileName );
          isBusy = false;
          yield break;
        }
        // メモリ表示対策に一呼吸
        yield return null;

        // The pool is checked again after the yields, because a synchronous Load of the same file
        // may have added it meanwhile. Without this check the file could be pooled twice.
        if (_GetListNo(assetBundleName, fileName) == -1)
        {
          if ( isAudioClip )
          {
            ( RRequest.asset as UnityEngine.AudioClip ).LoadAudioData();
          }

          PoolInfo poolInfo = new PoolInfo();
          poolInfo.filePath = fileName;
          poolInfo.pData = RRequest.asset;
          poolInfo.dontDestroy = dontDestroy;
          poolInfo.soundFile = isAudioClip;
          int listNo = _GetAssetBundleListNo(assetBundleName);
          if (0 <= listNo)
          {
            m_PoolInfoList[listNo].List.Add(poolInfo);
          }
          else
          {
            PoolList xPool = new PoolList();
            xPool.AssetBundleName = assetBundleName;
            xPool.List.Add( poolInfo );
            m_PoolInfoList.Add( xPool );
          }
        }
      }

      isBusy = false;
    }
  }
}
