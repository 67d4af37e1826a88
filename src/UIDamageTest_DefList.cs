/*
 * Shows defence states as a vertical list of rows, each row a UIDamageTest_DefParam that draws
 * icon, label and an optional value. SetIcon hides every row, fills rows in reverse order so the
 * first entry lands in the last used row, and sets the frame height from the count. Only six view
 * labels are drawn; any other state leaves its row hidden.
 */
using UnityEngine;
using lorriMex;
using System.Collections.Generic;


//-------------------------------------------------------------------------------------------
/**
@class		UIDamageTest_DefList
@brief		防御データリスト
*/
//-------------------------------------------------------------------------------------------


/// <summary>
/// 防御データリスト
/// </summary>
public class UIDamageTest_DefList : MonoBehaviour
{
	//------------------------------------------
	// 定数
	//------------------------------------------
	[SerializeField]
	lorriMex.UIAnimation				m_UIAnimation;		//!< アニメーション
	[SerializeField]
	RectTransform						m_RectTransform;	//!< 表示枠
    [SerializeField]
    UIDamageTest_DefParam[] 			m_Param;			//!< パラメータ
    
	/// <summary>
    /// 開始アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_StartAnimation = lorriMex.eUIAnimation.MOVE_LEFT_IN;
    /// <summary>
    /// 終了アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_EndAnimation = lorriMex.eUIAnimation.MOVE_LEFT_OUT;

    // ラベル差分
    readonly float m_Space = 8;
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
		// Rows start hidden, so the list shows nothing until SetIcon fills it.
		SetDisable();
	}

	//------------------------------------------
	/// <summary>
	/// 表示無効
	/// </summary>
	//------------------------------------------
	public void SetDisable()
	{
		m_UIAnimation.SetDisable();

		for ( int i = 0; i < m_Param.Length; i++ )
		{
			m_Param[ i ].SetDisable();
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
        // An empty list returns before anything changes.
        if ( state_list.Count <= 0)
        {
            return;
        }

        StartAnimation();

        //------------------------------------------
        // アイコン表示
        //------------------------------------------
        for ( int i = 0; i < m_Param.Length; i++ )
		{
			m_Param[ i ].SetDisable();
		}

		int id = 0;
		// i counts down while id counts up, so entries land in reversed rows; example with three
		// entries: entry 0 goes to row 2, entry 1 to row 1, entry 2 to row 0. m_Param must have at
		// least as many rows as there are entries.
		for ( int i = state_list.Count - 1; i >= 0; i-- )
		{
            StateLabel pState = state_list[id];
			int pParam = param_list[ id ];

			// 可視化できるステータスのみ
			//------------------------------------------
			// 物理反射
			//------------------------------------------
			if ( pState == StateLabel.VIEW_REF_PYH )
			{
				// Physical reflection is the one state drawn with a plain number; the NG flag is
				// set for values of zero or less.
				m_Param[ i ].SetParam( pState, pParam, pParam <= 0 );
			}
			//------------------------------------------
			// 魔術反射
			//------------------------------------------
			if ( pState == StateLabel.VIEW_REF_MAG )
			{
				// Magic reflection, parry, shield and guts all use the percentage mode with the
				// same NG rule.
				m_Param[ i ].SetPercent( pState, pParam, pParam <= 0 );
			}
			//------------------------------------------
			// パリィ
			//------------------------------------------
			if ( pState == StateLabel.VIEW_PARRY )
			{
				m_Param[ i ].SetPercent( pState, pParam, pParam <= 0 );
			}
			//------------------------------------------
			// 盾
			//------------------------------------------
			if ( pState == StateLabel.VIEW_SHIELD )
			{
				m_Param[ i ].SetPercent( pState, pParam, pParam <= 0 );
			}
			//------------------------------------------
			// マナバリア
			//------------------------------------------
			if ( pState == StateLabel.VIEW_MANA_BARRIER )
			{
				// Mana barrier shows no number, only icon, label and the NG flag.
				m_Param[ i ].SetParam( pState, pParam <= 0 );
			}
			//------------------------------------------
			// 踏ん張り
			//------------------------------------------
			if ( pState == StateLabel.VIEW_GUTS )
			{
				m_Param[ i ].SetPercent( pState, pParam, pParam <= 0 );
			}
			// id advances for every entry, drawn or not, so it stays aligned with the list while i
			// walks the rows.
			id++;
		}

		// ラベルの長さ設定
		Vector2 now_size = m_RectTransform.sizeDelta;
		// Only the height changes: 8 + 24n + 8 + 6(n - 1); example: n = 2 gives 8 + 48 + 8 + 6 =
		// 70.
		now_size.y = m_Space + m_IconSize * state_list.Count + m_Space + ( state_list.Count - 1 ) * m_Offset; 
		m_RectTransform.sizeDelta = now_size;
	}
}
