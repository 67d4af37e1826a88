/*
 * Fills one row with an item, a piece of equipment or a rune. Each overload looks the label up in
 * the spreadsheet data, then sets the icon, the name in a color chosen by GlobalParam, and the
 * count. The parameterless overload shows an empty gray placeholder with no count.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//******************************************************************************
//
//      UIStageInfo_Child02インスタンス.
//
//******************************************************************************
public class UIStageInfo_Child02 : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI m_TextName;
	[SerializeField]
	private TextMeshProUGUI m_TextNum;
	[SerializeField]
	private Image			m_Icon;

	public void	Initialize()
    {
		WrappingImage.SetIcon( m_Icon, BaseIconLabel.ICON_NONE, true );
		WrappingText.SetLanguageText( m_TextName, SystemTextLabel.TXT_COMMON_NONE_SHORT, SetColorLabel.COLOR_TXT_GRAY );
		// The empty placeholder hides the count text entirely instead of showing zero.
		m_TextNum.enabled = false;
	}

	public void Initialize( ItemLabel item_label, int num )
    {
        var item = ExcelDBController.GetData( item_label );
		WrappingImage.SetIcon( m_Icon, item.IconName, true );
		// The name color comes from GlobalParam for this label, with the base text color passed as
		// the fallback argument.
		WrappingText.SetLanguageText( m_TextName, item.ItemName, GlobalParam.I.GetNameColor( item_label, SetColorLabel.COLOR_TXT_BASE ) );
		WrappingText.SetNum( m_TextNum, num, true );
	}

	public void Initialize( EquipLabel equip_label, int num)
    {
        var equip = ExcelDBController.GetData( equip_label );
		// Equipment records hold several icon names, and the row always uses the first one.
		WrappingImage.SetIcon( m_Icon, equip.IconName[0], true );
		WrappingText.SetLanguageText( m_TextName, equip.EquipName, GlobalParam.I.GetNameColor( equip_label, SetColorLabel.COLOR_TXT_BASE ) );
		WrappingText.SetNum( m_TextNum, num, true );
    }

	public void Initialize( RuneLabel rune_label, int num)
    {
        var rune = ExcelDBController.GetData( rune_label );
		WrappingImage.SetIcon( m_Icon, rune.IconName, true );
		WrappingText.SetLanguageText( m_TextName, rune.RuneName, GlobalParam.I.GetNameColor( rune_label, SetColorLabel.COLOR_TXT_BASE ) );
		WrappingText.SetNum( m_TextNum, num, true );
    }
}
