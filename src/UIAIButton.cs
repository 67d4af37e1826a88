/*
 * Drives an on-screen AI button whose visibility follows a single UIAnimation. StartAnimation
 * raises the global aiKeyEnable flag and plays the fade-in, while EndAnimation clears that flag
 * and plays the fade-out. IsActive reports whether the fade-in is the current animation type.
 * SetParam redraws the button's contents separately from the animation, switching between a
 * full-width cancel label and a gauge mask whose width follows a 0..1 value. Awake turns time
 * scaling off on the animation before any of these calls.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


//******************************************************************************
//
//      UIAIButtonクラス.
//
//******************************************************************************
public class UIAIButton : MonoBehaviour
{
	//==============================================================================
	//		変数
	//==============================================================================
	[SerializeField]
	private UIAnimation		m_UIAnimation;
	[SerializeField]
	private RectTransform	m_MaskRectTransform;
	[SerializeField]
	private CanvasGroup		m_CanvasOnGroup;
	[SerializeField]
	private CanvasGroup		m_CanvasAlpha;
	[SerializeField]
	private TextMeshProUGUI	m_TextMessage;
	[SerializeField]
	private Image			m_IconKey;
	eUIAnimation			m_StartAnimation	= eUIAnimation.ALPHA_IN;
	eUIAnimation			m_EndAnimation		= eUIAnimation.ALPHA_OUT;

	//********************************************************************************
	/// <summary>
	/// 起動時処理
	/// </summary>
	//********************************************************************************
	private void Awake()
	{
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
		// The global flag is raised even when the fade-in is already set, so repeated calls keep
		// it true without restarting the animation.
		GlobalParam.I.aiKeyEnable = true;

		// Comparing with the start type makes repeated calls harmless: a second call while the
		// fade-in is current changes nothing visible.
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
		GlobalParam.I.aiKeyEnable = false;

		// Only a button whose current type is the fade-in is faded out, so calling this twice or
		// before any start leaves the animation alone, though the flag is still cleared.
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	//********************************************************************************
	/// <summary>
	/// アクティブ確認
	/// </summary>
	//********************************************************************************
	public bool IsActive()
	{
		// True while the animation type is the start type, which StartAnimation sets and
		// EndAnimation replaces.
		return (m_UIAnimation.GetAnimationType() == m_StartAnimation);
	}

	//********************************************************************************
	/// <summary>
	/// アルファ適応
	/// </summary>
	//********************************************************************************
	public	void	SetAlpha()
	{
	}

	public void	SetParam( bool flag, float guage_param = 0 )
	{
		// The on-group is fully shown in the cancel state and hidden in the gauge state.
		m_CanvasOnGroup.alpha = ( flag == true ) ? 1.0f : 0.0f;

		var size = m_MaskRectTransform.sizeDelta;

		if( flag == true )
		{

			WrappingText.SetLanguageText( m_TextMessage, SystemTextLabel.TXT_BUTTON_AI_CANCEL, SetColorLabel.COLOR_TXT_BASE );
			// 166 is the full mask width, the same ceiling that the gauge branch clamps to.
			size.x = 166;
		}
		else
		{
			// Clamping the gauge to 0..1 keeps the width formula within 7..160 before the extra
			// clamps below.
			if( guage_param < 0 ) guage_param = 0;
			if( guage_param > 1 ) guage_param = 1;

			// The option value picks between two label texts, and zero selects the first.
			if( StaticParam.GetOption( OptionLabel.OPTION_AI_CHAMGE ) == 0 )
			{
				WrappingText.SetLanguageText( m_TextMessage, SystemTextLabel.TXT_BUTTON_AI, SetColorLabel.COLOR_TXT_WHITE );
			}
			else
			{
				WrappingText.SetLanguageText( m_TextMessage, SystemTextLabel.TXT_BUTTON_AI2, SetColorLabel.COLOR_TXT_WHITE );
			}

			// Width runs from 7 for an empty gauge to 160 for a full one; for example, 0.5 gives 7
			// + 76.5 = 83.5.
			size.x = 7 + ( 153 * guage_param );
			if( size.x < 7 ) size.x = 7;
			if( size.x > 166 ) size.x = 166;
		}
		
		m_MaskRectTransform.sizeDelta = size;

		WrappingImage.SetIcon( m_IconKey, KeyIconLabel.P, true );

		SetAlpha();
	}
}
