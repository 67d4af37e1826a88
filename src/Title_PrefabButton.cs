/*
 * Wraps one title menu button. It shows a localised label and fires animator triggers named by the
 * four static keys. On ButtonClick it plays Pressed and invokes every listener added through
 * SetButtonCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Title_PrefabButton : MonoBehaviour
{
    /// <summary>
    /// 通常時のアニメーションキー
    /// </summary>
    public static readonly string m_BUTTON_ANIM_NORMAL = "Normal";

    /// <summary>
    /// ボタンにフォーカス当たった時の
    /// </summary>
    public static readonly string m_BUTTON_ANIM_HIGHLIGHTED = "Highlighted";

    /// <summary>
    /// ボタン無効
    /// </summary>
    public static readonly string m_BUTTON_ANIM_DISABLED = "Disabled";

    /// <summary>
    /// ボタン押された時のアニメーションキー
    /// </summary>
    public static readonly string m_BUTTON_ANIM_PRESSED = "Pressed";

    /// <summary>
    /// 表示テキスト
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI m_Text = default;

    /// <summary>
    /// ボタンのアニメーションとクリックのチェック
    /// </summary>
    [SerializeField]
    private Button m_Button = default;

    /// <summary>
    /// ボタンのアニメーショントリガー設定
    /// </summary>
    /// <param name="button_string"></param>
    public void SetButtonTrigger(string button_string)
    {
        // A missing Button or animator makes the trigger a no-op rather than throwing.
        if (m_Button == null || m_Button.animator == null)
        {
            return;
        }

        m_Button.animator.SetTrigger(button_string);
    }

    /// <summary>
    /// ボタンの説定
    /// </summary>
    /// <param name="callback"></param>
    public void SetButtonCallback(Action callback)
    {
        // Each call adds another listener and removes none. The lambda calls callback only at
        // click time, so a null callback throws when the button is clicked, not here.
        m_Button.onClick.AddListener(() => { callback(); });
    }

    /// <summary>
    /// ボタンがクリックされたら
    /// </summary>
    public void ButtonClick()
    {
        if (m_Button == null || m_Button.animator == null)
        {
            return;
        }

        if (!m_Button.interactable)
        {
            return;
        }

        // Listeners run only after both null checks and the interactable check pass. A button
        // without an animator never invokes its callbacks.
        m_Button.animator.SetTrigger(m_BUTTON_ANIM_PRESSED);
        m_Button.onClick.Invoke();
    }

    /// <summary>
    /// パラメータ設定
    /// </summary>
    /// <param name="label"></param>
    public void SetParam(SystemTextLabel label)
    {
        WrappingText.SetLanguageText(m_Text, label, true);
    }
}
