/*
 * Shows a stage's chapter number and stage name, looked up from the stage table, and slides the
 * panel in and out from the left. Either move can be finished at once through the skip flag.
 */
using lorriMex;
using TMPro;
using UnityEngine;

public class UISceneName_Long : MonoBehaviour
{
	[SerializeField] private UIAnimation		m_UIAnimation;
	[SerializeField] private TextMeshProUGUI	m_TextChapterNo;
	[SerializeField] private TextMeshProUGUI	m_TextStageName;

	private void Awake( )
	{
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	/// <summary>
	/// Both texts come from the same Stage record, so the chapter and the name always belong to one
	/// stage.
	/// </summary>
	public void Initialize( StageLabel stage_label )
	{
		Stage stage_data = ExcelDBController.GetData( stage_label );

		WrappingText.SetLanguageText( m_TextChapterNo, stage_data.ChapterNo, true );
		WrappingText.SetLanguageText( m_TextStageName, stage_data.StageName, true );
    }

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	public void StartAnimation( bool skip_animation )
	{
		if( m_UIAnimation.GetAnimationType() != eUIAnimation.MOVE_LEFT_IN )
		{
			m_UIAnimation.StartAnimation( eUIAnimation.MOVE_LEFT_IN, 1.0f, 1.0f, 1.0f );

			if( skip_animation ) { m_UIAnimation.Skip(); }
		}
	}

	public void EndAnimation( bool skip_animation )
	{
		// The slide-out starts only while the slide-in is current, so calling this twice, or
		// before StartAnimation, does nothing.
		if( m_UIAnimation.GetAnimationType() == eUIAnimation.MOVE_LEFT_IN )
		{
			m_UIAnimation.StartAnimation( eUIAnimation.MOVE_LEFT_OUT, 1.0f, 1.0f, 1.0f );

			if( skip_animation ) { m_UIAnimation.Skip(); }
		}
	}
}
