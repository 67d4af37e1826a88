/*
 * One rune-effect row on the equipment info page. The first SetParam shows the rune's ability name
 * in the given colour, or a short gray "none" text for RuneLabel.NONE, and for empty unique slots
 * it can hide the row instead. The second SetParam shows the type name of the rune's enchant
 * category.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// 装備品情報画面用子要素
public class UIEquipInfo_Child02 : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_HideObject;
    [SerializeField]
    private TextMeshProUGUI m_TextLabel;     // ラベル
    [SerializeField]
    private TextMeshProUGUI m_TextParam;     // 特殊効果名

    // --------------------------

    public void SetActive(bool flag)
    {
        m_HideObject.alpha = flag ? 1 : 0;
    }

    // スロットによって動作の違うもの
    public void SetParam(SystemTextLabel label, RuneLabel rune_label,
                        SetColorLabel font_color, bool none_hide)
    {
        // なしのときは非表示
        if (none_hide && label == SystemTextLabel.TXT_INFO_LABEL_UNIQUE &&
            rune_label == RuneLabel.NONE)
        {
            // The row hides only when all three hold: none_hide is set, the label is the unique
            // one, and there is no rune. An empty added-rune slot still shows "none".
            this.SetActive(false);
            return;
        }
        this.SetActive(true);

        // ラベル
        WrappingText.SetLanguageText(m_TextLabel, label, true);

        // パラメータ
        if (rune_label != RuneLabel.NONE)
        {
            WrappingText.SetLanguageText(m_TextParam, ExcelDBController.GetData(rune_label).EnchantAbilityName, font_color, true);
        }
        else
        {
            WrappingText.SetLanguageText(m_TextParam, SystemTextLabel.TXT_COMMON_NONE_SHORT, SetColorLabel.COLOR_TXT_GRAY, true);
        }
    }

    // アイコン参照で追加要素（条件とか）があるもの
    public void SetParam(SystemTextLabel label, RuneLabel rune_label)
    {
        SetActive(true);

        // ラベル
        WrappingText.SetLanguageText(m_TextLabel, label, true);

        // パラメータ設定
        EnchantCategory enchant_category_data = ExcelDBController.GetData(ExcelDBController.GetData(rune_label).EnchantCategory);
        // Two lookups are chained here: rune_label gives its rune, and the rune's EnchantCategory
        // gives the record whose TypeName is shown.
        WrappingText.SetLanguageText(m_TextParam, enchant_category_data.TypeName, true);
    }
}
