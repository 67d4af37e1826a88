/*
 * Runs the dialogue message window. Showing a message starts a coroutine that first slides the
 * window in with MOVE_DOWN_IN, unless that is already its animation type. The coroutine then hands
 * the text to the TextTypingView and shows the name window only for a non-empty name. Closing runs
 * a coroutine that plays MOVE_DOWN_OUT and hides the root, or jumps to that result when skipped.
 * m_IEnumerator holds whichever open or close coroutine is pending, and each new request stops the
 * previous one first. IsAnimation and IsLastIndex read that field, so the window counts as busy
 * until the coroutine clears it.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using lorriMex;

public class ScpMessageWindowController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_HideObject;
    [SerializeField]
    private TextTypingView m_TextTypingView;
    /// <summary>	ウィンドウアニメーション </summary>
    [SerializeField]
    private UIAnimation m_UIAnimation;

    [SerializeField]
    private GameObject m_NameWindow;

    /// <summary>	名前　</summary>
    [SerializeField]
    private TextMeshProUGUI m_NameText;

    /// <summary>	ラベル名 </summary>
    [SerializeField]
    private TextMeshProUGUI m_LabelText;

    [SerializeField]
    private TextMeshProUGUI m_SizeText;

    /// <summary>
    /// Makes Initialize run its reset once, even though Awake and
    /// ScpMessageWindowManager.Initialize both call it.
    /// </summary>
    private bool m_Initialized;    
    /// <summary>
    /// The pending open or close coroutine, or null when idle. It is kept so the next request can
    /// stop it before starting its own.
    /// </summary>
    private IEnumerator m_IEnumerator;


    void Awake()
    {
        //	初期化
        Initialize();
    }

    public void Initialize()
    {
        if (m_Initialized) return;
        m_Initialized = true;

        //	テキスト初期化
        m_TextTypingView.ViewNumReset();
        // Null text leaves the typing view empty with nothing to reveal, and leaves it with no
        // size text.
        m_TextTypingView.SetText(null, null);
        WrappingText.ResetLanguageText(m_NameText, "");

        //	オフ
        m_LabelText.enabled = false;
        m_SizeText.enabled = false;
        SetActive(false);
    }

    public void SetActive(bool flag) 
    {
        RLib.SetSelfActive(m_HideObject, flag);
        RLib.SetSelfActive(m_NameWindow, flag);

        if( flag == false )
        {
            m_LabelText.enabled = false;
            m_SizeText.enabled = false;

            // Stopping here keeps an unfinished open coroutine from showing the name window again
            // after the window has been hidden.
            if (m_IEnumerator != null) StopCoroutine( m_IEnumerator );
            m_IEnumerator = null;
        }
    }

    public void SetMessageText(string label_name, rLanguageText message, rLanguageText name_text)
    {
        // The root is shown before the coroutine starts. CloseMessage returns early only while the
        // root is inactive, so a message that is still opening can already be closed.
        RLib.SetSelfActive(m_HideObject, true);

        if (m_IEnumerator != null) StopCoroutine( m_IEnumerator );
        m_IEnumerator = _SetMessageText(message, name_text);
        StartCoroutine(m_IEnumerator);
    }

    private IEnumerator _SetMessageText(rLanguageText message, rLanguageText name_text)
    {
        //	テキストの設定
        WrappingText.SetLanguageText(m_TextTypingView.GetTextMeshObject(), message, true);
        // Hides every character, so the new text does not appear in full before typing begins.
        m_TextTypingView.ViewNumReset();

        //	ウィンドウアニメーション
        if (m_UIAnimation.GetAnimationType() != eUIAnimation.MOVE_DOWN_IN)
        {
            m_TextTypingView.SetText(null, null);
            RLib.SetSelfActive(m_NameWindow, false);

            m_UIAnimation.StartAnimation(eUIAnimation.MOVE_DOWN_IN);
            yield return null;

            //	終わるのを待つ
            while (m_UIAnimation.IsAnimation()) yield return null;
        }

        //	テキストの設定
        m_TextTypingView.SetText(message, m_SizeText);
        m_TextTypingView.SetViewEnable(true);

        //	名前オフ
        RLib.SetSelfActive(m_NameWindow, !string.IsNullOrEmpty(name_text.Get()));
        WrappingText.SetLanguageText(m_NameText, name_text, true);

        //	空にして閉じる
        m_IEnumerator = null;
    }


    public void CloseMessage(bool animation_skip)
    {
        // A window that is already hidden has nothing to close, and its animations are left
        // untouched.
        if( m_HideObject.activeSelf == false ) return;


        if (animation_skip == false)
        {
            if (m_IEnumerator != null) StopCoroutine(m_IEnumerator);
            m_IEnumerator = _CloseMessage();
            StartCoroutine(m_IEnumerator);
        }
        else
        {
            // The exit animation is started and skipped at once, and the root is hidden in the
            // same frame.
            m_UIAnimation.StartAnimation(eUIAnimation.MOVE_DOWN_OUT).Skip();
            RLib.SetSelfActive(m_HideObject, false);
        }
    }

    private IEnumerator _CloseMessage()
    {
        // Only a window in its slid-in state plays the exit; in any other state the root is hidden
        // straight away.
        if (m_UIAnimation.GetAnimationType() == eUIAnimation.MOVE_DOWN_IN)
        {
            m_UIAnimation.StartAnimation(eUIAnimation.MOVE_DOWN_OUT);
            yield return null;

            //	終わるのを待つ
            while (m_UIAnimation.IsAnimation()) yield return null;
        }

        RLib.SetSelfActive(m_HideObject, false);
        m_IEnumerator = null;
    }

    public bool IsAnimation()
    {
        // A pending coroutine counts as animating, including the frames in which the UIAnimation
        // itself is idle.
        if (m_IEnumerator != null) return true;

        return m_UIAnimation.IsAnimation();
    }

    public bool IsLastIndex()
    {
        // While an open or close coroutine is pending, the text is reported as unfinished,
        // whatever the typing view says.
        if (m_IEnumerator != null) return false;

        return m_TextTypingView.IsLastIndex();
    }

    public void SetTypingSkip(bool _flag)
    {
        m_TextTypingView.SetTypingSkip(_flag);
    }

    public void KeyWaitEndAnimation()
    {
        m_TextTypingView.KeyWaitEndAnimation();
    }
}
