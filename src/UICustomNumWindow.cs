/*
 * Shows a counter panel that slides up in and out. SetParam fills a caption, the held magic count
 * and its maximum DF.ITEM_MAGI_MAX, colored by how the count compares with that maximum.
 */
using UnityEngine;
using TMPro;
using lorriMex;

//-------------------------------------------------------------------------------------------------

//	数値入力：子供オブジェクト;
public class UICustomNumWindow : MonoBehaviour
{
#region リソース

	[SerializeField]
	UIAnimation		m_UIAnimation;

	[SerializeField]
	TextMeshProUGUI	m_TextLabel;
	[SerializeField]
	TextMeshProUGUI	m_TextNow;
	[SerializeField]
	TextMeshProUGUI	m_TextMax;

#endregion

#region Member

	eUIAnimation	m_StartAnimation = eUIAnimation.MOVE_UP_IN;
	eUIAnimation	m_EndAnimation = eUIAnimation.MOVE_UP_OUT;

#endregion

#region 初期化

	void Awake ()
	{
		SetDisable();
		m_UIAnimation.SetTimeScaleEnable(false);
	}
	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

#endregion

#region 表示設定

	///	説明文を設定;
	public void	SetParam()
	{
		WrappingText.SetLanguageText(m_TextLabel, SystemTextLabel.TXT_DIALOG_NAME_UPGRADE_LIMIT);
		// The count turns red only when it is above the maximum; a count equal to it stays yellow.
		WrappingText.SetNum(m_TextNow, GlobalParam.I.GetHaveMagicNum(), GlobalParam.I.GetHaveMagicNum() > DF.ITEM_MAGI_MAX ? SetColorLabel.COLOR_TXT_RED : SetColorLabel.COLOR_TXT_YELLOW);
		WrappingText.SetNum(m_TextMax, DF.ITEM_MAGI_MAX);
	}

#endregion

#region 指示受付

	/// スライダー開始アニメーション再生;
	public void StartAnimation()
	{
		float x = 1.0f;
		float y = 1.0f;
		float z = 1.0f;
		// Guarded so a repeated call doesn't restart the slide; EndAnimation likewise plays only
		// after a start.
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
}
