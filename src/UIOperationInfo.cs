/*
 * Fills an info panel with a name, an icon and help text for one of three sources: an operation,
 * an item's linked operation, or a status effect. Each source is looked up through
 * ExcelDBController. ParamReplace substitutes numbers into a reused language text, and the result
 * goes to the TextMeshPro fields. SetAnimationType can swap the start and end animation pair. The
 * start and end guards check the current animation type, so repeated calls don't replay an
 * animation.
 */
using UnityEngine;
using TMPro;
using lorriMex;
using UnityEngine.UI;

public class UIOperationInfo : MonoBehaviour
{
	[SerializeField] private UIAnimation m_UIAnimation = null;
	[SerializeField] private TextMeshProUGUI m_TextName = null;
	[SerializeField] private Image m_Icon = null;
	[SerializeField] private TextMeshProUGUI m_TextHelp = null;

	// Animation
	private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
	private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

	// 汎用
	private rLanguageText m_LanguageText = new rLanguageText();
	private rLanguageText m_StatusNameLanguageText = new rLanguageText();

	private void Awake()
    {
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	/// <summary>
	/// アニメーション設定
	/// </summary>
	public void SetAnimationType( eUIAnimation start_animation, eUIAnimation end_animation )
	{
		m_StartAnimation = start_animation;
		m_EndAnimation = end_animation;
	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void StartAnimation()
	{
		// Nothing happens if the start animation is already the current one, so calling this on
		// every selection change does not restart the slide-in.
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			// 開始
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}
	}

	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void EndAnimation()
	{
		// The exit only plays while the panel is on its start animation; a panel that was never
		// shown, or is already leaving, is left alone.
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			// 終了
			m_UIAnimation.StartAnimation( m_EndAnimation );
		}
	}

	/// <summary>
	/// 操作法情報をセットする
	/// </summary>
	public void SetParam( OperationLabel label )
	{
		// NONE slides the panel out. This overload never starts the animation itself, so showing
		// the panel is up to the caller.
		if( label == OperationLabel.NONE )
		{
			// 終了
			EndAnimation();
			return;
		}

		Operation pExcelOperation = ExcelDBController.GetData( label );
		int operation_lv = GlobalParam.I.GetOperationLv( label );      // 操作法Lvを調べる

		// Levels of 1 or below, including 0, take the first name, and levels 2 and 3 take the
		// later names; a level above 3 leaves the name that was already shown.
		if( operation_lv <= 1 )
		{
			WrappingText.SetLanguageText( m_TextName, pExcelOperation.OperationNameI, true );
		}
		if( operation_lv == 2 )
		{
			WrappingText.SetLanguageText( m_TextName, pExcelOperation.OperationNameII, true );
		}
		if( operation_lv == 3 )
		{
			WrappingText.SetLanguageText( m_TextName, pExcelOperation.OperationNameIII, true );
		}

		// アイコンセット
		WrappingImage.SetIcon( m_Icon, BaseIconLabel.COMMON_OPERATION );

		// パラメータをセットし文章置換え
		int paramA = 0;
		int paramB = 0;
		int paramC = 0;
		// The param arrays are indexed by level minus one, so level 2 reads index 1. Levels
		// outside 1 to 3 fall back to zeros instead of indexing out of range.
		if( operation_lv >= 1 && operation_lv <= 3 )
		{
			paramA = pExcelOperation.ParamA[operation_lv - 1];
			paramB = pExcelOperation.ParamB[operation_lv - 1];
			paramC = pExcelOperation.ParamC[operation_lv - 1];
		}
		GameSystem.I.ParamReplace( m_LanguageText, pExcelOperation.OperationInfo, paramA, paramB, paramC );
		WrappingText.SetLanguageText( m_TextHelp, m_LanguageText, true );
	}

	/// <summary>
	/// アイテム情報から操作法情報をセットする
	/// </summary>
	public void SetParam( ItemLabel label )
	{
		// アイテムIDに対応した操作法labelを取得
		OperationLabel ope_label = GlobalParam.I.GetItemToOperationLabel( label );
		// The item supplies both the linked operation and its level. A missing operation or a
		// level of 0 slides the panel out instead of showing the first-level name.
		int operation_lv = GlobalParam.I.GetItemToOperationLv( label );

		// 操作法なし
		if( ope_label == OperationLabel.NONE || operation_lv == 0 )
		{
			// 終了
			EndAnimation();
			return;
		}

		// 表示開始
		StartAnimation();

		Operation pExcelOperation = ExcelDBController.GetData( ope_label );

		if( operation_lv <= 1 )
		{
			WrappingText.SetLanguageText( m_TextName, pExcelOperation.OperationNameI, true );
		}
		if( operation_lv == 2 )
		{
			WrappingText.SetLanguageText( m_TextName, pExcelOperation.OperationNameII, true );
		}
		if( operation_lv == 3 )
		{
			WrappingText.SetLanguageText( m_TextName, pExcelOperation.OperationNameIII, true );
		}

		// アイコンセット
		WrappingImage.SetIcon( m_Icon, BaseIconLabel.COMMON_OPERATION );

		// パラメータをセットし文章置換え
		int paramA = 0;
		int paramB = 0;
		int paramC = 0;
		if( operation_lv >= 1 && operation_lv <= 3 )
		{
			paramA = pExcelOperation.ParamA[operation_lv - 1];
			paramB = pExcelOperation.ParamB[operation_lv - 1];
			paramC = pExcelOperation.ParamC[operation_lv - 1];
		}
		GameSystem.I.ParamReplace( m_LanguageText, pExcelOperation.OperationInfo, paramA, paramB, paramC );
		WrappingText.SetLanguageText( m_TextHelp, m_LanguageText, true );
	}

	/// <summary>
	/// ステータスデータ情報をセットする
	/// </summary>
	public void SetParam( CharaStatusInfo pStatusInfo )
	{
		State pc_status = ExcelDBController.GetData( pStatusInfo.label );

		// The status name is built in its own language text buffer, apart from the help text
		// buffer filled below, and both take the status info's two params.
		GameSystem.I.ParamReplace( m_StatusNameLanguageText, pc_status.StatusName, pStatusInfo.ParamA, pStatusInfo.ParamB );
		WrappingText.SetLanguageText( m_TextName, m_StatusNameLanguageText, true );
		WrappingImage.SetIcon( m_Icon, pc_status.IconName, true );
		GameSystem.I.ParamReplace( m_LanguageText, pc_status.StatusInfo, pStatusInfo.ParamA, pStatusInfo.ParamB );
		WrappingText.SetLanguageText( m_TextHelp, m_LanguageText, true );
	}
}
