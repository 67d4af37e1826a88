/*
 * Base class for one step driven by SeqManager, with subclasses registering their handlers through
 * RegistPhase. Seq_Start_Start and Seq_End_Start set the busy flag. The base Seq_IStart and
 * Seq_IEnd coroutines then run every registered start or end handler in registration order and
 * clear the flag, which is what SeqManager waits on. Seq_Update polls the update handlers, and
 * KeyAnnounceUpdate rebuilds the key announcement from the announce handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace lorriMex
{
  public abstract class SeqBase
  {
    protected delegate IEnumerator Delegate_Action();
    protected delegate bool Delegate_Update();

    private bool m_Busy;
    private int m_Phase;
    private List<Delegate_Update> m_UpdateList = new List<Delegate_Update>();
    private List<Action> m_KeyAnnounceUpdateList = new List<Action>();
    private List<Delegate_Action> m_SeqStartList = new List<Delegate_Action>();
    private List<Delegate_Action> m_SeqEndList = new List<Delegate_Action>();

    public SeqBase()
    {
      m_Phase = 0;
      m_Busy = false;
    }

    protected void SetPhase(int no)
    {
      m_Phase = no;
    }
    protected virtual int GetPhase()
    {
      return m_Phase;
    }

    /// <summary>
    /// Each non-null handler is added to its list only once. Delegate equality compares target and
    /// method, so registering the same method again from another phase adds nothing.
    /// </summary>
    protected void RegistPhase(Delegate_Action seq_start, Action key_announce, Delegate_Update update, Delegate_Action seq_end = null)
    {
      if (key_announce != null && !m_KeyAnnounceUpdateList.Contains(key_announce))
      {
        m_KeyAnnounceUpdateList.Add(key_announce);
      }
      if (update != null && !m_UpdateList.Contains(update))
      {
        m_UpdateList.Add(update);
      }
      if (seq_start != null && !m_SeqStartList.Contains(seq_start))
      {
        m_SeqStartList.Add(seq_start);
      }
      if( seq_end != null && !m_SeqEndList.Contains( seq_end ) )
      {
        m_SeqEndList.Add( seq_end );
      }
    }

    public bool IsBusy()
    {
      return m_Busy;
    }

    // 関数名に使うのでこれ以上文字が使えない
    // New_○○○　はNG
    private string GetClassName()
    {
      return ToString();
    }

    protected virtual string GetPhaseName( int no )
    {
      return SingletonMonoBehaviour<GlobalParam>.I.GetIntString( no );
    }

    public virtual IEnumerator Senece_IAwake()
    {
      yield break;
    }

    public virtual IEnumerator Senece_IDestroy()
    {
      yield break;
    }

    public void Seq_Start_Start()
    {
      m_Busy = true;
    }
    public virtual IEnumerator Seq_IStart()
    {
      yield return Seq_Start_IEnd();
    }
    public IEnumerator Seq_Start_IEnd()
    {
      for( int qi = 0; qi < m_SeqStartList.Count; qi++ )
      {
        yield return m_SeqStartList[ qi ]();
      }
      m_Busy = false;
    }

    public void Seq_End_Start()
    {
      m_Busy = true;
    }
    public virtual IEnumerator Seq_IEnd()
    {
      yield return Seq_End_IEnd();
    }
    public IEnumerator Seq_End_IEnd()
    {
      for( int qi = 0; qi < m_SeqEndList.Count; qi++ )
      {
        yield return m_SeqEndList[qi]();
      }
      m_Busy = false;
    }

    public virtual void Seq_Update()
    {
      Seq_ListUpdate();
    }

    protected void Seq_ListUpdate()
    {
      // Handlers are polled in order, and the first one that returns true stops the rest for this
      // call. For example, with three handlers, if the second returns true the third is not
      // called.
      for (int qi = 0; qi < m_UpdateList.Count; qi++)
      {
        if ( m_UpdateList[qi]() )
        {
          return;
        }
      }
    }

    protected void KeyAnnounceUpdate()
    {
      // Every announce handler runs between InitInfo and StartAnimation, so all their changes land
      // after the reset and before the animation starts.
      SingletonMonoBehaviour<UIKeyAnnounce>.I.InitInfo(true, false);
      {
        for (int qi = 0; qi < m_KeyAnnounceUpdateList.Count; qi++)
        {
          m_KeyAnnounceUpdateList[qi]();
        }
      }
      SingletonMonoBehaviour<UIKeyAnnounce>.I.StartAnimation();
    }
  }
}
