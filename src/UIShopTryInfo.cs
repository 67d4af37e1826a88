/*
 * Shows a purchase info window with a unit price row and a total row, coloring the total by
 * whether the player's money covers it. SetParam fills both rows and starts the slide-in; each row
 * can also be updated on its own.
 */
using lorriMex;
using UnityEngine;

public class UIShopTryInfo : MonoBehaviour
{
	[SerializeField] private UIAnimation	m_UIAnimation;

	[SerializeField] private UIWindowName	m_WindowName;

	/// <summary>
	/// Row 0 holds the unit price and row 1 the total; the setters below depend on this order.
	/// </summary>
	[SerializeField] private UIDialog_Child01[]	m_Param = new UIDialog_Child01[2];

	private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_UP_IN;
	private eUIAnimation m_EndAnimation   = eUIAnimation.MOVE_UP_OUT;


	private void Awake( )
	{
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	public void StartAnimation()
	{
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
        }
	}

	public void EndAnimation()
	{
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	/// <summary>
	/// Calls StartAnimation first; it does nothing if the slide-in is already current, so
	/// refreshing the values does not restart the animation.
	/// </summary>
	public void SetParam( int one_money, int all_money )
	{
		StartAnimation();

		m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_TRY );

		SetParamOne( one_money );
		SetParamAll( all_money );
	}

	public void SetParamOne( int one_money )
	{
		m_Param[0].SetParamMoney( SystemTextLabel.TXT_INFO_LABEL_PRICE, one_money );
	}

	public void SetParamAll( int all_money )
	{
		m_Param[1].SetParamMoney( SystemTextLabel.TXT_INFO_LABEL_TOTAL, all_money );
		// The total turns red only when it exceeds GlobalParam.I.s.Mony; for example, with 400
		// held, a total of 400 stays white and 500 turns red.
		m_Param[1].SetColor( all_money <= GlobalParam.I.s.Mony ? SetColorLabel.COLOR_TXT_WHITE : SetColorLabel.COLOR_TXT_RED );
	}

}
