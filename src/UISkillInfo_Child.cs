/*
 * Drives one label/value row of a skill info list. Each setter first makes the row visible through
 * its CanvasGroup alpha and writes the label from a system text key. The value then comes from one
 * of several sources: a text key, prepared language text, a raw string, a range template filled
 * with numbers, or a power icon. The text setters hide m_ImageParam when it is assigned, while
 * SetSpecialParam disables the value text and sets the icon instead. The two range setters fill
 * the shared m_LanguageText buffer, overwriting both its Japanese and English strings on each
 * call.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISkillInfo_Child : MonoBehaviour
{
    // 文章
    [SerializeField] CanvasGroup m_HideObject = null;
    [SerializeField] TextMeshProUGUI m_TextLabel = null;
    [SerializeField] TextMeshProUGUI m_TextParam = null;

    /// <summary>
    /// This image may be left unassigned, which is why every text setter checks it for null before
    /// hiding it.
    /// </summary>
    [SerializeField] Image m_ImageParam = null;

    // ******************************************
    // 編集用
    // ******************************************
    public void SetActive(bool flag)
    {
        // Only alpha is changed, so the row's objects stay active when it is hidden.
        m_HideObject.alpha = flag ? 1 : 0;
    }

    // ******************************************
    // テキスト系
    // ******************************************
    rLanguageText m_LanguageText = new rLanguageText();

    public void SetParam(SystemTextLabel label, SystemTextLabel text_label)
    {
        SetActive(true);
        WrappingText.SetLanguageText(m_TextLabel, label);
        WrappingText.SetLanguageText(m_TextParam, text_label);
        if (m_ImageParam != null) m_ImageParam.enabled = false;
    }

    public void SetParam(SystemTextLabel label, rLanguageText text)
    {
        SetActive(true);
        WrappingText.SetLanguageText(m_TextLabel, label);
        WrappingText.SetLanguageText(m_TextParam, text);
        if (m_ImageParam != null) m_ImageParam.enabled = false;
    }

    // ******************************************
    // 編集用
    // ******************************************
    public void SetParamLen(SystemTextLabel label, ExtentTypeLabel extent_label, int param_min, int param_max, SetColorLabel set_color = SetColorLabel.COLOR_TXT_BASE)
    {
        // フレーム制御
        SetActive(true);

        WrappingText.SetLanguageText(m_TextLabel, label);

        // Reads the extent record whose length and range templates are filled in below.
        ExtentType pExtentDB = ExcelDBController.GetData(extent_label);

        string param_min_ = GlobalParam.I.GetIntString(param_min);
        string param_max_ = GlobalParam.I.GetIntString(param_max);
        // Both language strings get the same numbers in place of the [LenMin] and [LenMax] tokens.
        // Example: a template "[LenMin]-[LenMax]" with min 1 and max 3 becomes "1-3", using
        // whatever formatting GetIntString returns.
        m_LanguageText.ja = pExtentDB.ExtentLenInfo.ja.Replace("[LenMin]", param_min_).Replace("[LenMax]", param_max_);
        m_LanguageText.en = pExtentDB.ExtentLenInfo.en.Replace("[LenMin]", param_min_).Replace("[LenMax]", param_max_);

        // Unlike the text-key setters, this one passes a colour, which defaults to the base text
        // colour.
        WrappingText.SetLanguageText(m_TextParam, m_LanguageText, set_color);
        if (m_ImageParam != null) m_ImageParam.enabled = false;
    }

    // ******************************************
    // 編集用
    // ******************************************
    public void SetParamRng(SystemTextLabel label, ExtentTypeLabel extent_label, int param_rnd, SetColorLabel set_color = SetColorLabel.COLOR_TXT_BASE)
    {
        // フレーム制御
        SetActive(true);

        WrappingText.SetLanguageText(m_TextLabel, label);

        ExtentType pExtentDB = ExcelDBController.GetData(extent_label);

        string param_rnd_ = GlobalParam.I.GetIntString(param_rnd);
        // Only the [Range] token is replaced; any other token in the template is left as written.
        m_LanguageText.ja = pExtentDB.ExtentRangeInfo.ja.Replace("[Range]", param_rnd_);
        m_LanguageText.en = pExtentDB.ExtentRangeInfo.en.Replace("[Range]", param_rnd_);

        WrappingText.SetLanguageText(m_TextParam, m_LanguageText, set_color);
        if (m_ImageParam != null) m_ImageParam.enabled = false;
    }

    // ******************************************
    // 編集用
    // ******************************************
    public void SetParam(SystemTextLabel label, string text, SetColorLabel set_color = SetColorLabel.COLOR_TXT_BASE)
    {
        // フレーム制御
        SetActive(true);

        WrappingText.SetLanguageText(m_TextLabel, label);
        // A raw string has no language variants, so its colour is set in a separate call.
        WrappingText.SetTextEx(m_TextParam, text);
        WrappingText.SetColor(m_TextParam, set_color);
        if (m_ImageParam != null) m_ImageParam.enabled = false;
    }

    // ******************************************
    // 編集用
    // ******************************************
    public void SetSpecialParam(SystemTextLabel label, int power)
    {
        // フレーム制御
        SetActive(true);

        WrappingText.SetLanguageText(m_TextLabel, label);
        // The value text is switched off so that the power icon takes its place.
        m_TextParam.enabled = false;

        // Powers 1 to 5 each select their own icon. Any other value leaves m_ImageParam showing
        // whatever sprite it had before.
        if (power == 1)
        {
            WrappingImage.SetIcon(m_ImageParam, BaseIconLabel.USE_BP1);
        }
        if (power == 2)
        {
            WrappingImage.SetIcon(m_ImageParam, BaseIconLabel.USE_BP2);
        }
        if (power == 3)
        {
            WrappingImage.SetIcon(m_ImageParam, BaseIconLabel.USE_BP3);
        }
        if (power == 4)
        {
            WrappingImage.SetIcon(m_ImageParam, BaseIconLabel.USE_BP4);
        }
        if (power == 5)
        {
            WrappingImage.SetIcon(m_ImageParam, BaseIconLabel.USE_BP5);
        }

    }

}
