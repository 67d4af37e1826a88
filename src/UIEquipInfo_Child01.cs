/*
 * One stat row on the equipment info page, with an icon and a label. SetParam shows a flat value
 * in m_TextParam1 and hides m_TextParam2 and the percent sign. SetPar shows the value in
 * m_TextParam2 with the percent sign and hides m_TextParam1. Both make the row visible first.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

// 装備品情報画面用子要素
public class UIEquipInfo_Child01 : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_HideObject;
    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private TextMeshProUGUI m_TextLabel;     // ラベル
    [SerializeField]
    private TextMeshProUGUI m_TextParam1;   // 装備時の補正のデフォルト値
    [SerializeField]
    private TextMeshProUGUI m_TextParam2;   // 装備時の補正の差分値
    [SerializeField]
    private TextMeshProUGUI m_TextPar;      // パーセント記号

    // --------------------------

    public void SetActive(bool flag)
    {
        // Hides by alpha only.
        m_HideObject.alpha = flag ? 1 : 0;
    }

    // 設定1つのパラメータ設定用
    public void SetParam(SystemTextLabel label, BaseIconLabel icon_label, int param)
    {
        SetActive(true);

        // アイコン
        WrappingImage.SetIcon(m_Icon, icon_label, true);

        // ラベル
        WrappingText.SetLanguageText(m_TextLabel, label, true);

        // パラメータ
        WrappingText.SetNum(m_TextParam1, param, true);
        // Hides the percent-style value text so this row shows the flat value alone.
        m_TextParam2.enabled = false;

        // パーセント記号
        m_TextPar.enabled = false;
    }

    // 設定1つのパラメータ設定用
    public void SetPar(SystemTextLabel label, BaseIconLabel icon_label, int param)
    {
        SetActive(true);

        // アイコン
        WrappingImage.SetIcon(m_Icon, icon_label, true);

        // ラベル
        WrappingText.SetLanguageText(m_TextLabel, label, true);

        // パラメータ
        m_TextParam1.enabled = false;
        WrappingText.SetNum(m_TextParam2, param, true);

        // パーセント記号
        m_TextPar.enabled = true;
    }
}
