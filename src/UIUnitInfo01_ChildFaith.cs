/*
 * Fills one faith row of a unit info panel. SetParam looks up the rune record for a label and
 * shows its ability name and icon in the base colour, SetLock shows gray lock text with the lock
 * icon, and SetNone hides both.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIUnitInfo01_ChildFaith : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_TextName;
    [SerializeField]
    private Image m_ImageIcon;

    public void SetNone()
    {
        // SetNone only turns the two components off; nothing in this class sets enabled back to
        // true directly.
        m_TextName.enabled = false;
        m_ImageIcon.enabled = false;
    }
    public void SetParam(RuneLabel label)
    {
        Rune pData = ExcelDBController.GetData(label);

        WrappingText.SetLanguageText(m_TextName, pData.EnchantAbilityName, SetColorLabel.COLOR_TXT_BASE, true);
        WrappingImage.SetIcon(m_ImageIcon, pData.IconName, true);
    }
    public void SetLock()
    {
        WrappingText.SetLanguageText(m_TextName, SystemTextLabel.TXT_INFO_MES_FAITH_LOCK, SetColorLabel.COLOR_TXT_GRAY, true);
        WrappingImage.SetIcon(m_ImageIcon, BaseIconLabel.COMMON_LOCK, true);
    }
}
