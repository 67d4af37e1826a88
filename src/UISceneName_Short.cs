/*
 * Shows a single title line, set either from a system text label or from a literal string, and
 * slides it in and out from the left.
 */
using lorriMex;
using TMPro;
using UnityEngine;

public class UISceneName_Short : MonoBehaviour
{
	[SerializeField] private UIAnimation		m_UIAnimation;
	[SerializeField] private TextMeshProUGUI	m_TextName;

	private void Awake( )
	{
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	/// <summary>
	/// Goes through the language text lookup, unlike the string overload below, which writes the
	/// text directly.
	/// </summary>
	public void Initialize( SystemTextLabel label )
	{
		SystemText excel = ExcelDBController.GetData( label );

		WrappingText.SetLanguageText( m_TextName, excel.text, true );
	}

	public void Initialize( string text )
	{
		m_TextName.SetText( text );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	public void StartAnimation()
	{
		if( m_UIAnimation.GetAnimationType() != eUIAnimation.MOVE_LEFT_IN )
		{
			m_UIAnimation.StartAnimation( eUIAnimation.MOVE_LEFT_IN, 1.0f, 1.0f, 1.0f );
		}
	}

	public void EndAnimation()
	{
		// Only slides out after a slide-in, so repeated calls do not restart the animation.
		if( m_UIAnimation.GetAnimationType() == eUIAnimation.MOVE_LEFT_IN )
		{
			m_UIAnimation.StartAnimation( eUIAnimation.MOVE_LEFT_OUT, 1.0f, 1.0f, 1.0f );
		}
	}
}
