/*
 * Shows one label-and-value row in a confirmation dialog, such as a money amount. Each SetParam
 * overload writes the label from a text label and formats the value its own way. SetActive changes
 * only alpha and does not deactivate the GameObject.
 */
using UnityEngine;
using TMPro;

// 通貨消費確認ウィンドウ用子要素
public class UIDialog_Child01 : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_HideObject;

    [SerializeField]
    private TextMeshProUGUI m_TextLabel;    // ラベル(" ◆ "やテキスト)
    [SerializeField]
    private TextMeshProUGUI m_TextMain;     // メイン

    // ------

    public void SetActive(bool flag)
    {
        m_HideObject.alpha = flag ? 1 : 0;
    }

    public void SetParam(SystemTextLabel label, string main_string)
    {
        WrappingText.SetLanguageText(m_TextLabel, label, true);
        // The value text is used as given, so the caller formats it first.
        WrappingText.SetTextEx(m_TextMain, main_string, true);
    }

    // パラメータ設定関数(一般使用)
    public void SetParam(SystemTextLabel label, int num)
    {
        WrappingText.SetLanguageText(m_TextLabel, label, true);
        WrappingText.SetNum(m_TextMain, num, true);
    }

    // パラメータ設定関数(お金：値だけ)
    public void SetParamMoney(SystemTextLabel label, int money)
    {
        WrappingText.SetLanguageText(m_TextLabel, label, true);
        // Money is grouped with "N0" and followed by DF.LIST_MONEY_G; the window variant below
        // differs only in appending DF.WINDOW_MONEY_G.
        WrappingText.SetTextEx(m_TextMain, money.ToString("N0") + DF.LIST_MONEY_G, true);
    }
    
    // パラメータ設定関数(お金：G付きウインドウ)
    public void SetParamWindowMoney(SystemTextLabel label, int money)
    {
        WrappingText.SetLanguageText(m_TextLabel, label, true);
        WrappingText.SetTextEx(m_TextMain, money.ToString("N0") + DF.WINDOW_MONEY_G, true);
    }

    public void SetColor(SetColorLabel set_color)
    {
        WrappingText.SetColor(m_TextMain, set_color);
    }
}
