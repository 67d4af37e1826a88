/*
 * Draws the attack summary: crit and hit values, side and back direction icons, and one HP/MP slot
 * whose label, icon, text and colour follow the damage kind and sign. The three canvas groups act
 * as visibility switches: CanvasGroupInitialize hides them all, SetParam reveals crit and hit, and
 * only SetDamageParam reveals the HP/MP slot. The owner therefore calls CanvasGroupInitialize,
 * then SetParam, then SetDamageParam as needed, and may call SetDamageParam again later to swap
 * the slot between HP and MP.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;


//-------------------------------------------------------------------------------------------
/**
@class		UIDamageTest_DamageGroup
@brief		HP・MPダメージグループ
*/
//-------------------------------------------------------------------------------------------

/// <summary>
/// HP・MPダメージグループ
/// </summary>
public class UIDamageTest_DamageGroup : MonoBehaviour
{
    //------------------------------------------
    // 定数
    //------------------------------------------
    [SerializeField]
	lorriMex.UIAnimation			m_UIAnimation;


	[Header("▼ CRTGroup")]
	[SerializeField]
	CanvasGroup					m_CanvasCRTGroup;		//!< CRTグループ
	[SerializeField]
	TextMeshProUGUI 				m_TextNumCRT;			//!< 数値テキスト
	[SerializeField]
	Image						m_IconCRT;				//!< アイコン

	// HITGROUP
	[Header("▼ HITGroup")]
	[SerializeField]
	CanvasGroup					m_CanvasHITGroup;		//!< HITグループ
	[SerializeField]
	TextMeshProUGUI 				m_TextNumHIT;			//!< 数値テキスト
	[SerializeField]
	Image						m_IconHIT;				//!< アイコン

	[Header("▼ HPGroup")]
	[SerializeField]
	CanvasGroup					m_CanvasHPGroup;		//!< HPグループ
	[SerializeField]
	TextMeshProUGUI 				m_TextLabelHP;			//!< ラベルテキスト
    [SerializeField]
    TextMeshProUGUI 				m_TextNumHP;			//!< 数値テキスト
    [SerializeField]
	Image						m_IconHP;				//!< アイコン

	[Header("▼ DirectGroup")]
	[SerializeField]
	Image						m_ImageSideAtk;			//!< 側面攻撃アイコン
	[SerializeField]
	Image						m_ImageBackAtk;			//!< 背面攻撃アイコン

    /// <summary>
    /// 開始アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_StartAnimation = lorriMex.eUIAnimation.MOVE_LEFT_IN;
    /// <summary>
    /// 終了アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_EndAnimation = lorriMex.eUIAnimation.MOVE_LEFT_OUT;

