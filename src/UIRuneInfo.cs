/*
 * Fills a rune info panel with the rune's type, whether its effect may stack, a row of equipment
 * icons dimmed where the rune cannot go, and help text with two numbers substituted in. NONE
 * slides the panel out; showing the panel is left to StartAnimation.
 */
using UnityEngine;
using TMPro;
using lorriMex;
using UnityEngine.UI;

public class UIRuneInfo : MonoBehaviour
{
	[SerializeField] private UIAnimation m_UIAnimation = null;

	[SerializeField] private UIEquipInfo_Child02 m_EquipInfoChild = null;
	[SerializeField] private UISkillInfo_Child m_SkillInfoChild = null;
	[SerializeField] private UIWindowName m_WindowName = null;

	[SerializeField] private TextMeshProUGUI m_TextHelp = null;

	[Header( "▼ limit_group" )]
	[SerializeField] private Image[] m_Icons = null;

	// Animation
	private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
	private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

	// 汎用
	private rLanguageText m_LanguageText = new rLanguageText();

	private void Awake()
    {
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void StartAnimation()
	{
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
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			// 終了
			m_UIAnimation.StartAnimation( m_EndAnimation );
		}
	}

	/// <summary>
	/// ルン情報をセットする
	/// </summary>
	public void SetParam( RuneLabel label )
	{
		if( label == RuneLabel.NONE )
		{
			// 終了
			EndAnimation();
			return;
		}

		// The rune row's Param must hold at least two values for the help text built at the end.
		Rune pExcelRune = ExcelDBController.GetData( label );

		// 装備種類
		m_EquipInfoChild.SetParam(
			SystemTextLabel.TXT_INFO_LABEL_RUNE_TYPE,
			pExcelRune.RuneLabel );

		// 効果が重複するかどうか
		EnchantCategory enchantCategory = ExcelDBController.GetData( pExcelRune.EnchantCategory );
		// Stacking comes from the rune's enchant category rather than from the rune row, and it
		// picks the OK or NG text.
		m_SkillInfoChild.SetParam(
			SystemTextLabel.TXT_INFO_LABEL_RUNE_DOUBLE_EFFECT, // 効果重複
			enchantCategory.Duplication ? 
			SystemTextLabel.TXT_INFO_MES_OK : // 重複OK
			SystemTextLabel.TXT_INFO_MES_NG ); // 重複NG

		// 個別設定
		m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_CUSTOM_LIMIT );

		// 装備制限アイコン
		for( int i = 0; i < pExcelRune.Equip.Length; i++ )
		{
			// Icon i uses the label i steps after EQUIP_KNIFE, so the Equip flags must follow that
			// icon order, and m_Icons needs at least Equip.Length entries. Allowed slots show at
			// full alpha and the rest at half.
			WrappingImage.SetIcon( m_Icons[i], ( BaseIconLabel )( BaseIconLabel.EQUIP_KNIFE + i ) );

			// 装備できるかどうか
			RLib.SetAlpha( m_Icons[i], pExcelRune.Equip[i] ? 1f : 0.5f );
		}

		// パラメータをセットし文章置換え
		GameSystem.I.ParamReplace( m_LanguageText, pExcelRune.RuneInfo, pExcelRune.Param[0], pExcelRune.Param[1] );
		WrappingText.SetLanguageText( m_TextHelp, m_LanguageText, true );
	}
}
