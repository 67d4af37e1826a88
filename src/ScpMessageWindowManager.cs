/*
 * Gives one access point to the scenario message layer. It owns a canvas group that fades the
 * whole layer, the message and prologue windows, the bust-up controller, an event fade image and a
 * tap-wait indicator. Most methods pass straight through to the matching controller. Initialize
 * runs once: it initialises both window controllers, then hides everything. Taps use a stored
 * callback: TapWaitStart stores it and fades the indicator in, OnTap calls it, and TapWaitEnd
 * clears it and fades the indicator out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using lorriMex;

/**
 * メッセージウィンドウのマネージャクラス.
 */
public class ScpMessageWindowManager : SingletonMonoBehaviour<ScpMessageWindowManager>
{
    //  全体
    /// <summary>	全体を消すオブジェクト</summary>
    [SerializeField]
    private CanvasGroup m_HideObject;
    [SerializeField]
    private ScpMessageWindowController m_MessageCon;
    [SerializeField]
    private ScpPrologueWindowController m_PrologueCon;
    [SerializeField]
    private ScpBustupController m_BustupCon;
    [SerializeField]
    private Image m_EventFadeImage;
    [SerializeField]
    private UIAnimation m_KeyWaitObject;

    /// <summary>
    /// The callback OnTap runs. It is null outside a tap wait, and taps are then ignored.
    /// </summary>
    private Action m_TapCallback;

    /// <summary>
    /// Makes Initialize run only once; OnSelfAwake calls it, and later calls do nothing.
    /// </summary>
    private bool m_Initialized = false;

    protected override void OnSelfAwake()
    {
        //	初期化
        Initialize();
    }

    public void Initialize()
    {
        //	初期化済み
        if (m_Initialized == true) return;
        m_Initialized = true;

        //	全体
        m_MessageCon  .Initialize();
        m_PrologueCon .Initialize();
        // The event fade image starts disabled, so no tint shows until SetEventFadeImage is
        // called.
        ClearEventFadeImage();

        SetActive(false);
    }

    public GameObject GetHideObject()
    {
        // Returns the GameObject that holds the canvas group, not either window's own root.
        return m_HideObject.gameObject;
    }

    public void SetActive(bool flag)
    {
        //	全体
        m_HideObject.alpha = (flag) ? 1 : 0;

        // Showing only restores the alpha; each window still needs SetMessage or SetPrologue to
        // appear. Hiding also hides both windows, and in the message window it stops any pending
        // open or close coroutine.
        if ( flag == false )
        {
            m_MessageCon  .SetActive(flag);
            m_PrologueCon .SetActive(flag);
        }
    }

    public void SetEventFadeImage(int r, int g, int b, float a)
    {
        // The colour components go to RLib.NewColor unchanged. Without an assigned fade image, the
        // call does nothing.
        if( m_EventFadeImage != null )
        {
            m_EventFadeImage.enabled = true;
            m_EventFadeImage.color = RLib.NewColor(r, g, b, a);
        }
    }

    public void ClearEventFadeImage()
    {
        if( m_EventFadeImage != null )
        {
            m_EventFadeImage.enabled = false;
        }
    }

    public bool IsMessageLastIndex()
    {
        return m_MessageCon.IsLastIndex();
    }

    public void SetMessageTypingSkip( bool _flag )
    {
        m_MessageCon.SetTypingSkip( _flag );
    }

    public void KeyWaitEndAnimation()
    {
        // Each window fades its key-wait icon out only if the icon is in its fade-in state, so
        // calling this while the icons are hidden does nothing.
        m_MessageCon .KeyWaitEndAnimation();
        m_PrologueCon.KeyWaitEndAnimation();
    }

    public void SetMessage(string label_name, rLanguageText message, rLanguageText name_text)
    {
        // label_name is passed through, but the message window controller does not read it.
        m_MessageCon.SetMessageText(label_name, message, name_text);
    }

    public void CloseMessage(bool animation_skip = false)
    {
        // The default false plays the exit animation before hiding; true hides the window at once.
        m_MessageCon.CloseMessage(animation_skip);
    }

    public bool IsMessageAnimation()
    {
        return m_MessageCon.IsAnimation();
    }

    public void SetPrologue(string label_name, rLanguageText message)
    {
        m_PrologueCon.SetPrologue(label_name, message);
    }

    public void ClosePrologue(bool animation_skip = false)
    {
        m_PrologueCon.ClosePrologue(animation_skip);
    }

    public bool IsPrologueAnimation()
    {
        return m_PrologueCon.IsAnimation();
    }

    public void DeleteObject(eScpBustupDirect direct)
    {
        m_BustupCon.DeleteObject(direct);
    }

    public void DeleteObject()
    {
        m_BustupCon.DeleteObject();
    }

    public void SetBustup(eScpBustupDirect direct, BustupLabel bustupLabel, int faceNo, bool animation_skip)
    {
        m_BustupCon.SetBustup(direct, bustupLabel, faceNo, animation_skip);
    }

    public void SetEndAnimation(eScpBustupDirect direct, bool animation_skip = false)
    {
        m_BustupCon.SetEndAnimation(direct, animation_skip);
    }

    public bool IsBustUpAnimation(eScpBustupDirect direct)
    {
        return m_BustupCon.IsBustUpAnimation(direct);
    }

    public bool IsChange()
    {
        return m_BustupCon.IsChange();
    }

    public void SetFaceNo(eScpBustupDirect direct, int faceNo)
    {
        m_BustupCon.SetFaceNo(direct, faceNo);
    }

    public void SetColor(eScpBustupDirect direct, Color color)
    {
        m_BustupCon.SetColor(direct, color);
    }

    public Color GetColor(eScpBustupDirect direct)
    {
        return m_BustupCon.GetColor(direct);
    }

    public void TapWaitStart(Action callback)
    {
        // A second TapWaitStart replaces the stored callback and starts the fade-in again.
        this.m_TapCallback = callback;
        m_KeyWaitObject.StartAnimation(eUIAnimation.ALPHA_IN);
    }

    public void TapWaitEnd()
    {
        m_TapCallback = null;
        // From ALPHA_IN the indicator fades out normally. From NONE the fade-out is started and
        // skipped at once. Any other type, such as an ALPHA_OUT already running, is left alone.
        if (m_KeyWaitObject.GetAnimationType() == eUIAnimation.ALPHA_IN)
        {
            m_KeyWaitObject.StartAnimation(eUIAnimation.ALPHA_OUT);
        }
        else if (m_KeyWaitObject.GetAnimationType() ==  eUIAnimation.NONE )
        {
            m_KeyWaitObject.StartAnimation(eUIAnimation.ALPHA_OUT).Skip();    
        }
        
    }

    public void OnTap()
    {
        // Taps before TapWaitStart or after TapWaitEnd do nothing. The callback is not cleared
        // here, so repeated taps call it again until TapWaitEnd.
        if (m_TapCallback != null)
        {
            m_TapCallback();
        }
    }
}
