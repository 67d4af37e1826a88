/*
 * Represents one category tab. UICategory sizes and positions it through Initialize, labels it
 * with SetParam, and marks it selected or unselected with SetActive. The "new" marker image copies
 * the window tint, so a marker on an unselected tab is grayed along with it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using lorriMex;

//******************************************************************************
//      UICategory_Buttonクラス.
//******************************************************************************
public class UICategory_Button : MonoBehaviour
{
	//--------------------
	// プレハブ参照先
	//--------------------
	[SerializeField]
	private RectTransform		m_RectTransform;

	[SerializeField]
	private Image				m_ImageWindow;

	[SerializeField]
	private TextMeshProUGUI		m_Text;

	[SerializeField]
	private Image				m_ImageNew;

	//********************************************************************************
	/// <summary>
	/// 選択状態確認
	/// </summary>
	//********************************************************************************
	public void SetActive( bool flag )
	{
		// White marks the selected tab and gray marks the others; the new marker takes the same
		// tint.
		m_ImageWindow.color = ( flag == true ) ? Color.white : Color.gray;
		m_ImageNew.color	= m_ImageWindow.color;
	}

	//********************************************************************************
	/// <summary>
	/// 初期化関数
	/// </summary>
	//********************************************************************************
	public void	Initialize( float width_one, float position_x )
	{
		// Only the horizontal size and position change, while the height and y position keep their
		// prefab values.
		var size	= m_RectTransform.sizeDelta;

		size.x		= width_one;

		m_RectTransform.sizeDelta = size;

		var anch	= m_RectTransform.anchoredPosition;

		anch.x		= position_x;

		m_RectTransform.anchoredPosition = anch;
	}

	//********************************************************************************
	/// <summary>
	/// パラメーター設定
	/// </summary>
	//********************************************************************************
	public void	SetParam( SystemTextLabel label, bool new_icon )
	{
		WrappingText.SetLanguageText( m_Text, label );
		// The marker copies the current window tint whenever it is set, because SetActive may have
		// run before the label was set.
		m_ImageNew.enabled	= new_icon;
		m_ImageNew.color	= m_ImageWindow.color;
	}

		//********************************************************************************
	/// <summary>
	/// パラメーター設定
	/// </summary>
	//********************************************************************************
	public void	SetParam( string text, bool new_icon )
	{
		// Raw text is set directly without a localization lookup, unlike the label overload.
		m_Text.SetText( text );
		m_ImageNew.enabled	= new_icon;
		m_ImageNew.color	= m_ImageWindow.color;
	}
}
