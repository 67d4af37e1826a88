/*
 * A single category or key icon with a selection frame. A selected icon is drawn at full opacity
 * with its frame, and an unselected one at half alpha without it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIScrollList_WindowCategoryIcon : MonoBehaviour
{
	[SerializeField]
	private Image m_IconImage;

	[SerializeField]
	private Image m_SelectImage;
	
	/// <summary>
	/// Both colors are white and differ only in alpha, 1 versus 0.5.
	/// </summary>
	private Color m_SelectColor		= new Color(1,1,1,1);
	private Color m_NoSelectColor	= new Color(1,1,1,0.5f);

	public void SetIconImage(string icon_name)
	{
		WrappingImage.SetIcon(m_IconImage, icon_name, true);
	}

	public void SetIconImage(BaseIconLabel icon_label)
	{
		WrappingImage.SetIcon(m_IconImage, icon_label, true);
	}

	public void SetKeyIconImage(eKeyConfig key_config)
	{
		KeyIconLabel		icon_label;
		icon_label = DF.GetKeyIcon(key_config);

		WrappingImage.SetIcon(m_IconImage, icon_label, true);
		m_IconImage.color = m_SelectColor;

		// Key icons are always full opacity and never show the frame.
		m_SelectImage.enabled = false;
	}

	public void SetKeyIconImage(KeyIconLabel icon_label)
	{
		WrappingImage.SetIcon(m_IconImage, icon_label, true);
		m_IconImage.color = m_SelectColor;

		m_SelectImage.enabled = false;
	}

	public void SelectImageEnable(bool flag, bool set_color)
	{
		m_SelectImage.enabled = flag;
		m_IconImage.color = (flag ? m_SelectColor : m_NoSelectColor);
	}
}
