/*
 * Switches between SceneBehaviour instances kept in an array indexed by eSceneLabel. ChangeScene
 * and ReStartScene only record the requested label. UpdateState, called repeatedly, does the work:
 * it waits while the initializing or releasing scene is busy, releases the active scene through
 * its Scene_IDestroy coroutine, and starts the next scene's Scene_IInit. Otherwise it calls
 * Scene_Update on the active scene. Coroutines run on this manager, and Initialize must supply the
 * array before any label lookup.
 */
using UnityEngine;

namespace lorriMex
{
  /// <summary>
  /// シーン遷移管理クラス.
  /// 最初のほうで作ってしまった.
  /// </summary>
  [System.Serializable]
  public class SceneBehaviourManager : SingletonMonoBehaviour<SceneBehaviourManager>
  {
    /// <summary>
    /// The array is indexed by (int)eSceneLabel, so it needs a slot for every label used. A null
    /// slot marks a label with no scene.
    /// </summary>
    private SceneBehaviour[] m_SceneList = null;

    //-----------------------------------
    // 遷移用ステート.
    //-----------------------------------
    private SceneBehaviour m_ActiveScene = null;                  // 現在の AnimationState

    private SceneBehaviour m_InitializeScene = null;              // 中で遷移待機中の AnimationState    

    private SceneBehaviour m_DestroyScene = null;                 //    

    private eSceneLabel m_NowSceneLabel = eSceneLabel.None;       // 適用中のステート

    private eSceneLabel m_NextSceneLabel = eSceneLabel.None;      // 次に遷移するシーンのラベル

    private bool m_ReStart = false;                               // 再生成

    private bool m_CrossChange = false;                           // trueの場合、この状態が終わるのを待つ必要がない(例：ポップアップ遷移の)

    private bool m_UpdateEnable = false;                          // Updateを動作させてよいか.

    public void Initialize(SceneBehaviour[] scene_list)
    {
      m_SceneList = scene_list;
      m_ActiveScene = null;
      m_InitializeScene = null;
      m_DestroyScene = null;
    }
    
    public eSceneLabel GetNowSceneLabel()
    {
      return m_NowSceneLabel;
    }

    public eSceneLabel GetNextSceneLabel()
    {
      return m_NextSceneLabel;
    }

    public SceneBehaviour GetSceneBehaviour(eSceneLabel _label)
    {
      return m_SceneList[(int)_label];
    }

