/*
 * Shows one customization slot: a caption plus either an equipped item or a rune, with the name,
 * icon and color chosen by state. The rune overload grays the name and swaps the icon for a lock
 * or disabled marker depending on the label and the check result. SetSelect toggles the highlight,
 * and the slide methods follow the same guarded start/end pattern as the other panels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

//-------------------------------------------------------------------------------------------------

public class UICustom_Slot : MonoBehaviour
{
#region リソース

	[SerializeField]
	UIAnimation			m_UIAnimation;
	[SerializeField]
	UISelectAnimation	m_SelectWindow;

	[SerializeField]
	Image				m_Icon;

	[SerializeField]
	TextMeshProUGUI	m_TextName;
	[SerializeField]
	TextMeshProUGUI	m_TextLabel;
#endregion

#region Member

	eUIAnimation	m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
	eUIAnimation	m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

#endregion

#region 初期化

	void Awake ()
	{
		m_UIAnimation.SetTimeScaleEnable(false);
	}
	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

#endregion

#region 指示受付

	/// スライダー開始アニメーション再生;
	public void StartAnimation()
	{
		float x = 1.0f;
		float y = 1.0f;
		float z = 1.0f;
		if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
		{
			m_UIAnimation.StartAnimation(m_StartAnimation,x,y,z);
		}
	}
	/// スライダー終了アニメーション再生;
	public void EndAnimation()
	{
		float x = 1.0f;
		float y = 1.0f;
		float z = 1.0f;
		if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
		{
			m_UIAnimation.StartAnimation(m_EndAnimation,x,y,z);
		}
	}

#endregion

#region 表示制御

	///	スキル情報を設定;
	public void	SetParam(SystemTextLabel label, ItemInfo pItemInfo)
	{
		WrappingText.SetLanguageText(m_TextLabel, label);
		// A null item and an item with no equip both show the empty icon and gray short-none text.
		if ((pItemInfo == null) || (pItemInfo.equip == EquipLabel.NONE))
		{
			WrappingImage.SetIcon(m_Icon, BaseIconLabel.ICON_NONE);
			WrappingText.SetLanguageText(m_TextName, SystemTextLabel.TXT_COMMON_NONE_SHORT, SetColorLabel.COLOR_TXT_GRAY);
		}
		else
		{
			Equip equip_base = ExcelDBController.GetData(pItemInfo.equip);
			// Only the equip's first icon name is used; the name color comes from the item itself.
			WrappingImage.SetIcon(m_Icon, equip_base.IconName[0]);
			WrappingText.SetLanguageText(m_TextName, equip_base.EquipName, GlobalParam.I.GetNameColor(pItemInfo));
		}
	}
	///	ルーン情報を設定;
	public void	SetParam(SystemTextLabel label, RuneLabel base_rune, RuneLabel set_rune, eUpgradeRuneCheck check = eUpgradeRuneCheck.OK)
	{
		WrappingText.SetLanguageText(m_TextLabel, label);
		if ((base_rune != RuneLabel.NONE) || (set_rune != RuneLabel.NONE))
		{
			// The base rune takes priority for the lookup; set_rune is shown only when there is no
			// base rune.
			Rune rune_base = ExcelDBController.GetData((base_rune != RuneLabel.NONE) ? base_rune : set_rune);
			SetColorLabel set_color = GlobalParam.I.GetNameColor(rune_base.RuneLabel);
			// Graying covers a fixed base rune, the unique slot and EQUIP/CATEGORY results. For
			// example, base NONE, a chosen set_rune and check OK on a normal label keep the rune's
			// own color and icon.
			if ((base_rune != RuneLabel.NONE) || (label == SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UNIQUE) || (check == eUpgradeRuneCheck.EQUIP) || (check == eUpgradeRuneCheck.CATEGORY))
			{
				set_color = SetColorLabel.COLOR_TXT_GRAY;
			}
			WrappingText.SetLanguageText(m_TextName, rune_base.RuneName,set_color);
			//	固有以外は共通アイコンに設定;
			if (label == SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UNIQUE)
			{
				WrappingImage.SetIcon(m_Icon, BaseIconLabel.COMMON_LOCK);
			}
			else if ((check == eUpgradeRuneCheck.EQUIP) || (check == eUpgradeRuneCheck.CATEGORY))
			{
				WrappingImage.SetIcon(m_Icon, BaseIconLabel.COMMON_DISABLE);
			}
			else
			{
				WrappingImage.SetIcon(m_Icon, rune_base.IconName);
			}
		}
		else
		{
				//	固有ルーン用のロック機能;
				if (label == SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UNIQUE)
				{
					// With no rune, the unique slot still shows the lock, with the none text in
					// label color.
					WrappingImage.SetIcon(m_Icon, BaseIconLabel.COMMON_LOCK);
					WrappingText.SetLanguageText(m_TextName, SystemTextLabel.TXT_COMMON_NONE_TEXT, SetColorLabel.COLOR_TXT_LABEL);
				}
				//	ノーマルルーンはナシ設定として機能;
				else
				{
			WrappingImage.SetIcon(m_Icon, BaseIconLabel.ICON_NONE);
					WrappingText.SetLanguageText(m_TextName, SystemTextLabel.TXT_COMMON_NONE_SHORT, SetColorLabel.COLOR_TXT_GRAY);
				}
		}
	}

	///	選択中かどうか;
	public void	SetSelect(bool flag)
	{
		m_SelectWindow.SetActive(flag);
	}

#endregion
}
