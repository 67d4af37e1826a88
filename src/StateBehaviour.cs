//------------------------------------
//	ステートビヘイビア
//------------------------------------
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using UnityEngine.UI;

/// <summary>
/// シーン中のStateの抽象クラス(というか、コンポーネント共通部)
/// </summary>
public class StateBehaviour : MonoBehaviour
{
	/// <summary>
	/// SetActive and SetAlpha act only through this group and do nothing when it is null.
	/// </summary>
	public CanvasGroup hideCanvas;

	//	プロパティ
	private GameObject m_CreateObject;
	
	void Awake()
	{
		SetActive( false ) ;
	}
	/// <summary>
	/// Busy flag. The manager sets it to true before starting Initialize or DestroyState as a
	/// coroutine, and that coroutine must set it back to false. Until it does,
	/// StateBehaviourManager.UpdateState returns early every frame.
	/// </summary>
	virtual public bool IEnumeratorWait { get; set; }


	/// <summary>
	/// プレファブの作成用
	/// </summary>
	/// <returns>The prefab.</returns>
	virtual public GameObject CreatePrefab()
	{
		return null ;
	}


	/// <summary>
	/// プレファブの登録(オブジェクトの破棄時に自動で非表示にしてくれる)
	/// </summary>
	public void SetCreateObject(GameObject go )
	{
		m_CreateObject = go ;
	}
	/// <summary>
	/// 破棄時
	/// </summary>
	void OnDestroy()
	{
		DestroyCreateObject();
	}


	/// <summary>
	/// 手動で生成したプレファブ削除
	/// </summary>
	public void DestroyCreateObject()
	{
		if ( m_CreateObject != null )
		{
			// The registered object is hidden, not destroyed, and then forgotten.
			if(m_CreateObject.activeSelf )
			{
				m_CreateObject.SetActive(false);
			}
			m_CreateObject = null ;
		}
	}

	/// <summary>
	/// 手動で生成したプレファブの描画
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetCreateObjectActive(bool flag)
	{
		if(m_CreateObject != null 
			&& m_CreateObject.activeSelf != flag)
		{
			m_CreateObject.SetActive(flag);
		}
	}
	
	//-------------------------------------------------------------
	//	アクティブ設定
	//-------------------------------------------------------------
	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetActive( bool flag )
	{
		if ( hideCanvas != null )
		{
			hideCanvas.alpha = flag ? 1 : 0 ;
			hideCanvas.blocksRaycasts = flag ;
			
			if ( hideCanvas.gameObject.activeSelf != flag )
			{
				hideCanvas.gameObject.SetActive( flag ) ;
			}
		}
	}

	protected void SetAlpha(float alpha)
	{
		if(hideCanvas != null)
		{
			this.hideCanvas.alpha = alpha;
		}
	}

	virtual public void InitializeParam(){}
	/// <summary>
	/// Overrides must clear IEnumeratorWait when they finish, as this base does.
	/// </summary>
	virtual public IEnumerator Initialize()
	{
		IEnumeratorWait = false ;
		yield break;
	}


	virtual public void UpdateState()
	{
	}
	
	
	/// <summary>
	/// The base teardown hides the canvas before clearing the busy flag, and overrides must still
	/// clear IEnumeratorWait.
	/// </summary>
	virtual public IEnumerator DestroyState()
	{
		SetActive(false);

		IEnumeratorWait = false ;
		yield break ;
	}
	
}

/// <summary>
/// Runs one active StateBehaviour from m_StateList. ChangeState only records the requested index.
/// UpdateState, called once per frame, starts the outgoing state's DestroyState and the incoming
/// state's Initialize as coroutines on GameSystem, waits on each one's IEnumeratorWait, and
/// otherwise forwards UpdateState to the active state.
/// </summary>
[System.Serializable]
public class StateBehaviourManager
{
	public StateBehaviour[] m_StateList;
	
	//	制御用
	private StateBehaviour m_ActiveState;
	/// <summary>
	/// Stays non-null until a later UpdateState sees that this state's IEnumeratorWait is false.
	/// </summary>
	private StateBehaviour m_InitializeState;
	private StateBehaviour m_DestroyState;
	
	/// <summary>
	/// Requested index. -1 means none, and UpdateState ignores any index outside m_StateList.
	/// </summary>
	private int m_SetStateID = -1;
	private int m_ActiveStateID = -1;
	/// <summary>
	/// Forces the current state to be torn down and initialized again even when the index is
	/// unchanged.
	/// </summary>
	private bool m_ReStart;
	
	/// <summary>
	/// 前のStateの破棄を待たずに次のStateを開始するか
	/// </summary>
	private bool m_CrossChange;
	
