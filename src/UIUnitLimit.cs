/*
 * Shows a labelled now/max counter in a panel that slides up. StartAnimation and EndAnimation
 * guard against replaying an animation that is already current. SetParam colours the current value
 * red only when it exceeds a non-zero max.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

using lorriMex;

public class UIUnitLimit : MonoBehaviour
{
    //─────────────────────────────────────────────────
    // 入力値

	[SerializeField]
	private UIAnimation m_UIAnimation;

	[SerializeField]
	private TextMeshProUGUI m_TextLabel;
	[SerializeField]
	private TextMeshProUGUI m_TextNow;
	[SerializeField]
	private TextMeshProUGUI m_TextMax;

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
		StartAnimation( m_StartAnimation );
	}
	public void StartAnimation( eUIAnimation start_animation ){
		// Skipped when the requested animation is already playing.
		if( m_UIAnimation.GetAnimationType() != start_animation ){
			m_UIAnimation.StartAnimation( start_animation, 1.0f, 1.0f, 1.0f );
		}
	}

	public void EndAnimation(){
		EndAnimation( m_StartAnimation, m_EndAnimation );
	}
	public void EndAnimation( eUIAnimation start_animation, eUIAnimation end_animation ){
		// The end animation plays only if the given start animation is current; callers pass a
		// matching pair.
		if( m_UIAnimation.GetAnimationType() == start_animation ){
			m_UIAnimation.StartAnimation( end_animation, 1.0f, 1.0f, 1.0f );
		}
	}

	public void SetLabel( SystemTextLabel text ){
		SetLabel( ExcelDBController.GetData( text ).text );
	}
	public void SetLabel( rLanguageText r_text ){
		WrappingText.SetLanguageText( m_TextLabel, r_text, true );
	}
    public void SetParam( int now, int max ){
        // Red only when now is above a non-zero max. For example, 12/10 is red, while 12/0 and
        // 10/10 use the base colour.
        WrappingText.SetNum( m_TextNow, now, ( now <= max || max == 0 ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_GAUGE_RED ), true );
        WrappingText.SetNum( m_TextMax, max, true );
    }
}
