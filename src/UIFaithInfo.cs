/*
 * Displays the faith effect panel. SetParam starts the slide-in, names the window, fills two child
 * rows from the faith's enchant abilities, and sets the help text.
 */
using UnityEngine;
using TMPro;
using lorriMex;

//-------------------------------------------------------------------------------------------------

public class UIFaithInfo : MonoBehaviour
{
#region リソース

	[SerializeField]
	UIAnimation		m_UIAnimation;
	/// <summary>
	/// Two rows, indexed 0 and 1 by SetParam.
	/// </summary>
	[SerializeField]
	UIUnitInfo01_ChildFaith[]	m_Child = new UIUnitInfo01_ChildFaith[2];
	[SerializeField]
	UIWindowName	m_WindowName;

	[SerializeField]
	TextMeshProUGUI	m_TextHelp;

#endregion

#region Member

	eUIAnimation	m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
	eUIAnimation	m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

#endregion

#region 初期化

	void Awake ()
	{
		m_UIAnimation.SetDisable();
		m_UIAnimation.SetTimeScaleEnable(false);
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

	///	スキルパラメーターを設定;
	public void	SetParam(CharaInfo pCharaInfo,FaithLabel faith_label)
	{
		// SetParam starts the slide itself, so callers need not call StartAnimation first; the
		// guard prevents a restart if the panel is already shown.
		StartAnimation();
		m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_FAITHEFFECT);

		Faith faith_base = ExcelDBController.GetData(faith_label);
		m_Child[0].SetParam(faith_base.EnchantMagicAbility[0]);
		// The second row stays locked until the character's level reaches DF.GOD_2SLOT_OPEN; at
		// exactly that level it is filled.
		if (pCharaInfo.s.Lv < DF.GOD_2SLOT_OPEN)
		{
			m_Child[1].SetLock();
		}
		else
		{
			m_Child[1].SetParam(faith_base.EnchantMagicAbility[1]);
		}

		WrappingText.SetLanguageText(m_TextHelp, faith_base.FaithInfo);
	}

#endregion
}
