/*
 * Controls a result screen with a fading base layer and optional background, two windows (index 0
 * drawn with the true window type, index 1 with the false one) and a key-wait indicator, each with
 * its own animation. SetWindowParam fills and animates one window, StartAnimation fades the base
 * in, StartKeyWait shows the indicator, and EndAnimation drives every part out. IsAnimation
 * reports whether any of the four animations still runs, so a caller can poll it before moving on.
 */
using TMPro;
using UnityEngine;
using lorriMex;
using System.Collections.Generic;

/// <summary>
/// UI勝利敗北
/// </summary>
public class UIWinLose : MonoBehaviour
{
	//------------------------------------------
	/// <summary>
	/// 定数
	/// </summary>
	//------------------------------------------
	[SerializeField]
	private lorriMex.UIAnimation
		m_UIAnimation;                                              //!< アニメーションコンポーネント
	[SerializeField]
	private UnityEngine.UI.Image
		m_ImageBG;                                                  //!< BG
	[SerializeField]
	private UIWinLoseWindow[]
		m_WinLoseWindow = new UIWinLoseWindow[2];                       //!< 勝利敗北ウインドウ
    [SerializeField]
    lorriMex.UIAnimation[]
        m_WinLoseAnimation;                     //!< アニメーション
    [SerializeField]
    lorriMex.UIAnimation
        m_KeyWaitAnimation;                     //!< アニメーション

    eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;                      //!< 開始アニメーション
	eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;                       //!< 終了アニメーション

    //------------------------------------------
    /// <summary>
    /// アウェイク
    /// </summary>
    //------------------------------------------
    private void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);

        // The key-wait animation is not configured here, only the base and both windows.
        m_WinLoseAnimation[0].SetTimeScaleEnable(false);
        m_WinLoseAnimation[1].SetTimeScaleEnable(false);
    }

    //------------------------------------------
    /// <summary>
    /// 表示無効
    /// </summary>
    //------------------------------------------
    public void SetDisable()
	{
        m_UIAnimation.SetDisable();

        m_KeyWaitAnimation.SetDisable();
        
        m_WinLoseAnimation[0].SetDisable();
        m_WinLoseAnimation[1].SetDisable();

        m_WinLoseWindow[0].SetDisable();
        m_WinLoseWindow[1].SetDisable();
    }
	
	//------------------------------------------
		/// <summary>
		/// アニメーション開始
		/// </summary>
		//------------------------------------------
		public void StartAnimation( bool bg_enable )
	{
		// Repeated calls leave a running fade-in alone, while the background flag below is applied
		// every time.
		if ( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{   //  現在のアニメーションと異なる場合
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}

		// 背景使用フラグ
		m_ImageBG.enabled = bg_enable;
	}
	
	//------------------------------------------
	/// <summary>
	/// アニメーション終了
	/// </summary>
	//------------------------------------------
	public void EndAnimation( eUIAnimation win_animation_type, eUIAnimation lose_animation_type )
	{
		// The windows receive their exit animations only when the base is still on its start
		// animation, so a second call does not replay them.
		if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
		{   
            //  開始アニメと現在のアニメが同じ場合
			m_UIAnimation.StartAnimation( m_EndAnimation );

            m_WinLoseAnimation[0].StartAnimation(win_animation_type);
            m_WinLoseAnimation[1].StartAnimation(lose_animation_type);
        }

        // The key-wait indicator is checked on its own, since StartKeyWait starts it with the same
        // start animation independently of the base.
        if ( m_KeyWaitAnimation.GetAnimationType() == m_StartAnimation )
        {
            m_KeyWaitAnimation.StartAnimation(m_EndAnimation);
        }
    }

    //------------------------------------------
    /// <summary>
    /// アニメーション判定
    /// </summary>
    //------------------------------------------
    public bool IsAnimation()
    {
        // Any one running animation counts; all four must be idle for false.
        if (m_UIAnimation.IsAnimation())
        {
            return true;
        }
        if (m_WinLoseAnimation[0].IsAnimation())
        {
            return true;
        }
        if (m_WinLoseAnimation[1].IsAnimation())
        {
            return true;
        }
        if ( m_KeyWaitAnimation.IsAnimation() )
        {
            return true;
        }

        return false;
    }

    //------------------------------------------
    /// <summary>
    /// ウインドウ設定
    /// </summary>
    //------------------------------------------
    public void SetWindowParam( int no, eUIAnimation animation_type, SystemTextLabel window_label, List<rLanguageText> message_list)
    {
        m_WinLoseAnimation[no].StartAnimation(animation_type);
        m_WinLoseWindow[no].SetActive( true );
        // Window 0 gets the true window type and window 1 the false one.
        m_WinLoseWindow[no].SetWindowType(no == 0);
        m_WinLoseWindow[no].SetLabel( window_label );
        // Exactly three message slots: missing ones are cleared with null and messages past the
        // third are ignored; example: one message fills slot 0 and clears slots 1 and 2.
        for (int i = 0; i < 3; i++)
        {
            if (i < message_list.Count)
            {
                m_WinLoseWindow[no].SetParam(i, message_list[i]);
            }
            if (i >= message_list.Count)
            {
                m_WinLoseWindow[no].SetParam(i, null);
            }
        }
    }

    public void StartKeyWait()
    {
        // Starts without the type check used in StartAnimation.
        m_KeyWaitAnimation.StartAnimation( m_StartAnimation );
    }
}
