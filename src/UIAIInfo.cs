/*
 * Shows a sliding panel that describes one AI type. SetParam starts the slide-in, looks the type
 * up in the spreadsheet data, and fills the name, icon and help text from that record.
 * StartAnimation and EndAnimation compare the current animation type with the slide-in type.
 * Because of that check, repeated calls do not restart the slide-in, and a panel that was never
 * shown does not slide out.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


//******************************************************************************
//
//      UIAIInfoクラス.
//
//******************************************************************************
public class UIAIInfo : MonoBehaviour
{
	//==============================================================================
	//		変数
	//==============================================================================
	[SerializeField]
	private UIAnimation m_UIAnimation;
	eUIAnimation		m_StartAnimation	= eUIAnimation.MOVE_LEFT_IN;
	eUIAnimation		m_EndAnimation		= eUIAnimation.MOVE_LEFT_OUT;

	[Header( "▼ help_group" )]
	[SerializeField]
	private TextMeshProUGUI m_TextHelp;

	[Header( "▼ name_group" )]

	[SerializeField]
	private TextMeshProUGUI m_TextName;

	[SerializeField]
	private Image m_Icon;

	//********************************************************************************
	/// <summary>
	/// 起動時処理
	/// </summary>
	//********************************************************************************
	private void Awake()
	{
		//--------------------
		// アニメーション
		//--------------------
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	//********************************************************************************
	/// <summary>
	/// 無効化
	/// </summary>
	//********************************************************************************
	public	void	SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	//********************************************************************************
	/// <summary>
	/// 開始アニメーション
	/// </summary>
	//********************************************************************************
	public void StartAnimation()
	{
		// A panel already on its slide-in type is left as it is.
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	//********************************************************************************
	/// <summary>
	/// 終了アニメーション
	/// </summary>
	//********************************************************************************
	public void EndAnimation()
	{
		// Only a panel whose current type is the slide-in slides out; in any other state the call
		// does nothing.
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	public	void	SetParam( AITypeLabel ai_type_label )
	{
		// Starting first makes the panel begin sliding in even when it is already showing another
		// AI type, and the guard inside stops a restart.
		StartAnimation();

		// The record supplies the localized name and help text plus the icon name used below.
		AIType ai_type = ExcelDBController.GetData( ai_type_label );

		WrappingText.SetLanguageText( m_TextName, ai_type.name_text );
		WrappingImage.SetIcon( m_Icon, ai_type.IconName, true );
		WrappingText.SetLanguageText( m_TextHelp, ai_type.info_text );
	}
}
