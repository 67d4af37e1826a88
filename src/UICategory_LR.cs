/*
 * Controls the pair of L1/R1 hint icons beside the category tabs. Initialize sets their key icons.
 * StartAnimation fades each icon in and gives it an idle animation, leftward for the left icon and
 * rightward for the right. EndAnimation fades out whichever side is currently on its fade-in.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//******************************************************************************
//		ボタン
//******************************************************************************
public class UICategory_LR : MonoBehaviour
{
	[SerializeField]
	private UIAnimation m_UIAnimationL;
	[SerializeField]
	private UIAnimation m_UIAnimationR;

	//--------------------
	// LRIcon
	//--------------------
	[SerializeField]
	private Image		m_IconL;
	[SerializeField]
	private Image		m_IconR;

	eUIAnimation		m_StartAnimation		= eUIAnimation.ALPHA_IN;
	eUIAnimation		m_EndAnimation			= eUIAnimation.ALPHA_OUT;
	eUIAnimation		m_IdleAnimationL		= eUIAnimation.MOVE_LEFT_REV;
	eUIAnimation		m_IdleAnimationR		= eUIAnimation.MOVE_RIGHT_REV;

	private	void		Awake()
	{
		m_UIAnimationL.SetTimeScaleEnable( false );
		m_UIAnimationR.SetTimeScaleEnable( false );
	}

	public void	Initialize()
	{
		// The icons are looked up from the L1 and R1 key settings each time Initialize runs.
		WrappingImage.SetIcon( m_IconL, DF.GetKeyIcon( eKeyConfig.L1 ), true );
		WrappingImage.SetIcon( m_IconR, DF.GetKeyIcon( eKeyConfig.R1 ), true );
	}

	public void StartAnimation()
	{
		// Each side is checked on its own, so one side already on its fade-in does not stop the
		// other from starting.
		if( m_UIAnimationL.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimationL.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
			m_UIAnimationL.SetIdleAnimation( m_IdleAnimationL );
		}

		if( m_UIAnimationR.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimationR.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
			m_UIAnimationR.SetIdleAnimation( m_IdleAnimationR );
		}
	}

	public void EndAnimation()
	{
		// Only a side whose current type is the fade-in is faded out; the idle animation set at
		// start is not referenced here.
		if( m_UIAnimationL.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimationL.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}

		if( m_UIAnimationR.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimationR.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
	}
}
