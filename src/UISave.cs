/*
 * Shows the saving indicator as a singleton. StartAnimation picks the background and one of two
 * image positions and marks the indicator busy. With auto disable on, Update counts down a fixed
 * time and then fades it out; without it, the caller must call EndAnimation.
 */
using UnityEngine;
using lorriMex;

public class UISave : SingletonMonoBehaviour<UISave>
{
	[SerializeField] private UIAnimation m_UIAnimation = null;

	[SerializeField] private UnityEngine.UI.Image m_BGImage = null;	// BG使用管理
	[SerializeField] private GameObject m_SaveImageCenter = null; // 中心
	[SerializeField] private GameObject m_SaveImageRightTop = null; // 右上

	private bool m_IsBusy = false;
	private bool m_AutoDisable = false;
	private float m_LifeTime = 0f;

	// Animation
	private eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;
	private eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;

	protected override void OnSelfAwake()
	{
		//-------------------------------------------
		// 初期化
		//-------------------------------------------
		m_UIAnimation.SetTimeScaleEnable( false );
		SetDisable();
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
		lorriMex.RLib.SetSelfActive( m_SaveImageCenter, false );
		lorriMex.RLib.SetSelfActive( m_SaveImageRightTop, false );
		m_IsBusy = false;
		m_AutoDisable = false;
	}

	/// <summary>
	/// UI操作中フラグ
	/// </summary>
	public bool IsBusy()
	{
		return m_IsBusy;
	}

	/// <summary>
	/// アニメーション再生フラグ
	/// </summary>
	public bool IsAnimation()
	{
		return m_UIAnimation.IsAnimation();
	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void StartAnimation( bool bg_use, bool type_center, bool auto_disable )
	{
		m_BGImage.enabled = bg_use;
		// Exactly one of the two images is active: the centre one when type_center is true, the
		// top-right one otherwise.
		lorriMex.RLib.SetSelfActive( m_SaveImageCenter, type_center );
		lorriMex.RLib.SetSelfActive( m_SaveImageRightTop, !type_center );
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			// 開始
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}

		m_IsBusy = true;
		m_AutoDisable = auto_disable;
		// Every start resets the countdown, so a new save while the indicator is showing gets a
		// full 1.1 seconds again.
		m_LifeTime = 1.1f;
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

		// Busy drops as soon as the fade-out begins, not when it finishes.
		m_IsBusy = false;
	}

	/// <summary>
	/// Update処理
	/// </summary>
	private void Update()
	{
		// Auto終了しないなら戻る
		if( !m_IsBusy || !m_AutoDisable )
		{
			return;
		}

		// 再生中
		if( m_LifeTime > 0f )
		{
			// Unscaled time keeps the countdown running even while the game's time scale is 0.
			m_LifeTime -= Time.unscaledDeltaTime;
			return;
		}

		m_LifeTime = 0f;

		m_IsBusy = false;
		EndAnimation();
	}
}