    //------------------------------------------
    /// <summary>
    /// アウェイク
    /// </summary>
    //------------------------------------------
    void Awake()
	{
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	//------------------------------------------
	/// <summary>
	/// 表示無効
	/// </summary>
	//------------------------------------------
	public void SetDisable()
	{
		m_UIAnimation.SetDisable();

		// Hides the three groups as well, so a later start shows no values from the previous
		// preview until they are set again.
		CanvasGroupInitialize();
	}

	//------------------------------------------
	/// <summary>
	/// 開始終了アニメーション
	/// </summary>
	//------------------------------------------
    public void SetAnimationType( lorriMex.eUIAnimation start, lorriMex.eUIAnimation end )
	{
		m_StartAnimation = start;
		m_EndAnimation = end;
	}

	//------------------------------------------
	/// <summary>
	/// アニメーション開始
	/// </summary>
	//------------------------------------------
	public void StartAnimation()
	{
		if ( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{   //  現在のアニメーションと異なる場合
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}
	}

	//------------------------------------------
	/// <summary>
	/// アニメーション終了
	/// </summary>
	//------------------------------------------
	public void EndAnimation()
	{
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{   //  現在のアニメーションが同じ場合
			m_UIAnimation.StartAnimation( m_EndAnimation );
		}
	}

	//------------------------------------------
	/// <summary>
	/// Canvas初期化
	/// </summary>
	//------------------------------------------
	public void CanvasGroupInitialize()
	{
		// Alpha 0 hides each group's contents without disabling its objects; each group is set
		// back to 1 only by the method that fills it.
		m_CanvasCRTGroup.alpha = 0;
		m_CanvasHITGroup.alpha = 0;
		m_CanvasHPGroup.alpha = 0;
	}

	//------------------------------------------
	/// <summary>
	/// 命中回避パラメータ
	/// </summary>
	//------------------------------------------
	public void SetParam( int hit_param, int crt_param, bool side, bool back )
	{
		// Repeated calls do not restart the slide-in because of the start-type check.
		StartAnimation();

		// CRT
		m_CanvasCRTGroup.alpha = 1;
		WrappingImage.SetIcon( m_IconCRT, BaseIconLabel.PARAM_CRT );
        // Negative values mean no value; example: the -1 crit from the heal and hit previews shows
        // the none text in label colour instead of a number.
        if ( crt_param >= 0)
        {
            WrappingText.SetNum( m_TextNumCRT, crt_param, SetColorLabel.COLOR_TXT_WHITE);
        }
        else
        {
		    WrappingText.SetLanguageText( m_TextNumCRT, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_LABEL);
        }

		// HIT
		m_CanvasHITGroup.alpha = 1;
		WrappingImage.SetIcon( m_IconHIT, BaseIconLabel.PARAM_HIT );
        if (hit_param >= 0)
        {
            WrappingText.SetNum(m_TextNumHIT, hit_param, SetColorLabel.COLOR_TXT_WHITE);
        }
        else
        {
		    WrappingText.SetLanguageText(m_TextNumHIT, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_LABEL);
        }

		// 攻撃方位
		m_ImageSideAtk.enabled = side;
		m_ImageBackAtk.enabled = back;
	}

	//------------------------------------------
	/// <summary>
	/// ダメージパラメータ設定
	/// </summary>
	//------------------------------------------
	public void SetDamageParam( eDamageTarget damage_type, int dmg_param )
	{
		StartAnimation();

		// The single slot serves both HP and MP; each call overwrites label and icon, so the
		// owner's alternation swaps them in place.
		m_CanvasHPGroup.alpha = 1;

		if ( damage_type == eDamageTarget.MP )
		{
			WrappingText.SetLanguageText( m_TextLabelHP, SystemTextLabel.TXT_DAMAGE_WINDOW_MP);
			WrappingImage.SetIcon( m_IconHP, BaseIconLabel.PARAM_MP );
		}
		else
		{
			WrappingText.SetLanguageText( m_TextLabelHP, SystemTextLabel.TXT_DAMAGE_WINDOW_HP);
			WrappingImage.SetIcon( m_IconHP, BaseIconLabel.PARAM_HP );
		}

		// Both signs are tested because the owner negates incoming damage, so the none and
		// question markers arrive negated and are still recognised.
		if ( dmg_param == DF.DAMAGE_NONE || dmg_param == -DF.DAMAGE_NONE )
		{
			WrappingText.SetLanguageText( m_TextNumHP, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_LABEL);
			return;
		}
		// These early returns skip the colour step and the enabling below, so the text keeps the
		// colour passed to SetLanguageText.
		if ( dmg_param == DF.DAMAGE_QUESTION || dmg_param == -DF.DAMAGE_QUESTION )
		{
			WrappingText.SetLanguageText( m_TextNumHP, SystemTextLabel.TXT_DAMAGE_GAMBLEBLOW, SetColorLabel.COLOR_TXT_WHITE);
			return;
		}

		// Only the numeric path switches the number text on here.
		m_TextNumHP.enabled = true;

        if (dmg_param < 0)
        {
            WrappingText.SetNum(m_TextNumHP, dmg_param);
        }

        if (dmg_param == 0)
        {
            WrappingText.SetNum(m_TextNumHP, dmg_param);
        }

        // Positive values get an explicit plus sign through TextMeshPro's SetText format; example:
        // 20 is shown as +20.
        if (dmg_param > 0)
        {
            m_TextNumHP.SetText("+{0}", dmg_param);
        }

        // Colour follows the sign: since the owner negates damage, a damage of 35 arrives as -35
        // and is red, a negative damage arrives positive and is blue, and 0 is white.
        if ( dmg_param < 0 )
		{
			WrappingText.SetColor( m_TextNumHP, SetColorLabel.COLOR_TXT_RED );
		}

		if ( dmg_param == 0 )
		{
			WrappingText.SetColor( m_TextNumHP, SetColorLabel.COLOR_TXT_WHITE );
		}

		if ( dmg_param > 0 )
		{
			WrappingText.SetColor( m_TextNumHP, SetColorLabel.COLOR_TXT_BLUE );
		}
	}
}
