/*
 * Runs a set of SeqBase steps looked up by seqID and switches between them the same way
 * SceneBehaviourManager switches scenes. ChangeSeq records the requested id. UpdateSeq, called
 * repeatedly by the owner, waits for the starting or ending step to clear its busy flag, ends the
 * active step and starts the next through Seq_IStart. Otherwise it calls Seq_Update on the active
 * step. Coroutines run on the SceneBehaviour passed to Senece_IAwake, which must be called before
 * the first switch.
 */
using System.Collections;
using UnityEngine;

namespace lorriMex
{
  public class SeqManager
  {
    public SeqInfo[] m_SeqList;

    //-----------------------------------
    // 遷移用ステート.
    //-----------------------------------
    private SeqBase m_ActiveSeq = null;                             // 現在の AnimationState

    private SeqBase m_InitializeSeq = null;                         // 中で遷移待機中の AnimationState

    private SeqBase m_ReleaseSeq = null;                            //

    private int m_NextSeqID = -1;

    private int m_ActiveSeqID = -1;

    private bool m_CrossChange = false;                             // trueの場合、この状態が終わるのを待つ必要がない(例：ポップアップ遷移の)

    private string m_ClassName = "SeqManager";

    private SceneBehaviour m_SceneBehaviour = null;

    public SeqManager(string class_name, params SeqInfo[] _seq_array)
    {
      m_SeqList = _seq_array;
      m_ClassName = class_name;
      // The constructor resets state with no owner, so there is nothing to start coroutines on
      // until Senece_IAwake supplies one.
      _Initialize(null);
    }

    public IEnumerator Senece_IAwake(SceneBehaviour _SceneBehaviour)
    {
      _Initialize(_SceneBehaviour);
      if( m_SeqList == null || m_SeqList.Length <= 0 )
      {
        yield break;
      }
      // Each step's Senece_IAwake runs to completion, in array order, before the next one begins.
      for (int i = 0; i < m_SeqList.Length; ++i)
      {
        if (m_SeqList[i].seq != null)
        {
          yield return m_SeqList[i].seq.Senece_IAwake();
        }
      }
    }

    private void _Initialize(SceneBehaviour _SceneBehaviour)
    {
      m_ActiveSeqID = -1;
      m_NextSeqID = -1;
      m_CrossChange = false;
      m_ActiveSeq = null;
      m_InitializeSeq = null;
      m_ReleaseSeq = null;
      m_SceneBehaviour = _SceneBehaviour;
    }

    public IEnumerator Senece_IDestroy()
    {
      if (m_SeqList == null || m_SeqList.Length <= 0)
      {
        yield break;
      }
      for (int qi = 0; qi < m_SeqList.Length; qi++)
      {
        if (m_SeqList[qi].seq != null)
        {
          yield return m_SeqList[qi].seq.Senece_IDestroy();
        }
      }
    }

    public int GetActiveSeqID()
    {
      return m_ActiveSeqID;
    }

    public SeqBase GetSeq( int _id )
    {
      if( m_SeqList == null || m_SeqList.Length <= 0)
      {
        return null;
      }
      // Linear search; when ids are duplicated, the first array entry wins.
      for (int qi = 0; qi < m_SeqList.Length; qi++)
      {
        if (m_SeqList[qi].seqID == _id)
        {
          return m_SeqList[qi].seq;
        }
      }
      return null;
    }

    public string GetSeqName(int _id)
    {
      if (m_SeqList == null || m_SeqList.Length <= 0)
      {
        return "NONE";
      }
      for (int qi = 0; qi < m_SeqList.Length; qi++)
      {
        if (m_SeqList[qi].seqID == _id)
        {
          return m_SeqList[qi].seqName;
        }
      }
      return "NONE";
    }
    
    public bool IsBusy()
    {
      if( m_InitializeSeq != null && m_InitializeSeq.IsBusy() )
      {
        return true;
      }
      if( m_ReleaseSeq != null && m_ReleaseSeq.IsBusy() )
      {
        return true;
      }
      if( m_ActiveSeq != null && m_ActiveSeq.IsBusy() )
      {
        return true;
      }
      return false;
    }

    public void ChangeSeq( int _seq_id, bool _cross_change = false )
    {
      // A busy state only logs an error here. The new id is still recorded and takes effect once
      // UpdateSeq finds nothing busy.
      if (IsBusy() )
      {
        Debug.LogError("Initialize か DestroyState 中にStateを変更しようとしました");
      }
      m_NextSeqID = _seq_id;
      m_CrossChange = _cross_change;
    }

    public void UpdateSeq()
    {
      // 初期化中状態なら実行しない
      if (m_InitializeSeq != null)
      {
        if (m_InitializeSeq.IsBusy())
        {
          return;
        }
        m_InitializeSeq = null;
      }

      if (m_ReleaseSeq != null)
      {
        if (m_ReleaseSeq.IsBusy())
        {
          return;
        }
        m_ReleaseSeq = null;
      }

      // Negative ids, including the -1 reset value, never start a step. An id with no matching
      // entry is ignored, and the active step keeps updating. After a switch the two ids are
      // equal, so this block stays idle until ChangeSeq asks for another id.
      if ( m_NextSeqID != m_ActiveSeqID && 0 <= m_NextSeqID )
      {
        SeqBase seq = GetSeq( m_NextSeqID );
        if ( seq != null )
        {
          // 適用中のステートがあったら、開放
          if (m_ActiveSeq != null)
          {
            // 最後の処理
            m_ReleaseSeq = m_ActiveSeq;
            m_ReleaseSeq.Seq_End_Start();
            // Without cross change, this returns after starting Seq_IEnd. The next step starts on
            // a later call, once the ending step is no longer busy.
            m_SceneBehaviour.StartCoroutine( m_ReleaseSeq.Seq_IEnd() );
            m_ActiveSeq = null;

            // CrossChangeの場合はDestroyせずに次へ.
            if (m_CrossChange == false)
            {
              return;
            }
          }

          // 適用予定のステートの初期化.
          m_ActiveSeq = seq;
          m_InitializeSeq = seq;

          m_InitializeSeq.Seq_Start_Start();
          m_SceneBehaviour.StartCoroutine( m_InitializeSeq.Seq_IStart() );

          // 適用シーンのラベルを変える
          m_ActiveSeqID = m_NextSeqID;
          return;
        }
      }
      
      if (m_SeqList != null && 0 <= m_ActiveSeqID && m_ActiveSeq != null)
      {
        // 適用用のSeqの更新
        m_ActiveSeq.Seq_Update();
      }
    }
  }
}