	/// <summary>
	/// ステートパターンの初期化
	/// </summary>
	public void Initialize()
	{
		m_ActiveState = null ;
		m_InitializeState = null ;
		m_DestroyState = null ;
		
		for (int i = 0 ; i < m_StateList.Length ; i++ )
		{
			if ( m_StateList[i] == null )
			{
				continue ;
			}
			//	各Stateの生成
			
			m_StateList[i].InitializeParam();
			m_StateList[i].SetActive(false);
		}
	}
	
	public int GetNowState()
	{
		return m_ActiveStateID;
	}
	
	/// <summary>
	/// True while any tracked state's coroutine has not yet cleared its flag.
	/// </summary>
	public bool GetBusy()
	{
		if ( m_InitializeState != null )
		{
			if ( m_InitializeState.IEnumeratorWait == true)
			{
				return true ;
			}
		}
		if ( m_DestroyState != null )
		{
			if ( m_DestroyState.IEnumeratorWait == true )
			{
				return true ;
			}
		}
		if ( m_ActiveState != null )
		{
			if ( m_ActiveState.IEnumeratorWait == true )
			{
				return true ;
			}
		}
		
		return false ;
	}
	
	/// <summary>
	/// Stateの切り替え要請
	/// </summary>
	public void ChangeState(int state_id ,bool cross_change = true)
	{
		// This only logs an error. The request is still recorded below.
		if ( GetBusy() == true )
		{
			Debug.LogError( "Initialize か DestroyState 中にStateを変更しようとしました" );
		}
		
		m_SetStateID = state_id;
		m_ReStart = false ;
		
		m_CrossChange = cross_change;
	}
	public void ReStartState()
	{
		m_ReStart = true ;
		// A restart always waits for the old teardown to finish before initializing again.
		m_CrossChange = false ;
	}

	public int GetStateBehaviourNum()
	{
		return m_StateList.Length;
	}
	public StateBehaviour GetStateBehaviour( int no )
	{
		return m_StateList[no];
	}
	
	/// <summary>
	/// コンポーネントを貼り付けているオブジェクトのOnUpdateから呼んでください
	/// </summary>
	public void UpdateState()
	{
		//	破棄処理
		if ( m_DestroyState != null )
		{
			//	破棄が終わるまで待つ
			if ( m_DestroyState.IEnumeratorWait == true )
			{
				// While teardown runs, nothing else happens, including the active state's
				// UpdateState.
				return ;
			}
			m_DestroyState = null ;
		}
		
		//	初期化処理
		if ( m_InitializeState != null )
		{
			if ( m_InitializeState.IEnumeratorWait == true )
			{
				return ;
			}
			
			m_InitializeState = null ;
		}
		
		//	ステートの切り替え
		if( m_SetStateID != m_ActiveStateID || m_ReStart == true )
		{
			//	有効なステートか
			if( m_SetStateID >= 0 && m_SetStateID < m_StateList.Length  )
			{
				//	デストロイ実行
				if ( m_ActiveState != null )
				{
					// Example with cross change off: on frame 1 the old state's DestroyState
					// starts and UpdateState returns. Later frames return at the destroy wait
					// until it clears, then the new state's Initialize starts, and only after that
					// clears does the new state's UpdateState run.
					m_DestroyState = m_ActiveState ;
					m_DestroyState.IEnumeratorWait = true ;
					
					GameSystem.I.StartCoroutine( m_DestroyState.DestroyState() );
					
					m_ActiveState =	null ;
					
					//	重ねる切り替えの場合は続行
					if ( m_CrossChange == false )
					{
						// With cross change on, the new state's Initialize starts in the same
						// frame as the old state's teardown.
						return ;
					}
				}
				
				//	切り替え実行
				{
					m_ActiveState = m_StateList[ m_SetStateID ] ;
					m_InitializeState = m_ActiveState ;
					m_InitializeState.IEnumeratorWait = true ;

					GameSystem.I.StartCoroutine( m_InitializeState.Initialize() );
					
					m_ReStart = false ;
					
					//	アクティブなステートを有効に
					m_ActiveStateID = m_SetStateID ;
					// Returning here means the new state's UpdateState first runs on a frame after
					// its Initialize has cleared the flag.
					return ;
				}
			}
		}
		
		//	状態更新
		if( m_StateList != null && m_ActiveStateID >= 0 && m_ActiveStateID < m_StateList.Length )
		{
			if ( m_StateList[m_ActiveStateID] != null )
			{
				m_StateList[m_ActiveStateID].UpdateState();
			}
		}
	}
	
	/// <summary>
	/// Stateの中で手動生成したプレファブを終了時に削除
	/// </summary>
	public void DestroyCreateObject()
	{
		// Hides any object that a state registered through SetCreateObject.
		for (int i = 0 ; i < m_StateList.Length ; i++ )
		{
			if ( m_StateList[i] == null )
			{
				continue ;
			}
			
			m_StateList[i].DestroyCreateObject();
		}
	}
}
