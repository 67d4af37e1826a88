/*
 * Shows an item's info panel. SetParam looks up the item and fills rows with type, element, range,
 * area and power, hides the sixth row, then writes the help text after parameter replacement. The
 * slide directions default to right and can be replaced by SetAnimationType.
 */
using UnityEngine;
using TMPro;
using lorriMex;

//-------------------------------------------------------------------------------------------------

public class UIItemInfo : MonoBehaviour
{
#region リソース

	[SerializeField]
	UIAnimation		m_UIAnimation;
	[SerializeField]
	UISkillInfo_Child[]	m_Child = new UISkillInfo_Child[6];

	[SerializeField]
	TextMeshProUGUI	m_TextHelp;

#endregion

#region Member

	/// <summary>
	/// Reused on every SetParam as the target of parameter replacement for the help text.
	/// </summary>
	rLanguageText	m_LanguageText = new rLanguageText();

	eUIAnimation	m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
	eUIAnimation	m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

#endregion

#region 初期化

	void Awake ()
	{
		m_UIAnimation.SetTimeScaleEnable(false);
	}

	///	再設定用;
	public void	SetDisable()
	{
		m_UIAnimation.SetDisable();
	}
	///	表示制御用;
	public void	SetAnimationType(eUIAnimation start,eUIAnimation end)
	{
		// Set these before StartAnimation: EndAnimation compares the current type with the stored
		// start, so a change while the panel is shown stops EndAnimation from matching.
		m_StartAnimation = start;
		m_EndAnimation = end;
	}

#endregion

#region 指示受付

	/// アニメーション再生開始;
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
	/// アニメーション再生終了;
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

#region 表示設定

	public void	SetParam(ItemLabel item_label)
	{
		Item base_data = ExcelDBController.GetData(item_label);

		m_Child[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_TYPE,ExcelDBController.GetData(base_data.SkillType).SkillTypeInfo);
		m_Child[1].SetParam(SystemTextLabel.TXT_INFO_LABEL_ELEMENT,ExcelDBController.GetData(base_data.ElementType).ElementTypeInfo);
		// Only the Japanese text decides: if it is non-empty, the written range is shown;
		// otherwise the numeric min and max are shown with their type.
		if (string.IsNullOrEmpty(base_data.LenText.ja) == false)
		{
			m_Child[2].SetParam(SystemTextLabel.TXT_INFO_LABEL_RANGE,base_data.LenText);
		}
		else
		{
			int len_min = base_data.LenMin;
			int len_max = base_data.LenMax;
			m_Child[2].SetParamLen(SystemTextLabel.TXT_INFO_LABEL_RANGE,base_data.LenType,len_min,len_max);
		}
		if (string.IsNullOrEmpty(base_data.RangeText.ja) == false)
		{
			m_Child[3].SetParam(SystemTextLabel.TXT_INFO_LABEL_AREA,base_data.RangeText);
		}
		else
		{
			m_Child[3].SetParamRng(SystemTextLabel.TXT_INFO_LABEL_AREA,base_data.RangeType,base_data.Range);
		}
		// Zero or negative power shows the none marker instead of a number.
		if (base_data.Power <= 0)
		{
			m_Child[4].SetParam(SystemTextLabel.TXT_INFO_LABEL_POW,SystemTextLabel.TXT_COMMON_NONE_ONE);
		}
		else
		{
			m_Child[4].SetParam(SystemTextLabel.TXT_INFO_LABEL_POW,GlobalParam.I.GetIntString(base_data.Power));
		}
		m_Child[5].SetActive(false);

		// The item's help text and its two params go through ParamReplace into m_LanguageText
		// before display.
		GameSystem.I.ParamReplace(m_LanguageText, base_data.ItemInfo, base_data.ParamA, base_data.ParamB);
		WrappingText.SetLanguageText(m_TextHelp, m_LanguageText);
	}

#endregion
}
