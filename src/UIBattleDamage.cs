/*
 * Shows one floating battle popup of three kinds, chosen by damageType: a signed damage number
 * with an optional critical image and extra label, an Exp/Jp gain text, or a top message.
 * StartParam prepares the texts, then always runs _StartAnimation, which plays the named Animator
 * state once and afterwards hides every element and clears m_Active, so GetActive tells whether
 * the popup is still playing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class UIBattleDamage : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI				m_TextNum;

	[SerializeField]
	private Animator					m_Animator;

	[SerializeField]
	private Image						m_CriticalImage;

	[SerializeField]
	private TextMeshProUGUI				m_TextAdd;

	[SerializeField]
	private TextMeshProUGUI				m_TextExp;

	[SerializeField]
	private TextMeshProUGUI				m_TextTop;
	/// <summary>
	/// Set by StartParam and cleared only when _StartAnimation finishes.
	/// </summary>
	private bool                        m_Active;

	/// <summary>
	/// Reused for each Exp/Jp text; _StartExp clears it before appending.
	/// </summary>
	private System.Text.StringBuilder	m_SB = new System.Text.StringBuilder( 100 );

	public bool GetActive()
	{
		return m_Active;
	}

	public void StartParam( BattleDamageInfo pParam )
	{
		m_Active	= true;
		if( pParam.damageType == eDamageType.DAMAGE )
		{
			_StartDmg( pParam );
		}

		if( pParam.damageType == eDamageType.EXP )
		{
			_StartExp( pParam );
		}

		if( pParam.damageType == eDamageType.TOP )
		{
			_StartTop( pParam );
		}

		//	アニメーション開始
		StartCoroutine( _StartAnimation( pParam ) );
	}

	private void _StartDmg( BattleDamageInfo pParam )
	{
		if( pParam.message != null )
		{
			WrappingText.SetLanguageText( m_TextNum, pParam.message );
		}

		if( pParam.message == null )
		{
			m_TextNum.enabled	= true;
			
			int	abs_num		= Mathf.Abs( pParam.message_param );
			// The sign is inverted for display: message_param -30 shows as +30 and 30 shows as
			// -30, while zero goes through WrappingText.SetNum without a sign.
			if( pParam.message_param < 0 )
			{
				m_TextNum.SetText( "+{0}", abs_num );
			}
			
			if( pParam.message_param > 0 )
			{
				m_TextNum.SetText( "-{0}", abs_num );
			}
			
			if( pParam.message_param == 0 )
			{
				WrappingText.SetNum( m_TextNum, abs_num );
			}
		}
		
		m_TextNum.colorGradientPreset	= GlobalParam.I.GetColorGradient( pParam.colorType );
		m_CriticalImage.enabled	= pParam.useCritical;

		WrappingText.SetLanguageText( m_TextAdd, pParam.add_label, pParam.add_label != 0 );

		m_TextExp.enabled	= false;
		m_TextTop.enabled	= false;
	}

	private void _StartExp( BattleDamageInfo pParam )
	{
		m_TextNum.enabled		= false;
		m_Animator.enabled		= false;
		m_CriticalImage.enabled	= false;
		m_TextAdd.enabled		= false;

		m_SB.Clear();
		// Each line appears only when its value is positive: with exp 5 and jp 2 the Exp+ and Jp+
		// lines are joined by a newline, and with both zero the text is empty.
		if( pParam.exp_param > 0 )
		{
			m_SB.Append( "Exp+" );
			m_SB.Append( GlobalParam.I.GetIntString( pParam.exp_param ) );
		}

		if( pParam.exp_param > 0 && pParam.jp_param > 0 )
		{
			m_SB.Append( "\n" );
		}

		if( pParam.jp_param > 0 )
		{
			m_SB.Append( "Jp+" );
			m_SB.Append( GlobalParam.I.GetIntString( pParam.jp_param ) );
		}
		

		m_TextExp.enabled		= true;
		m_TextExp.SetText( m_SB );

		m_TextTop.enabled		= false;
	}

	private void _StartTop( BattleDamageInfo pParam )
	{
		m_Active	= true;

		m_TextNum.enabled		= false;
		m_Animator.enabled		= false;
		m_CriticalImage.enabled	= false;
		m_TextAdd.enabled		= false;
		m_TextExp.enabled		= false;

		WrappingText.SetLanguageText( m_TextTop, pParam.message );

		m_TextTop.colorGradientPreset	= GlobalParam.I.GetColorGradient( pParam.colorType );
	}

	private IEnumerator _StartAnimation( BattleDamageInfo pParam )
	{
		m_Animator.enabled	= true;
		m_Animator.Play( pParam.animationName, -1, 0.0f );
		// Waits one frame so the state info reflects the state just started by Play before
		// normalizedTime is read, then loops until one full pass of layer 0 completes.
		yield return null;
		while( m_Animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime < 1.0f )
		{
			yield return null;
		}

		m_TextNum.enabled		= false;
		m_Animator.enabled		= false;
		m_CriticalImage.enabled	= false;
		m_TextAdd.enabled		= false;
		m_TextExp.enabled		= false;
		m_TextTop.enabled		= false;
		m_Active	= false;
	}
}
