/*
 * Shows how many puzzle items the player holds, with an icon chosen by story type, and slides the
 * window in and out from above. Awake hides the window first.
 */
using UnityEngine;
using TMPro;
using lorriMex;
using UnityEngine.UI;

public class UIPuzzlePieceWindow : MonoBehaviour
{
	[SerializeField] private UIAnimation m_UIAnimation = null;
	[SerializeField] private Image m_Icon = null;
	[SerializeField] private TextMeshProUGUI m_TextNum = null;

	// Animation
	private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_UP_IN;
	private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_UP_OUT;

	private eStoryType m_StoryType;

	private void Awake()
    {
		SetDisable();
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	/// <summary>
	/// 情報セットする
	/// </summary>
	public void SetParam()
	{
		// Story types other than DS and CS leave the previous icon in place. The count turns
		// yellow once it reaches the maximum: 10 of 10 is yellow, while 9 of 10 stays white.
		m_StoryType = GlobalParam.I.GetStoryType();
		// パズルのピース
		if( m_StoryType == eStoryType.DS )
		{
			WrappingImage.SetIcon( m_Icon, BaseIconLabel.COMMON_GOLD_BONE );
		}
		// パズルの魚
		if( m_StoryType == eStoryType.CS )
		{
			WrappingImage.SetIcon( m_Icon, BaseIconLabel.COMMON_GOLD_FISH );
		}

		// 所持数
		WrappingText.SetNum( m_TextNum, GlobalParam.I.GetHavePuzzle() );

		// MAXで色リセット
		WrappingText.SetColor( m_TextNum, 
			(GlobalParam.I.GetHavePuzzle() < GlobalParam.I.GetPuzzleMax() ? SetColorLabel.COLOR_TXT_WHITE : SetColorLabel.COLOR_TXT_YELLOW ) );

	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void StartAnimation()
	{
		// The current animation type is checked first, so a repeat call does not restart the
		// slide.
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
}
