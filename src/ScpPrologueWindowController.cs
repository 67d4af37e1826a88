/*
 * Shows prologue pages as whole text, with no typing. SetPrologue activates the panel and runs a
 * coroutine that fades the panel in with ALPHA_IN, unless it is already in that state. The
 * coroutine then fades the key-wait icon in and writes the message in full. Closing fades the
 * panel out and deactivates it, or jumps straight to that result when skipped. Awake makes the
 * panel animation follow the time scale and the icon ignore it. The coroutines are neither stored
 * nor stopped, so overlapping open and close requests are settled only by the animation-type
 * checks.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using lorriMex;

public class ScpPrologueWindowController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_HideObject;
    /// <summary>	テキストレンダ </summary>
    [SerializeField]
    private TextMeshProUGUI m_TextObject;
    /// <summary>	ウィンドウアニメーション </summary>
    [SerializeField]
    private UIAnimation m_UIAnimation;
    [SerializeField]
    private UIAnimation m_KeyWaitObject;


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
    /// The animation types the checks below compare against, to tell a shown panel or icon from a
    /// hidden one.
    /// </summary>
    private eUIAnimation m_StartAnimation    = eUIAnimation.ALPHA_IN;
    private eUIAnimation m_EndAnimation      = eUIAnimation.ALPHA_OUT;
    
    private eUIAnimation m_KeyStartAnimation = eUIAnimation.ALPHA_IN;
    private eUIAnimation m_KeyEndAnimation   = eUIAnimation.ALPHA_OUT;

    void Awake()
    {
        m_KeyWaitObject.SetTimeScaleEnable(false);
        m_UIAnimation  .SetTimeScaleEnable(true);
        //	初期化
        Initialize();
    }

    public void Initialize()
    {
        if (m_Initialized) return;
        m_Initialized = true;

        //	テキスト初期化
        WrappingText.ResetLanguageText(m_TextObject, "");

        //	オフ
        m_LabelText.enabled = false;
        m_SizeText.enabled = false;
        SetActive(false);
    }

    public void SetActive(bool _flag)
    {
        // Hiding also resets the key-wait icon and turns off the label and size texts, so the next
        // page begins with them off.
        m_HideObject.SetActive(_flag);

        if( _flag == false )
        {
            m_KeyWaitObject.SetDisable();
            m_LabelText.enabled = false;
            m_SizeText.enabled = false;
        }
    }

    public void KeyWaitEndAnimation()
    {
        // Only an icon in its fade-in state is faded out, so repeated calls do not restart the
        // fade.
        if( m_KeyWaitObject.GetAnimationType() == m_KeyStartAnimation )
        {
            m_KeyWaitObject.StartAnimation(m_KeyEndAnimation, 0.5f);
        }
    }

    public void SetPrologue(string label_name, rLanguageText message)
    {
        // The panel is activated before the coroutine starts; label_name is not used.
        SetActive( true );

        //	コルーチン
        StartCoroutine( _SetPrologue( message ));
    }

    private IEnumerator _SetPrologue( rLanguageText message )
    {
        // Hides the previous page's key icon before the new text appears.
        KeyWaitEndAnimation();

        // The text is cleared and the panel faded in only when the panel is not already faded in.
        // Later pages keep the panel up and just replace the text.
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            //	テキスト初期化
            WrappingText.ResetLanguageText(m_TextObject, "");

            m_UIAnimation.StartAnimation(m_StartAnimation);
            yield return null;

            //	終わるのを待つ
            while (m_UIAnimation.IsAnimation()) yield return null;
        }

        // An icon that was fading out fades back in normally. From any other state, the fade-in is
        // started and skipped to its end at once.
        if( m_KeyWaitObject.GetAnimationType() == m_KeyEndAnimation )
        {
            m_KeyWaitObject.StartAnimation(m_KeyStartAnimation);
        }
        else
        {
            m_KeyWaitObject.StartAnimation(m_KeyStartAnimation).Skip();
        }

        //	テキストの設定
        WrappingText.SetLanguageText(m_TextObject, message, true);
    }

    public void ClosePrologue(bool animation_skip)
    {
        // A panel that is already inactive has nothing to close.
        if( m_HideObject.activeSelf == false ) return;


        if( animation_skip == false )
        {
            StartCoroutine( _ClosePrologue() );
        }
        else
        {
            // The fade-out is jumped to its end, and the panel is deactivated in the same frame.
            m_UIAnimation.StartAnimation(m_EndAnimation).Skip();
            SetActive(false);
        }
    }

    private IEnumerator _ClosePrologue()
    {
        // A panel that is not faded in is deactivated without any fade-out.
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
            yield return null;

            //	終わるのを待つ
            while (m_UIAnimation.IsAnimation()) yield return null;

            // A newer fade-in took over the panel; keep it shown.
            if (m_UIAnimation.GetAnimationType() != m_EndAnimation) yield break;
        }

        SetActive(false);
    }

    public bool IsAnimation()
    {
        // Pending coroutines are not counted here, only the panel's UIAnimation, unlike the
        // message window.
        return m_UIAnimation.IsAnimation();
    }
}
