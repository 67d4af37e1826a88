/*
 * Controls a single command button: its slide-in and slide-out, and the look that SetParam writes
 * (text, selection width, highlight, disable overlay, badge, new marker and key icon). The
 * animation calls are guarded by the current animation type, so repeated calls don't restart a
 * slide. SetParam resets the window color, so any custom color must be applied afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

//-------------------------------------------------------------------------------------------------

public class UICommand_Button : MonoBehaviour
{
#region リソース

	[SerializeField]
	UIAnimation			m_UIAnimation;

	[SerializeField]
	RectTransform		m_RectWindow;
	[SerializeField]
	Image				m_ImageWindow;

	[SerializeField]
	UISelectAnimation	m_SelectWindow;

	[SerializeField]
	Image				m_ImageDisableWindow;

	[SerializeField]
	TextMeshProUGUI	m_TextName;

	[SerializeField]
	Image				m_IconKey;

	[SerializeField]
	CanvasGroup			m_BadgeCanvas;
	[SerializeField]
	TextMeshProUGUI	m_BadgeText;

	[SerializeField]
	CanvasGroup			m_NewPopCanvas;
#endregion

#region Member

	/// <summary>
	/// The guards below compare against this pair: the end slide plays only while the current type
	/// is the start one.
	/// </summary>
	eUIAnimation	m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
	eUIAnimation	m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

	const float		m_BaseWeight = 184;
	const float		m_SelectWeight = 200;

#endregion

#region 初期化

	void Awake ()
	{
		m_UIAnimation.SetTimeScaleEnable(false);
		SetDisable();
	}
	public void SetDisable()
	{
		//	UIアニメーション;
		m_UIAnimation.SetDisable();
		//	光ってる方;
		m_SelectWindow.Stop();
		//	バッジ;
		m_BadgeCanvas.alpha = 0;
	}

#endregion

#region 状態取得

	///	稼働中かどうかを返却;
	public bool	IsAnimation()
	{
		return m_UIAnimation.IsAnimation();
	}

#endregion

#region 指示受付

	/// スライダー開始アニメーション再生;
	public void StartAnimation (bool animation_skip)
	{
		float x = 1.0f;
		float y = 8;
		float z = 1.0f;
		// Skipped when the slide has already started, so a second call mid-slide doesn't restart
		// it; skip applies only to a freshly started slide.
		if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
		{
			m_UIAnimation.StartAnimation(m_StartAnimation,x,y,z);
			if (animation_skip)
			{
				m_UIAnimation.Skip();
			}
		}
	}
	/// スライダー終了アニメーション再生;
	public void EndAnimation (bool animation_skip)
	{
		float x = 1.0f;
		float y = 1;
		float z = 1.0f;
		if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
		{
			m_UIAnimation.StartAnimation(m_EndAnimation,x,y,z);
			if (animation_skip)
			{
				m_UIAnimation.Skip();
			}
		}
	}

#endregion

#region 表示設定

	public void SetWindowColor(Color set_color)
	{
		m_ImageWindow.color = set_color;
	}

	///	説明文を設定;
	public void	SetParam(SystemTextLabel text,bool select,bool text_enable,bool menu_enable, bool keyicon_enable, bool new_pop_icon,int badge_num = 0)
	{
		// Resolves the label to its language text through ExcelDBController, then uses the
		// overload below.
		SetParam(ExcelDBController.GetData(text).text, select,text_enable,menu_enable, keyicon_enable, new_pop_icon,badge_num);
	}
	public void	SetParam(rLanguageText r_text,bool select,bool text_enable,bool menu_enable, bool keyicon_enable, bool new_pop_icon,int badge_num = 0)
	{
		// A null text hides the button and returns before any other part is touched.
		if (r_text == null)
		{
			m_UIAnimation.SetDisable();
			return ;
		}

		WrappingText.SetLanguageText(m_TextName, r_text,text_enable? SetColorLabel.COLOR_TXT_BASE:SetColorLabel.COLOR_TXT_GRAY);
		m_ImageDisableWindow.enabled = !menu_enable;

		m_SelectWindow.SetActive(menu_enable && select);
		Vector2 rect_size = m_RectWindow.sizeDelta;
		// Selected buttons widen to 200; others use 184.
		rect_size.x = select ? m_SelectWeight : m_BaseWeight;
		m_RectWindow.sizeDelta = rect_size;

		SetWindowColor(Color.white);

		// The badge and the new marker appear only on enabled entries; a badge_num of 0 or below
		// hides the badge.
		if (badge_num > 0 && menu_enable)
		{
			m_BadgeCanvas.alpha = 1;
			WrappingText.SetNum(m_BadgeText, badge_num, true);
		}
		else
		{
			m_BadgeCanvas.alpha = 0;
		}
		
		m_NewPopCanvas.alpha = new_pop_icon && menu_enable ? 1 : 0;
		WrappingImage.SetIcon(m_IconKey, KeyIconLabel.K2_LEFTRIGHT, keyicon_enable);
	}

#endregion
}
