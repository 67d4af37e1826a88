/*
 * Drives one dialog button: a text label, a selection highlight and an alpha fade in and out
 * through its UIAnimation. Callers set the label with SetMessage, the highlight with SetSelect,
 * and show or hide the button with StartAnimation and EndAnimation. Both can skip straight to the
 * final state.
 */
using UnityEngine;
using TMPro;
using lorriMex;

// 確認ダイアログのボタン用
public class UIDialog_Button : MonoBehaviour
{
    [SerializeField]
    private UIAnimation m_UIAnimation;
    [SerializeField]
    private UISelectAnimation m_SelectWindow;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextMessage;

    private eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;

    // ========================================

    void Awake()
    {
        // Starts with no animation and no highlight.
        SetDisable();
        m_UIAnimation.SetTimeScaleEnable(false);
    }

    public void SetDisable()
    {
        m_UIAnimation.SetDisable();
        m_SelectWindow.Stop();
    }

    public void StartAnimation(bool animation_skip)
    {
        this.StartAnimation(m_StartAnimation, animation_skip);
    }

    public void StartAnimation(eUIAnimation start_animation, bool animation_skip = false)
    {
        // Starts nothing if the requested animation is already current, so repeated calls do not
        // restart it; skip jumps to its end state.
        if (m_UIAnimation.GetAnimationType() != start_animation)
        {
            m_UIAnimation.StartAnimation(start_animation);
            if (animation_skip)
            {
                m_UIAnimation.Skip();
            }
        }
    }


    public void EndAnimation(bool animation_skip)
    {
        this.EndAnimation(m_StartAnimation, m_EndAnimation, animation_skip);
    }

    public void EndAnimation(eUIAnimation start_animation, eUIAnimation end_animation, bool animation_skip = false)
    {
        // Plays the end animation only while start_animation is current, so a button that was
        // never shown is not faded out.
        if (m_UIAnimation.GetAnimationType() == start_animation)
        {
            m_UIAnimation.StartAnimation(end_animation);
            if (animation_skip)
            {
                m_UIAnimation.Skip();
            }
        }
    }

    public void SetMessage(SystemTextLabel message, bool select = false)
    {
        WrappingText.SetLanguageText(m_TextMessage, message, true);
        // Every message change also resets the highlight, which is off unless select is passed.
        SetSelect(select);
    }

    public void SetColor(SetColorLabel color_label)
    {
        WrappingText.SetColor(m_TextMessage, color_label);
    }

    public void SetSelect(bool flag)
    {
        m_SelectWindow.SetActive(flag);
    }

}
