/*
 * Fills the battle cursor info panel for the map cell at csl_x, csl_y: terrain avoid and hit
 * bonuses, terrain name, coordinates, height split into two digits, turn count with an optional
 * limit, and the current operation name with an optional key icon. The panel slides in from the
 * right and out again through UIAnimation. StartAnimation does nothing if the slide-in is already
 * the current animation, and EndAnimation acts only when it is.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIBattleInfo : MonoBehaviour
{
	[SerializeField]
	private UIAnimation		m_UIAnimation;

	[Header("▼ OperationGroup")]
	[SerializeField]
	private GameObject		m_OperationGroup;

	[SerializeField]
	private TextMeshProUGUI	m_TextOperation;

	[SerializeField]
	private Image				m_ImageOperation;

	[Header("▼ LandBonus")]
	[SerializeField]
	private TextMeshProUGUI	m_TextAvdBonus;

	[SerializeField]
	private Image			m_IconAvdBonus;

	[SerializeField]
	private TextMeshProUGUI	m_TextHitBonus;

	[SerializeField]
	private Image			m_IconHitBonus;

	[Header("▼ LandName")]
	[SerializeField]
	private TextMeshProUGUI	m_TextLandName;

	[Header("▼ PositionGroup")]
	[SerializeField]
	private TextMeshProUGUI m_TextPositionX;

	[SerializeField]
	private TextMeshProUGUI m_TextPositionY;

	[SerializeField]
	private TextMeshProUGUI m_TextHeight1;

	[SerializeField]
	private TextMeshProUGUI	m_TextHeight2;

	[Header("▼ TurnNumGroup")]
	[SerializeField]
	private GameObject		m_GoTurnLimit;

	[SerializeField]
	private TextMeshProUGUI m_TextTurnLimit;

	[SerializeField]
	private TextMeshProUGUI m_TextTurnNum;

	/// <summary>
	/// Reused on every SetParam call; its ja and en fields are overwritten each time.
	/// </summary>
	private rLanguageText	m_OperationLanguageText		= new rLanguageText();
	private eUIAnimation	m_StartAnimation	= eUIAnimation.MOVE_RIGHT_IN;
	private eUIAnimation	m_EndAnimation		= eUIAnimation.MOVE_RIGHT_OUT;

    private void Awake()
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
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}
	}

	public void EndAnimation()
	{
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation );
		}
	}

	public void SetParam( int csl_x, int csl_y, int turn, int limit, OperationLabel operation_label, bool key_image = false )
	{
		MapInfo	map_info	= Scene_Battle_Behaviour.R.battle.GetMapData( csl_x, csl_y );

		WrappingText.SetNum( m_TextAvdBonus,	map_info.pMapChip.AvdBonus );
		WrappingText.SetNum( m_TextHitBonus,	map_info.pMapChip.HitBonus );
		WrappingText.SetLanguageText( m_TextLandName,	map_info.pMapChip.MapChipName );

		// HeightTop10 is split into its tens and units digits: 37 gives 3 and 7. Integer division
		// truncates toward zero, so -37 gives -3 and -7.
		var	height1	= map_info.HeightTop10 / 10;
		var	height2	= map_info.HeightTop10 - height1 * 10;
		WrappingText.SetNum( m_TextPositionX,	csl_x );
		WrappingText.SetNum( m_TextPositionY,	csl_y );
		WrappingText.SetNum( m_TextHeight1,	height1 );
		WrappingText.SetNum( m_TextHeight2,	height2 );

		// The limit object is hidden when limit is zero or negative, and its text is only
		// rewritten while it is shown.
		RLib.SetSelfActive( m_GoTurnLimit.gameObject, 0 < limit );
		if( 0 < limit )
		{
			WrappingText.SetNum( m_TextTurnLimit,	limit );
		}
		WrappingText.SetNum( m_TextTurnNum,		turn );
		
		Operation	opr		= ExcelDBController.GetData( operation_label );
		int			opr_lv	= GlobalParam.I.GetOperationLv( operation_label );

		// Operation levels 1 to 3 pick the matching name variant after the shared prefix text; any
		// other level, including 0, shows the prefix followed by the short none text, in both
		// languages.
		if( opr_lv == 1 )
		{
			m_OperationLanguageText.ja	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.ja + opr.OperationNameI.ja;
			m_OperationLanguageText.en	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.en + opr.OperationNameI.en;
		}
		else if( opr_lv == 2 )
		{
			m_OperationLanguageText.ja	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.ja + opr.OperationNameII.ja;
			m_OperationLanguageText.en	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.en + opr.OperationNameII.en;
		}
		else if( opr_lv == 3 )
		{
			m_OperationLanguageText.ja	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.ja + opr.OperationNameIII.ja;
			m_OperationLanguageText.en	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.en + opr.OperationNameIII.en;
		}
		else
		{
			m_OperationLanguageText.ja	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.ja + ExcelDBController.GetData( SystemTextLabel.TXT_COMMON_NONE_SHORT ).text.ja;
			m_OperationLanguageText.en	= ExcelDBController.GetData( SystemTextLabel.TXT_TURNINFO_OPERATION ).text.en + ExcelDBController.GetData( SystemTextLabel.TXT_COMMON_NONE_SHORT ).text.en;
		}

		WrappingText.SetLanguageText( m_TextOperation, m_OperationLanguageText );
		WrappingImage.SetIcon( m_ImageOperation, DF.GetKeyIcon( eKeyConfig.X ), key_image );

		// Places the key icon to the left of the operation text with a 4 unit gap: a preferred
		// width of 120 puts it at x -124. This has to follow the text update above, since
		// preferredWidth is measured from that text.
		if( key_image )
		{
			RectTransform	rt		= m_ImageOperation.GetComponent<RectTransform>();
			Vector2			pos		= rt.anchoredPosition;
			pos.x	= -( m_TextOperation.preferredWidth + 4.0f );
			rt.anchoredPosition	= pos;
		}
	}
}
