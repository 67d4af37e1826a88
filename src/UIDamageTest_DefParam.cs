/*
 * One defence row with three display modes that share icon, NG overlay and label: no value, plain
 * number and percentage. Each mode fills its own text fields and turns off the ones it does not
 * use, so a reused row can switch mode with any single call.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using lorriMex;


/// <summary>
/// 防御データテキスト
/// </summary>
public class UIDamageTest_DefParam : MonoBehaviour
{
	[SerializeField]
	TextMeshProUGUI		m_TextLabel;			//!< ラベルテキスト
	[SerializeField]
	TextMeshProUGUI		m_TextNumParam;			//!< 数値テキスト
    [SerializeField]
    TextMeshProUGUI		m_TextNumPercent;		//!< 数値テキスト（パーセント表示）
    [SerializeField]
    TextMeshProUGUI		m_TextLabelPercent;		//!< ラベルテキスト（パーセント表示）
    [SerializeField]
    Image				m_Icon;					//!< アイコン
	[SerializeField]
	Image				m_NGIcon;				//!< NGアイコン

	//------------------------------------------
	/// <summary>
	/// 表示無効
	/// </summary>
	//------------------------------------------
	public void SetDisable()
	{
		// Hides all six components; the owning list calls this on every row before a redraw.
		m_TextLabel.enabled = ( false );
		m_TextNumParam.enabled = ( false );
		m_TextNumPercent.enabled = ( false );
		m_TextLabelPercent.enabled = ( false );
		m_Icon.enabled = ( false );
		m_NGIcon.enabled = ( false );
	}

	//------------------------------------------
	/// <summary>
	/// 防御パラメータ：数値なし
	/// </summary>
	//------------------------------------------
    public void SetParam( StateLabel state_label, bool icon_ng)
    {
        State pStateData = ExcelDBController.GetData(state_label);
        WrappingImage.SetIcon(m_Icon, pStateData.IconName);
        m_NGIcon.enabled = (icon_ng);
        WrappingText.SetLanguageText(m_TextLabel, pStateData.ViewText);
        // This mode sets no colour, unlike the other two, and hides every number field.
        m_TextNumParam.enabled = (false);
        m_TextLabelPercent.enabled = (false);
        m_TextNumPercent.enabled = (false);
    }

	//------------------------------------------
	/// <summary>
	/// 防御パラメータ
	/// </summary>
	//------------------------------------------
    public void SetParam(StateLabel state_label, int num, bool icon_ng)
    {
        SetColorLabel color = SetColorLabel.COLOR_TXT_WHITE;
        // icon_ng greys the label and value and shows the overlay; otherwise both are white.
        if (icon_ng)
        {
            color = SetColorLabel.COLOR_TXT_GRAY;
        }
        State pStateData = ExcelDBController.GetData(state_label);
        WrappingImage.SetIcon(m_Icon, pStateData.IconName);

        m_NGIcon.enabled = (icon_ng);
        WrappingText.SetLanguageText(m_TextLabel, pStateData.ViewText, color);
        WrappingText.SetNum(m_TextNumParam, num, color);
        m_TextLabelPercent.enabled = (false);
        m_TextNumPercent.enabled = (false);
    }

    /// <summary>
    /// 防御パラメータ
    /// </summary>
    public void SetPercent(StateLabel state_label, int percent, bool icon_ng)
    {
        SetColorLabel color = SetColorLabel.COLOR_TXT_WHITE;
        if (icon_ng)
        {
            color = SetColorLabel.COLOR_TXT_GRAY;
        }
        State pStateData = ExcelDBController.GetData(state_label);
        WrappingImage.SetIcon(m_Icon, pStateData.IconName);

        m_NGIcon.enabled = (icon_ng);
        WrappingText.SetLanguageText(m_TextLabel, pStateData.ViewText, color);
        m_TextNumParam.enabled = (false);
        // The percent label is switched on explicitly and given the same colour as the value.
        m_TextLabelPercent.enabled = (true);
        WrappingText.SetColor(m_TextLabelPercent, color);
        WrappingText.SetNum(m_TextNumPercent, percent, color);
    }
}
