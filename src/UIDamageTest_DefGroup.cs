/*
 * Shows defence states as a horizontal strip of icons, each with an NG overlay, inside a frame
 * whose width is recomputed from the entry count. The owner passes its accumulated state and value
 * lists to SetIcon, which starts the slide-in, hides every slot and redraws from slot 0.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System.Collections.Generic;


//-------------------------------------------------------------------------------------------
/**
@class		UIDamageTest_DefGroup
@brief		防御データグループ
*/
//-------------------------------------------------------------------------------------------


/// <summary>
/// 防御データグループ
/// </summary>
public class UIDamageTest_DefGroup : MonoBehaviour
{
	//------------------------------------------
	// 定数
	//------------------------------------------
	[SerializeField]
	lorriMex.UIAnimation				m_UIAnimation;		//!< アニメーション
	[SerializeField]
	RectTransform						m_RectTransform;	//!< 表示枠
	[SerializeField]
	Image[]		m_IconList;			//!< アイコンリスト
	[SerializeField]
	Image[]		m_NGIconList;		//!< NGアイコンリスト

    /// <summary>
    /// 開始アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_StartAnimation = lorriMex.eUIAnimation.MOVE_LEFT_IN;
    /// <summary>
    /// 終了アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_EndAnimation = lorriMex.eUIAnimation.MOVE_LEFT_OUT;

    // ラベル差分
    readonly float m_Space = 12;
    readonly float m_IconSize = 24;
    readonly float m_Offset = 6;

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
		for ( int i = 0; i < m_IconList.Length; i++ )
		{
			m_IconList[ i ].enabled = ( false );
			// m_NGIconList is indexed with m_IconList's length, so the two arrays must be the same
			// size.
			m_NGIconList[ i ].enabled = ( false );
		}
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
	/// 防御データリスト設定
	/// </summary>
	//------------------------------------------
    public void SetIcon( List<StateLabel> state_list, List<int> param_list)
    {
        // An empty list returns before the slide-in, leaving the strip as it was.
        if ( state_list.Count <= 0)
        {
            return;
        }

        StartAnimation();

        //------------------------------------------
        // アイコン表示
        //------------------------------------------
        for ( int i = 0; i < m_IconList.Length; i++ )
		{
			m_IconList[ i ].enabled = ( false );
			m_NGIconList[ i ].enabled = ( false );
		}

		// Entry i uses slot i, so state_list must not be longer than m_IconList; slots past the
		// count stay hidden by the loop above.
		for ( int i = 0; i < state_list.Count; i++ )
		{
            State pStateData = ExcelDBController.GetData( state_list[i]);
			WrappingImage.SetIcon( m_IconList[ i ], pStateData.IconName );
			// A value of zero or less shows the NG overlay; example: 0 shows it, 1 does not.
			m_NGIconList[ i ].enabled = ( param_list[ i ] <= 0 );
        }

		// ラベルの長さ設定
		Vector2 now_size = m_RectTransform.sizeDelta;
		// Only the width changes: 12 + 24n + 12 + 6(n - 1); example: n = 3 gives 12 + 72 + 12 + 12
		// = 108.
		now_size.x = m_Space + m_IconSize * state_list.Count + m_Space + ( state_list.Count - 1 ) * m_Offset; 
		m_RectTransform.sizeDelta = now_size;
	}
}
