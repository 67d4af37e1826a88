/*
 * Draws one row of the sort list: the label, the selection highlight when the cursor is on the
 * row, and the check mark when the row is the chosen option. OnListUpdate clears all three
 * elements first, so a reused row never shows a highlight or check left over from a previous
 * option.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スクロールリストの項目用スクリプト
/// </summary>
public class UIScrollSortList_Child : ScrollListItemBase_Behaviour
{
    //--------------------------------------------------------------------------------
    // SERIALIZE VARIABLES
    //--------------------------------------------------------------------------------

    [SerializeField] UISelectAnimation m_ImageSelect            = null;
    [SerializeField] TextMeshProUGUI m_TxtName                  = null;
    [SerializeField] UnityEngine.UI.Image m_ImageCheck          = null;

    //--------------------------------------------------------------------------------
    // FUNCTIONS : リストを更新する
    //--------------------------------------------------------------------------------

    /// <summary>
    /// すべてを無効化する
    /// </summary>
    public void AllDisable()
    {
        m_ImageSelect.SetActive(false);
        m_TxtName.enabled = false;
        m_ImageCheck.enabled = false;
    }

    /// <summary>
    /// リストの更新処理
    /// </summary>
    public void OnListUpdate(SystemTextLabel text_label, bool select, bool check)
    {
        AllDisable();

        m_ImageSelect.SetActive(select);
        m_TxtName.SetLanguageText(text_label);
        // The check mark and the highlight are independent, so one row can show both.
        m_ImageCheck.enabled = check;
    }

}
