/*
 * Shows one add-state entry, a label and icon looked up from the state table plus a number, inside
 * a panel with its own slide-in and slide-out animation. The owning panel sets the animation pair,
 * then on each queue switch calls StartAnimation followed by SetParamPercent with the next entry.
 */
using UnityEngine;
using TMPro;

using lorriMex;
using UnityEngine.UI;

//-------------------------------------------------------------------------------------------
/**
@class		UIDamageTest_AddGroup
@brief		加算データグループ
*/
//-------------------------------------------------------------------------------------------

/// <summary>
/// 加算データグループ
/// </summary>
public class UIDamageTest_AddGroup : MonoBehaviour
{
	//------------------------------------------
	// 定数
	//------------------------------------------
	[SerializeField]
	lorriMex.UIAnimation			m_UIAnimation;		//!< アニメーション
	[SerializeField]
	TextMeshProUGUI							m_TextLabel;		//!< ラベルテキスト
	[SerializeField]
	TextMeshProUGUI							m_TextPercent;		//!< 加算テキスト
	[SerializeField]
	Image						m_Icon;				//!< アイコン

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
	}

	//------------------------------------------
	/// <summary>
	/// 開始終了アニメーション
	/// </summary>
	//------------------------------------------
    public void SetAnimationType( lorriMex.eUIAnimation start, lorriMex.eUIAnimation end )
	{
		// Only stored; takes effect at the next StartAnimation or EndAnimation check.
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
		// Skipping when the start animation is already reported keeps the owner's per-switch calls
		// from replaying the slide-in every wait period.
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
		// Only a panel currently on its start animation slides out; one already ended or disabled
		// is left alone.
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{   //  現在のアニメーションが同じ場合
			m_UIAnimation.StartAnimation( m_EndAnimation );
		}
	}

	//------------------------------------------
	/// <summary>
	/// パラメータ設定
	/// </summary>
	//------------------------------------------
    public void SetParamPercent( StateLabel _label, int _param)
    {
        // The label text and icon name both come from the state record for _label, while _param
        // only feeds the number text.
        State pStateData = ExcelDBController.GetData(_label);

        WrappingText.SetLanguageText(m_TextLabel, pStateData.ViewText, true);
        WrappingText.SetNum(m_TextPercent, _param, true);
        WrappingImage.SetIcon(m_Icon, pStateData.IconName, true);
    }
}
