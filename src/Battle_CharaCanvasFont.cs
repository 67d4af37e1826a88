/*
 * Shows one element or status label on a character detail canvas. The SetParam methods pick a text
 * color from the label, look up the localized text, restart the fade animation and write the text
 * into every assigned text component. SetDisable hides the label, and the parent places it with
 * SetPositionY.
 */
using UnityEngine;

/// <summary>
/// [ Battleのキャラ詳細情報のBufDebuf表示の文字Canvas ]
/// </summary>
public class Battle_CharaCanvasFont : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_RectTransform;
    [SerializeField]
    private Animation m_Animation;
    [SerializeField]
    private CanvasGroup m_CanvasGroup;
    [SerializeField]
    private TMPro.TextMeshProUGUI[] m_Texts;

    //------------------------------------------------------------------------------------------------------------------------------
    /// <summary> 停止 </summary>
    public void SetDisable()
    {
        m_Animation.enabled = false;
        // Hides the label through the canvas group alpha instead of deactivating the GameObject,
        // so it stays ready for reuse.
        m_CanvasGroup.alpha = 0f;
    }

    /// <summary> Y座標を設定 </summary>
    public void SetPositionY(float pos_y)
    {
        // Only y changes; x keeps its layout value.
        Vector2 pos = m_RectTransform.anchoredPosition;
        pos.y = pos_y;
        m_RectTransform.anchoredPosition = pos;
    }

    /// <summary> 表示パラメータを設定 属性 </summary> 属性は表示が異なる！※設定されている色とおなじ色なので見分けやすい
    public void SetParamElement(SystemTextLabel text_label)
    {
        // Labels not listed below keep the base color.
        SetColorLabel set_color = SetColorLabel.COLOR_TXT_BASE;

        // 弱：赤
        if (text_label == SystemTextLabel.TXT_SD_TOP_WEAK2) set_color = SetColorLabel.COLOR_TXT_RED;
        if (text_label == SystemTextLabel.TXT_SD_TOP_WEAK1) set_color = SetColorLabel.COLOR_TXT_RED;
        // 強：青
        if (text_label == SystemTextLabel.TXT_SD_TOP_STRONG1) set_color = SetColorLabel.COLOR_TXT_BLUE;
        if (text_label == SystemTextLabel.TXT_SD_TOP_STRONG2) set_color = SetColorLabel.COLOR_TXT_BLUE;
        if (text_label == SystemTextLabel.TXT_SD_TOP_STRONG3) set_color = SetColorLabel.COLOR_TXT_BLUE;

        // The text comes from the system text entry's text field.
        SetParam(ExcelDBController.GetData(text_label).text, set_color);
    }

    /// <summary> 表示パラメータを設定 ステータス </summary>
    public void SetParamState(StateLabel state_label)
    {
        SetColorLabel set_color = SetColorLabel.COLOR_TXT_BASE;

        // 特殊：黄色
        if (state_label == StateLabel.BUF_REF_PYH) set_color = SetColorLabel.COLOR_TXT_YELLOW;
        if (state_label == StateLabel.BUF_REF_MAG) set_color = SetColorLabel.COLOR_TXT_YELLOW;
        if (state_label == StateLabel.BUF_MANA_BARRIER) set_color = SetColorLabel.COLOR_TXT_YELLOW;

        // The text comes from the status entry's StatusName field.
        SetParam(ExcelDBController.GetData(state_label).StatusName, set_color);
    }

    /// <summary> 本表示パラメータを設定 </summary>
    private void SetParam(lorriMex.rLanguageText language_text, SetColorLabel set_color)
    {
        m_Animation.enabled = true;
        // Calling Stop before Play restarts the clip from its beginning, even if it was still
        // playing.
        m_Animation.Stop();
        m_Animation.Play();

        m_CanvasGroup.alpha = 1f;

        // Every text component gets the same text and color.
        for (int n = 0; n < m_Texts.Length; ++n)
        {
            WrappingText.SetLanguageText(m_Texts[n], language_text, set_color, true);
        }
    }
}
