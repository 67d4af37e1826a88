/*
 * Wraps a UI Button. OnSelect invokes either a plain callback or an id callback, and setting one
 * clears the other. The class also shows and hides the button through hideObject, forwards
 * animations to a UIAnimation, and shows a numeric or text badge.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System;

namespace lorriMex {
public class UIButtonBase : MonoBehaviour
{
    public CanvasGroup     hideObject;
    public UIAnimation     uiAnimation;
    public TextMeshProUGUI buttonText;
    public Sprite          setupSprite;
    public CanvasGroup     badgeCanvas;
    public TextMeshProUGUI badgeText;

    private Action              m_Callback = null;
    private Action<int>         m_CallbackSelectID = null;
    private int                 m_CallbackID = 0;
    [SerializeField]
    protected Button            m_Button = null;
    [SerializeField]
    private Image               m_Image = null;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so the Button and
    /// Image are picked up automatically; the context menu item does the same on demand.
    /// </summary>
    private void Reset()
    {
        FindComponent();
    }
    [ContextMenu("FindComponent")]
    private void FindComponent()
    {
        m_Button = GetComponent<Button>();
        m_Image = GetComponent<Image>();
    }



    public void SetCallback(Action callback)
    {
        m_Callback = callback;
        m_CallbackSelectID = null;
    }
    public void SetCallback(Action<int> callback, int id)
    {
        m_CallbackSelectID = callback;
        m_CallbackID = id;
        m_Callback = null;
    }

    /// <summary>
    /// Hiding also turns off blocksRaycasts, so an invisible button takes no clicks.
    /// </summary>
    public void SetActive(bool flag)
    {
        if(hideObject != null)
        {
            hideObject.alpha = flag == true ? 1 : 0;
            hideObject.blocksRaycasts = flag;
        }
    }
    public bool isAnimation
    {
        get
        {
            if(uiAnimation == null)
            {
                return false;
            }
            return uiAnimation.IsAnimation();
        }
    }

    /// <summary>
    /// The callback is set before starting, so with animation_skip, Skip jumps to the end pose and
    /// runs it at once. If play_type is already set, the animation does not restart, but the
    /// callback is still replaced.
    /// </summary>
    public void StartAnimation(eUIAnimation play_type, bool animation_skip, Action callback = null)
    {
        SetActive(true);
        if(uiAnimation != null)
        {
            uiAnimation.SetCallback(callback);
            uiAnimation.StartAnimation(play_type);
            if(animation_skip == true)
            {
                uiAnimation.Skip();
            }
        }
    }


    public void SetText(SystemTextLabel label)
    {
        if(buttonText != null)
        {
            WrappingText.SetLanguageText(buttonText, label);
        }
    }
    public void SetText(int num)
    {
        if(buttonText != null)
        {
            WrappingText.SetNum(buttonText, num);
        }
    }
    public void SetInterractable(bool flag)
    {
        if(m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }
        if(m_Button != null)
        {
            m_Button.interactable = flag;
        }
    }
    /// <summary>
    /// Each SetCallback overload clears the other callback, so a call runs at most one of them.
    /// </summary>
    public void OnSelect()
    {
        if(m_Callback != null)
        {
            m_Callback();
        }
        if(m_CallbackSelectID != null)
        {
            m_CallbackSelectID(m_CallbackID);
        }
    }

    public void SetBadgeNum(int num)
    {
        if(badgeCanvas == null)
        {
            return;
        }
        // Zero or negative counts hide the badge and leave its text unchanged.
        if(num > 0)
        {
            badgeCanvas.alpha = 1.0f;
            WrappingText.SetNum(badgeText, num);
        }
        else
        {
            badgeCanvas.alpha = 0.0f;
        }
    }
    public void SetBadgeNum(string text)
    {
        if(badgeCanvas == null)
        {
            return;
        }
        badgeCanvas.alpha = 1.0f;
        WrappingText.SetTextEx(badgeText, text);
    }
    public void SetBadgeColor(Color color)
    {
        if(badgeCanvas == null)
        {
            return;
        }
        badgeText.color = color;
    }
}
}
