/*
 * Handles one choice button. The select manager sets its text, widens it to fit the widest label
 * plus a margin, highlights it or shows its lock image, and plays its scale-in and scale-out
 * animations.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class ScpSelectWindowController : MonoBehaviour
{
    [SerializeField]
    private RectTransform  m_RectTransform;
    [SerializeField]
    private TextMeshProUGUI m_Text;
    [SerializeField]
    private UIAnimation    m_UIAnimation;
    [SerializeField]
    private Image          m_SelectImage;
    [SerializeField]
    private Image          m_LockImage;

    /// <summary>
    /// 出現アニメーション開始
    /// </summary>
    public void StartAnimation()
    {
        m_UIAnimation.StartAnimation( eUIAnimation.SCALE_IN );
    }

    /// <summary>
    /// 消えるアニメーション開始
    /// </summary>
    public void EndAnimation( bool animation_skip )
    {
        // Only a button whose current type is SCALE_IN gets the exit, so a button that never
        // scaled in is left as it is.
        if( m_UIAnimation.GetAnimationType() == eUIAnimation.SCALE_IN )
        {
            m_UIAnimation.StartAnimation( eUIAnimation.SCALE_OUT );

            if( animation_skip )
            {
                m_UIAnimation.Skip();
            }
        }
    }

    public void SetText(rLanguageText text)
    {
        //	テキスト
        WrappingText.SetLanguageText( m_Text, text, true );
    }

    public float GetTextSizeW()
    {
        // The preferred width of the current text as TextMeshPro lays it out; the manager keeps
        // the largest across all buttons.
        return m_Text.GetPreferredValues( m_Text.text ).x;
    }

    /** ウィンドウサイズを指定する */
    public void SetWindowSizeW(float window_size_w)
    {
        // sizeDelta is a Vector2 struct, so it is copied, its width changed and written back; the
        // height is kept.
        Vector2 rectSizeDelta = m_RectTransform.sizeDelta;
        rectSizeDelta.x = window_size_w;
        m_RectTransform.sizeDelta = rectSizeDelta;
    }

    public void SetSelect( bool flag )
    {
        // A selected button shows the highlight image with white text; others hide it and use gray
        // text.
        m_SelectImage.enabled = flag;
        if (flag == true)
        {
            WrappingText.SetColor(m_Text, SetColorLabel.COLOR_TXT_WHITE);
        }
        
        if (flag == false)
        {
            WrappingText.SetColor(m_Text, SetColorLabel.COLOR_TXT_GRAY);
        }
    }

    public void SetLockImage( bool flag )
    {
        m_LockImage.enabled = flag;
    }
}
