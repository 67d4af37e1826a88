/*
 * Base class for a scene object that SceneBehaviourManager switches between. Subclasses supply the
 * Scene_IInit, Scene_IDestroy and Scene_Update steps, while the base hides the object on Awake and
 * loads an optional scene prefab under hideCanvas. bBusy is the handshake with the manager:
 * Scene_InitStart and Scene_ReleaseStart set it, and the scene's coroutines must clear it through
 * the matching End call before the manager moves on.
 */
using System.Collections;
using UnityEngine;

namespace lorriMex
{
  public abstract class SceneBehaviour : MonoBehaviour
  {    
    [HeaderAttribute("▼ SceneBehaviour")]
    public CanvasGroup hideCanvas;                  // 非表示している間は処理しない.

    [HideInInspector] public bool bBusy = false;    // ビジー中.

    // プレハブ関係
    private ScenePrefab m_ScenePrefab = null;

    /// <summary>
    /// Prefabを作成したかどうか
    /// </summary>
    private bool m_IsCreateScenePrefab = false;


    // 継承先で実装必須
    public abstract void CreateScenePrefab(); // 継承元でAwake内で呼んで下さい.    
    public abstract IEnumerator Scene_IInit();
    public abstract IEnumerator Scene_IDestroy();
    public abstract void Scene_Update();

    protected virtual string GetScenePrefabName()
    { 
      return "";
    }

    /// <summary>
    /// Scenes start hidden: the game object is deactivated and hideCanvas is faded to 0 until
    /// something shows them.
    /// </summary>
    protected void Awake()
    {
      SetGameObjectActive(false);
      SetCanvasGroupAlpha(false);
    }

    public void SetGameObjectActive( bool _flag )
    {
      if (this.gameObject != null)
      {
        RLib.SetSelfActive(this.gameObject, _flag);
      }
    }

    public void SetCanvasGroupAlpha(bool _flag)
    {
      if (hideCanvas != null)
      {
        hideCanvas.alpha = _flag ? 1 : 0;
      }
    }
    public bool IsCreatedScenePrefab()
    {
      return m_IsCreateScenePrefab;
    }

    /// <summary>
    /// シーン名からプレハブ名を作成して、シーンのプレハブを作成する.
    /// 
    /// 全シーンAwakeで実行する.
    /// </summary>    
    protected ScenePrefab _CreateScenePrefab()
    {      
      // 重複チェック
      string sceneName = GetScenePrefabName();
      // The prefab is loaded at most once per object. The guard skips when a prefab is already
      // held, when GetScenePrefabName returns its default empty string, or after a successful
      // load. A failed load leaves the flag false, so a later call retries. hideCanvas must be
      // assigned, because the instance is parented under its transform.
      if (m_ScenePrefab == null && !string.IsNullOrEmpty(sceneName) && !m_IsCreateScenePrefab)
      {
        // Assets/AssetBundle/UIPrefab/Scenes/ 以下に.
        // シーン名.prefabとつけたプレハブが存在する場合に読み込まれる.
        string PrefabPath = Sbt.i + "Assets/AssetBundle/UIPrefab/Scenes/" + sceneName + ".prefab";

        // 各種類でSceneと同名のPrefabがいると. ScenePrefabを作成.
        GameObject scene_prefab = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Create(PrefabPath, "prefabs", sceneName, hideCanvas.transform);

        if (scene_prefab == null)
        {
          UnityEngine.Debug.LogError("シーンプレハブの読み込みに失敗しました >> " + PrefabPath);
          return null;
        }
        // Prefabを持っている場合はそのオブジェクトを元に状態を作成する.
        m_ScenePrefab = scene_prefab.GetComponent<ScenePrefab>();
        m_IsCreateScenePrefab = true;
      }

      return m_ScenePrefab;
    }

    public void Scene_InitStart()
    {
      bBusy = true;
    }

    public void Scene_InitEnd()
    {
      bBusy = false;
    }

    public void Scene_ReleaseStart()
    {
      bBusy = true;
    }

    public void Scene_ReleaseEnd()
    {
      bBusy = false;
    }

    protected virtual void OnDestroy()
    {
      // ロードしていた場合は最後に開放しておく
      if (m_ScenePrefab != null )
      {
        RLib.Destroy( m_ScenePrefab, 0 );
        m_ScenePrefab = null;
      }
    }
  }
}
