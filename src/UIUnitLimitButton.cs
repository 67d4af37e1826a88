/*
 * Shows a prompt button with a message and a key icon in a panel that slides up. Its on and off
 * images are swapped, and the key icon is shown at full or half alpha depending on button_on. The
 * start and end animations are guarded so they do not replay when already current.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

using lorriMex;

public class UIUnitLimitButton : MonoBehaviour
{
    //─────────────────────────────────────────────────
    // 入力値

	[SerializeField]
	private UIAnimation m_UIAnimation;

	[SerializeField]
	private TextMeshProUGUI m_TextMessage;
	[SerializeField]
	private Image m_ButtonImageOff;
	[SerializeField]
	private Image m_ButtonImageOn;
	[SerializeField]
	private Image m_IconKey;

    //─────────────────────────────────────────────────
    // 内部スクリプト
	private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_UP_IN;
	private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_UP_OUT;

	//─────────────────────────────────────────────────
    /// <summary>起動時に呼ばれる親関数</summary>
    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable( false );
    }

	public void SetDisable(){
		m_UIAnimation.SetDisable();
	}

	public void StartAnimation(){
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation ){
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	public void EndAnimation(){
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation ){
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	public void SetParam( bool button_on, SystemTextLabel label_name, eKeyConfig key_icon ){
		// Converts the configured key into its icon through DF.GetKeyIcon, then defers to the icon
		// overload.
		SetParam( button_on, label_name, DF.GetKeyIcon( key_icon ) );
	}
	public void SetParam( bool button_on, SystemTextLabel label_name, KeyIconLabel key_icon ){

		// Exactly one of the two button images is enabled at a time.
		m_ButtonImageOn.enabled = button_on;
		m_ButtonImageOff.enabled = !button_on;
		WrappingText.SetLanguageText( m_TextMessage, label_name, SetColorLabel.COLOR_TXT_BASE, true );
		WrappingImage.SetIcon( m_IconKey, key_icon, true );
		// The key icon is shown at full alpha when on and half alpha when off.
		if( button_on == true ){
			RLib.SetAlpha( m_IconKey, 1f );
		}
		if( button_on == false ){
			RLib.SetAlpha( m_IconKey, 0.5f );
		}
	}
}
