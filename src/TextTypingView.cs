/*
 * Reveals a TextMeshPro text one character at a time. SetText stores the text and counts its
 * parsed characters. Each Update then raises maxVisibleCharacters by one every one_time seconds
 * until that count is reached, and then fades the key-wait icon in. The typing skip flag, or the
 * message option set to 1, jumps straight to the end. ViewNumReset hides every character, clears
 * the skip flag and disables the icon; Update also runs it each frame while SetViewEnable(false)
 * is in effect.
 */
using UnityEngine;
using TMPro;

using lorriMex;

public class TextTypingView : MonoBehaviour
{
	public float one_time = 0.1f;
	[SerializeField]
	private TextMeshProUGUI m_TextObject = null;
	[SerializeField]
	private UIAnimation m_KeyWaitObject = null;

	/// <summary>
	/// Length of the parsed text, with rich-text tags removed; this is the number of characters to
	/// reveal.
	/// </summary>
	private int		m_SetTextNum;
	private bool	m_TypingSkip    = false;

	/// <summary>
	/// Characters revealed so far; the text counts as finished once this reaches m_SetTextNum.
	/// </summary>
	private int		m_ViewStringNum = 0;
	/// <summary>
	/// Seconds left until the next character. It is zero after a reset, so the first character
	/// appears on the next Update.
	/// </summary>
	private float	m_StringUpdateDelay = 0;
    private bool m_ViewEnable = true;
	private TextMeshProUGUI m_SizeText = null;

    private eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;
    private eUIAnimation m_EndAnimation   = eUIAnimation.ALPHA_OUT;

    public TextMeshProUGUI GetTextMeshObject()
    {
        return m_TextObject;
    }

    public void KeyWaitEndAnimation()
    {
        if( m_KeyWaitObject.GetAnimationType() == m_StartAnimation )
        {
            m_KeyWaitObject.StartAnimation(m_EndAnimation, 0.5f);
        }
    }

    public void ViewNumReset()
    {
	    m_ViewStringNum = 0;
        m_StringUpdateDelay = 0;

	    m_TextObject.maxVisibleCharacters = 0;
	    m_TypingSkip    = false;

        m_KeyWaitObject.SetDisable();
    }

	public void SetText(rLanguageText _text, TextMeshProUGUI _SizeText)
    {
        // Clearing first means null text leaves the object empty instead of keeping the previous
        // message.
        WrappingText.SetTextEx(m_TextObject, "", true);
        if( _text != null ) WrappingText.SetTextEx(m_TextObject, _text.Get(), true);

        // The mesh is updated first, so GetParsedText reflects the text just set.
        m_TextObject.ForceMeshUpdate();
		string parseText = m_TextObject.GetParsedText();
		m_SetTextNum = parseText.Length;

		m_TextObject.maxVisibleCharacters = 0;
		m_SizeText = _SizeText;
		if (m_SizeText != null)
		{
			m_SizeText.enabled = false;
		}
	}

	public void SetViewEnable(bool _flag)
    {
		m_ViewEnable = _flag;
	}

	public void SetTypingSkip(bool _flag)
    {
		m_TypingSkip = _flag;
	}

    void Awake()
    {
        m_KeyWaitObject.SetTimeScaleEnable(false);

        ViewNumReset();
	}
    void OnEnable()
    {
        // When the view was turned off, re-enabling it starts with all characters hidden again.
        if (m_ViewEnable == false) ViewNumReset();
    }

    public bool IsLastIndex()
    {
        // A disabled component or a missing text object counts as finished, so callers waiting on
        // it move on.
        if (enabled == false) return true;
        if (m_TextObject == null) return true;
        if (m_ViewStringNum < m_SetTextNum) return false;

        return true;
    }

    void Update()
    {
		if (m_TextObject == null) return;

		if (!m_ViewEnable)
        {
            ViewNumReset();
			return;
		}

        if( IsLastIndex() ) return;

		// Remembered so the visible count is only written on frames where it changed.
		int composite_before = m_ViewStringNum;

		//	更新タイミングの制御
		if( m_StringUpdateDelay > 0 )
		{
			m_StringUpdateDelay -= Time.deltaTime;
		}

		// With one_time at 0.1, the delay is 0 after a reset, so the first character shows on the
		// next frame and each later one after 0.1 s of scaled time.
		if( m_StringUpdateDelay <= 0 )
		{
			m_StringUpdateDelay = one_time;
			if( m_ViewStringNum < m_SetTextNum )
			{
				m_ViewStringNum++;
			}
			
			// The skip is applied only when the delay runs out, so it can take up to one_time
			// seconds to show the full text.
			if( m_TypingSkip || StaticParam.GetOption(OptionLabel.OPTION_MESSAGE) == 1 )
			{
				m_ViewStringNum = m_SetTextNum;
			}
		}

		if( composite_before != m_ViewStringNum )
		{
			if( m_ViewStringNum >= m_SetTextNum )
			{
				//	文字列の変更
				m_TextObject.maxVisibleCharacters = m_SetTextNum;

                // The icon fades in only if it is not already in its fade-in state, so it is not
                // restarted.
                if( m_KeyWaitObject.GetAnimationType() != m_StartAnimation )
                {
                    //	キー待ちアニメーションを起動
                    m_KeyWaitObject.StartAnimation(m_StartAnimation, 0.5f);
                }
			}
			else
			{
                //	文字列の変更
                m_TextObject.maxVisibleCharacters = m_ViewStringNum;
            }
        }
    }
}
