/*
 * Shows one material row: a rune's icon, its name and a count. SetParam makes the row visible,
 * looks up the rune record, and colours the name with the colour GlobalParam returns for that
 * rune, with COLOR_TXT_BASE passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// 錬成時素材選択用ウインドウの子要素
public class UIDialog_DismantleChild : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_HideObject;

    [SerializeField]
    private Image m_Icon;                   // アイコン
    [SerializeField]
    private TextMeshProUGUI m_TextName;     // 名前
    [SerializeField]
    private TextMeshProUGUI m_TextNum;      // 素材数


    public void SetActive(bool flag)
    {
        // Hides by alpha only; the GameObject stays active.
        m_HideObject.alpha = flag ? 1 : 0;
    }

    // パラメータ設定関数
    public void SetParam(RuneLabel rune_label, int num)
    {
        SetActive(true);

        Rune rune_data = ExcelDBController.GetData(rune_label);

        // アイコン設定
        WrappingImage.SetIcon(m_Icon, rune_data.IconName, true);

        // 名前設定と色の変更
        WrappingText.SetLanguageText(m_TextName, rune_data.RuneName,
         GlobalParam.I.GetNameColor(rune_label, SetColorLabel.COLOR_TXT_BASE), true);

        // 素材数
        WrappingText.SetNum(m_TextNum, num, true);
    }
}