    /// <summary>
    /// ビジー中かを取得する。
    /// Release、Initialize、Update中のいずれかの場合はtrueを返す。(※引数でのシーン遷移中もアクティブなシーンが動作しているためtrueを返す)
    /// </summary>
    public bool IsBusy()
    {
      // A busy flag on any of the three tracked scenes counts, including the active scene's own
      // work between transitions.
      if( m_InitializeScene != null && m_InitializeScene.bBusy )
      {
        return true;
      }
      if( m_DestroyScene != null && m_DestroyScene.bBusy )
      {
        return true;
      }
      if( m_ActiveScene != null && m_ActiveScene.bBusy )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// シーン遷移の順序
    /// SceneBehaviour.CreateScenePrefab
    /// ChangeScene
    ///   IsBusy
    ///   SceneBehaviour.Scene_IDestroy
    ///   SceneBehaviour.Scene_IInit
    ///   IsBusy
    /// SceneBehaviour.Scene_update
    /// </summary>
    /// <param name="_scene_label">シーン名</param>
    public void CreateScenePrefab(eSceneLabel _scene_label)
    {
      if (m_SceneList[(int)_scene_label] != null)
      {
        m_SceneList[(int)_scene_label].CreateScenePrefab();
      }
    }

    /// <summary>
    /// シーンの表示状態をON/OFF
    /// </summary>
    /// <param name="_scene_label">シーン名</param>
    /// <param name="_flag">スイッチ</param>
    public void SetObjectActive( eSceneLabel _scene_label, bool _flag )
    {
      if (m_SceneList[(int)_scene_label] != null)
      {
        m_SceneList[(int)_scene_label].SetGameObjectActive( _flag );
      }
    }

    /// <summary>
    /// シーンの遷移
    /// </summary>
    /// <param name="_scene_label">シーン名</param>
    /// <param name="_cross_change">trueの場合、現在のシーンの開放中でも次のシーンに遷移する.</param>
    public void ChangeScene(eSceneLabel _scene_label, bool _cross_change = true, bool loading_view = true)
    {
      // 遷移中
      if ( IsBusy() )
      {
        // Each busy scene is logged, and then the request is dropped rather than queued.
        if (m_InitializeScene != null && m_InitializeScene.bBusy)
        {
          Debug.LogError("Initialize 中にシーンを変更しようとしました::" + _scene_label + "");
        }
        if (m_DestroyScene != null && m_DestroyScene.bBusy)
        {
          Debug.LogError("Destroy 中にシーンを変更しようとしました::" + _scene_label + "");
        }
        if (m_ActiveScene != null && m_ActiveScene.bBusy)
        {
          Debug.LogError("処理中にシーンを変更しようとしました::" + _scene_label + "");
        }
        return;
      }

      // 中身がないシーンラベルの参照
      if (m_SceneList[(int)_scene_label] == null)
      {
        Debug.LogWarning("中身が無いシーンに遷移しようとしました::" + _scene_label);
        return;
      }

      Scene_System_Behaviour.R.SetLoadingMode(loading_view,true);

      // 初回遷移
      m_UpdateEnable = false;
      m_ReStart = false;
      m_CrossChange = _cross_change;
      m_NextSceneLabel = _scene_label;
    }

    /// <summary>
    /// 現在動作中のシーンを再取得する.
    /// </summary>
    public void ReStartScene()
    {
      // Makes UpdateState release and re-initialize the current scene even though its label is
      // unchanged. Cross change is off, so the release finishes before the init starts.
      m_ReStart = true;
      m_CrossChange = false;
      m_NextSceneLabel = m_NowSceneLabel;
    }

    /// <summary>
    /// モジュールの状態の確認・遷移ができるタイミングなら遷移.
    /// </summary>
    public void UpdateState()
    {
      // 初期化中状態なら実行しない
      if (m_InitializeScene != null)
      {
        // Returns while Scene_IInit is still running. Once bBusy clears, the slot is freed and
        // Scene_Update is enabled for the new scene.
        if (m_InitializeScene.bBusy)
        {
          return;
        }
        m_InitializeScene = null;

        // 変更先の処理
        m_UpdateEnable = true;
      }

      if (m_DestroyScene != null)
      {
        // A non-cross change stops here on each call until Scene_IDestroy clears bBusy, so the
        // next scene starts only after the old one has been released.
        if (m_DestroyScene.bBusy)
        {
          return;
        }
        m_DestroyScene = null;
      }

      // Entered for a new label or a restart. Only labels strictly between None and Max are
      // accepted. After a switch the next label is reset to None, so this block does nothing until
      // another request arrives.
      if (m_NextSceneLabel != m_NowSceneLabel || m_ReStart)
      {
        // 有効な STATEのラベルかどうか 

        // NOTE 0番目はNONEラベルが使われている。
        // enumの個数を取得して、ゼロだった場合以下の条件式が壊れる要因となる.
        // getするときは0にしないであげる。
        if( (int)eSceneLabel.None < (int)m_NextSceneLabel &&
            (int)m_NextSceneLabel < (int)eSceneLabel.Max )
        {

          // 適用中のステートがあったら、開放
          if (m_ActiveScene != null)
          {
            // 最後の処理
            m_DestroyScene = m_ActiveScene;
            // For example, with scene A active and ChangeScene(B, false), this call releases A and
            // returns. Later calls wait at the destroy check until A clears bBusy, then start B.
            // With cross change, B's init starts in this same call while A is still releasing.
            m_DestroyScene.Scene_ReleaseStart();
            StartCoroutine( m_DestroyScene.Scene_IDestroy() );
            m_ActiveScene = null;

            // CrossChangeの場合はDestroyせずに次へ.
            if (m_CrossChange == false)
            {
              return;
            }
          }

          // 適用予定のステートの初期化.
          m_ActiveScene = m_SceneList[(int)m_NextSceneLabel];
          // The new scene is both active and initializing. Scene_InitStart sets bBusy before the
          // coroutine starts, so IsBusy reports true at once.
          m_InitializeScene = m_SceneList[(int)m_NextSceneLabel];          
          m_InitializeScene.Scene_InitStart();
          StartCoroutine( m_InitializeScene.Scene_IInit() );
          m_ReStart = false;

          // 適用シーンのラベルを変える
          m_NowSceneLabel = m_NextSceneLabel;
          m_NextSceneLabel = eSceneLabel.None;
          return;
        }
      }

      // Scene_Update runs only after a finished initialization has set m_UpdateEnable.
      if ((int)eSceneLabel.None <= (int)m_NowSceneLabel && (int)m_NowSceneLabel < (int)eSceneLabel.Max && m_ActiveScene != null )
      {
        if( m_UpdateEnable)
        {
          // 適用用のステートの更新
          m_ActiveScene.Scene_Update();
        }
      }
    }
  }
}
