/*
 * Pulses the alpha of an Image back and forth between two values while playing, as a selection
 * highlight. Play, Stop and Pause only set flags; Update does the work each frame.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Image ) )]
[DisallowMultipleComponent]
public class UISelectAnimation : MonoBehaviour
{
	[SerializeField] EasingLerps.EasingLerpsType	m_EasingLerpsType	= EasingLerps.EasingLerpsType.Back;
	[SerializeField] EasingLerps.EasingInOutType	m_EasingInOutType	= EasingLerps.EasingInOutType.EaseOut;

	[SerializeField] private bool	m_TimescaleEnable	= true;

	[SerializeField] float			m_FuncTime			= 1.0f;

	[SerializeField] float			m_StartAlpha		= 1.0f;
	[SerializeField] float			m_EndAlpha			= 0.5f;

	[SerializeField] private Image		m_Image;

	[SerializeField] private CanvasGroup	m_ParentCanvasGroup;
	[SerializeField] private Canvas			m_ParentCanvas;
	
	private float	m_Time;
	/// <summary>
	/// Flipped at the end of each pass, so the lerp runs with the opposite reverse flag on the next
	/// pass.
	/// </summary>
	private bool	m_Reverse;
	private bool	m_Play;
	private bool	m_Pause;

	/// <summary>
	/// Stays white and only its alpha changes, so any tint on the Image is replaced with white
	/// while playing.
	/// </summary>
	private Color	m_SetColor = Color.white;

	private EasingLerpFloat m_EasingLerpAlpha = new EasingLerpFloat();

	public void SetActive( bool flag )
	{
		if( flag )	{ Play(); }
		else		{ Stop(); }
	}

	/// <summary>
	/// While paused, Play only clears the pause and keeps the current direction; the restart below
	/// happens only after Stop.
	/// </summary>
	public void Play()
	{
		if( m_Pause )
		{
			m_Pause = false;

			return;
		}

		if( m_Play ){ return; }

		m_Time    = 0.0f;
		m_Reverse = false;
		m_Play    = true;

		m_Image.enabled = true;

		m_EasingLerpAlpha.SetParam( m_StartAlpha, m_EndAlpha, m_FuncTime, m_EasingLerpsType, m_EasingInOutType );
	}

	public void Stop()
	{
		m_Play = false;
		m_Pause = false;

		m_Image.enabled = false;
	}

	/// <summary>
	/// Resets the pass timer, so after resuming, the next direction flip comes a full m_FuncTime
	/// later.
	/// </summary>
	public void Pause()
	{
		m_Pause = true;
		m_Time  = 0.0f;
	}

	public bool isPlay()
	{
		return m_Play;
	}

	public bool isPause()
	{
		return m_Pause;
	}

	private void Update()
	{
		if( !gameObject.activeInHierarchy ) { return; }
		if( !m_Play )	{ return; }
		if( m_Pause )	{ return; }

		// When the parent is invisible or disabled, the timer is not advanced, so the pulse picks
		// up where it left off once it is visible again.
		if( m_ParentCanvasGroup != null && m_ParentCanvasGroup.alpha == 0.0f ) { return; }
		if( m_ParentCanvas      != null && !m_ParentCanvas     .enabled      ) { return; }

		// m_Time is the fraction of the current pass; for example, with m_FuncTime 1.0, half a
		// second moves it from 0 to 0.5.
		if( m_TimescaleEnable  ) { m_Time = Mathf.Clamp( m_Time + Time.       deltaTime / m_FuncTime, 0.0f, 1.0f ); }
		if( !m_TimescaleEnable ) { m_Time = Mathf.Clamp( m_Time + Time.unscaledDeltaTime / m_FuncTime, 0.0f, 1.0f ); }

		m_SetColor.a = m_EasingLerpAlpha.Lerp( m_TimescaleEnable, m_Reverse );

		m_Image.color = m_SetColor;

		// At the end of a pass, the lerp is set up again and runs in the opposite direction.
		if( m_Time >= 1.0f )
		{
			m_Time = 0.0f;

			m_Reverse = !m_Reverse;

			m_EasingLerpAlpha.SetParam( m_StartAlpha, m_EndAlpha, m_FuncTime, m_EasingLerpsType, m_EasingInOutType );
		}
	}
}
