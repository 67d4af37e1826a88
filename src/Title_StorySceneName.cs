/*
 * Shows a story name label that slides in from the left and back out. Initialize hides both the
 * animation and the text, and SetText shows the text again with a localised label.
 */
using UnityEngine;

public class Title_StorySceneName : MonoBehaviour
{
    /// <summary>
    /// UIアニメーションの制御
    /// </summary>
    [SerializeField]
    private lorriMex.UIAnimation m_UIAnimation = default;

    /// <summary>
    /// 表示テキスト
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI m_Text = default;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        m_UIAnimation.SetDisable();
        m_Text.enabled = false;
    }

    /// <summary>
    /// 開始アニメーション
    /// </summary>
    public void StartAnimation()
    {
        // This is skipped while the slide-in is the current animation type, so repeated calls do
        // not restart it.
        if (m_UIAnimation.GetAnimationType() != lorriMex.eUIAnimation.MOVE_LEFT_IN)
        {
            m_UIAnimation.StartAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// 終了アニメーション
    /// </summary>
    public void EndAnimation()
    {
        // The slide-out plays only when the current animation type is the slide-in. Calling
        // EndAnimation before StartAnimation does nothing.
        if (m_UIAnimation.GetAnimationType() == lorriMex.eUIAnimation.MOVE_LEFT_IN)
        {
            m_UIAnimation.StartAnimation(lorriMex.eUIAnimation.MOVE_LEFT_OUT, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// 表示テキストの設定
    /// </summary>
    /// <param name="text"></param>
    public void SetText(SystemTextLabel text)
    {
        m_Text.enabled = true;
        WrappingText.SetLanguageText(m_Text, text, true);
    }
}
