/*
 * Shows a scrollable list of a character's visible status effects, with a detail panel for the
 * selected entry. It turns pad input into list movement, page turns, character switching, info
 * page cycling and closing. Initialize or UpdateList stores the character, rebuilds the filtered
 * and sorted list, and passes its count and the OnBuffListUpdate row callback to the scroll list,
 * which calls back for each row it draws. UpdateFunc is called by the owner, and the stored
 * callbacks report key hint refreshes, closing and character change requests. SetDisable, which is
 * also set as the fade-out callback, clears every stored reference.
 */
using lorriMex;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using UnityEngine.UI;

//******************************************************************************
//
//      UIBuffListクラス.
//
//******************************************************************************
public class UIBuffList : MonoBehaviour
{
	//==============================================================================
	//		変数
	//==============================================================================
	[SerializeField]
	private UIAnimation m_UIAnimation;
	eUIAnimation		m_StartAnimation	= eUIAnimation.ALPHA_IN;
	eUIAnimation		m_EndAnimation		= eUIAnimation.ALPHA_OUT;

	[SerializeField]
	private UIScrollList			m_UIScrollList;

	[SerializeField]
	private UIOperationInfo			m_Info;

	/// <summary>
	/// Filtered and sorted copy of the character's status entries; the indices passed to
	/// OnBuffListUpdate refer to this list, not to the character's own.
	/// </summary>
	List<CharaStatusInfo>		m_BuffList				= new List<CharaStatusInfo>(32);

	CharaInfo					m_pChara;

	/// <summary>
	/// Shared buffer that ParamReplace fills for each row before the text is written to that row.
	/// </summary>
	rLanguageText				m_BuffNameLanguageText	= new rLanguageText();

	System.Action						m_OnKeyAnnounceUpdate;
	System.Action						m_OnEnd;

	UIBattleCharaInfoSub				m_UIBattleCharaInfoSub;
	/// <summary>
	/// Whether the Y key may cycle the info page; it is also passed to the Y key hint.
	/// </summary>
	bool								m_EnableInfoChange;
	/// <summary>
	/// When this is null, UpdateFunc skips L1/R1 character switching entirely.
	/// </summary>
	System.Action<int>					m_OnCharaChange;

	//********************************************************************************
	/// <summary>
	/// 起動時処理
	/// </summary>
	//********************************************************************************
	private void Awake()
	{
		//--------------------
		// アニメーション
		//--------------------
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	//********************************************************************************
	/// <summary>
	/// 無効化
	/// </summary>
	//********************************************************************************
	public	void	SetDisable()
	{
		// References are dropped so that a disabled list holds no character or callbacks until
		// Initialize runs again.
		m_pChara					= null;
		m_OnKeyAnnounceUpdate		= null;
		m_OnCharaChange				= null;
		m_OnEnd						= null;
		m_UIBattleCharaInfoSub		= null;

		m_BuffList.Clear();
		m_UIAnimation.SetDisable();
		m_UIScrollList.SetDisable();
		m_Info.SetDisable();
	}

	//********************************************************************************
	/// <summary>
	/// 始まり、終りアニメーションタイプの設定
	/// </summary>
	//********************************************************************************
	public	void	SetAnimationType( eUIAnimation start, eUIAnimation end )
	{
		m_UIScrollList.SetAnimation( start, end );
	}

	//********************************************************************************
	/// <summary>
	/// 開始アニメーション
	/// </summary>
	//********************************************************************************
	public void StartAnimation()
	{
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	//********************************************************************************
	/// <summary>
	/// 終了アニメーション
	/// </summary>
	//********************************************************************************
	public void EndAnimation()
	{
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
			// Registers SetDisable as the callback of the fade-out that was just started, so the
			// list's state is cleared through the animation.
			m_UIAnimation.SetCallback( () =>
			{
				SetDisable();
			} );
		}
	}

	//********************************************************************************
	/// <summary>
	/// アニメーション中？
	/// </summary>
	//********************************************************************************
	public bool IsAnimation()
	{
		return m_UIAnimation.IsAnimation();
	}

	//********************************************************************************
	/// <summary>
	/// Buffリスト作成
	/// </summary>
	//********************************************************************************
	public void Initialize( CharaInfo pChara, UIBattleCharaInfoSub charaInfoSub, bool enable_info, System.Action OnKeyAnnounceUpdate, System.Action OnEnd, System.Action<int> OnCharaChange = null )
	{
		m_pChara					= pChara;
		m_OnKeyAnnounceUpdate		= OnKeyAnnounceUpdate;
		m_OnEnd						= OnEnd;
		m_UIBattleCharaInfoSub		= charaInfoSub;
		m_EnableInfoChange			= enable_info;
		m_OnCharaChange				= OnCharaChange;

		// The list must be rebuilt before Setup so the count passed matches what OnBuffListUpdate
		// will index.
		_CreateBuffList();

		m_UIScrollList.Setup( m_BuffList.Count, OnBuffListUpdate, true );

		m_UIScrollList.SetLabelText( SystemTextLabel.TXT_LIST_LABEL_TURN, SystemTextLabel.NONE, SystemTextLabel.NONE );
		m_UIScrollList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_STATUS );

		// With no entries there is nothing to describe, so the detail panel is sent out.
		if( m_BuffList.Count <= 0 )
		{
			m_Info.EndAnimation();
		}

		m_UIScrollList.StartAnimation( false );
	}
	
	/// <summary>
	/// Rebuilds the list for another character and keeps the callbacks and info flag from
	/// Initialize; unlike Initialize, it also sets the scroll list to slide in and out to the
	/// right.
	/// </summary>
	public void UpdateList( CharaInfo pChara )
	{ 
        m_pChara = pChara;

        _CreateBuffList();

		m_UIScrollList.Setup( m_BuffList.Count, OnBuffListUpdate, true );
		m_UIScrollList.SetAnimation( eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT );

		m_UIScrollList.SetLabelText( SystemTextLabel.TXT_LIST_LABEL_TURN, SystemTextLabel.NONE, SystemTextLabel.NONE );
		m_UIScrollList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_STATUS );

		if( m_BuffList.Count <= 0 )
		{
			m_Info.EndAnimation();
		}

		m_UIScrollList.StartAnimation( false );
	}

	//********************************************************************************
	/// <summary>
	/// Buffリスト作成
	/// </summary>
	//********************************************************************************
	private void _CreateBuffList()
	{
		// Clearing first means a rebuild never keeps entries from a previous character.
		m_BuffList.Clear();

		//--------------------
		// データをコピー
		//--------------------
		for( int sts_no = 0 ; sts_no < m_pChara.s.Status.Count ; sts_no++ )
		{
			//--------------------
			// 見せるべきか確認
			//--------------------
			var sts = ExcelDBController.GetData( m_pChara.s.Status[sts_no].label );
			// Entries whose data record has view set to false are left out of the list but stay on
			// the character.
			if( sts.view == false )
			{
				continue;
			}

			m_BuffList.AddEx( m_pChara.s.Status[sts_no] );
		}

		//--------------------
		// 順序の入れ替え
		//--------------------
		m_BuffList.Sort( MCompare.CharaStatusInfoTurn );
    }

	//********************************************************************************
	/// <summary>
	/// Buffリスト更新
	/// </summary>
	//********************************************************************************
	private	void	OnBuffListUpdate( int _index, int _selectPos, Component _item )
	{
		var act = _item as UIScrollList_ChildBase;

		// Each row is blanked first, so an empty list or an out-of-range index leaves a cleared
		// row instead of stale content.
		act.AllDisable();

		// An empty list, or an index outside 0..Count-1, returns after blanking and leaves the row
		// empty.
		if( m_BuffList.Count <= 0 )
		{
			return;
		}

		//--------------------
		// 要素参照
		//--------------------
		if( _index < 0 || _index >= m_BuffList.Count )
		{
			return;
		}

		var busu_data	= m_BuffList[_index];
		var label_sts	= busu_data.label;
		var st			= ExcelDBController.GetData( label_sts );

		//--------------------
		// 情報更新
		//--------------------
		if( _selectPos == _index )
		{
			// Only the row at the selection position feeds the detail panel, so the panel follows
			// the cursor as rows are redrawn.
			m_Info.StartAnimation();
			m_Info.SetParam( busu_data );
		}

		// Inactive entries are drawn with gray text and a half-transparent icon; active ones use
		// the base color and full opacity.
		bool isActive = m_pChara.IsActiveState( busu_data );

		act.selectImage.SetActive( _selectPos == _index );

		// The status name template gets ParamA and ParamB substituted into the shared buffer
		// before it is displayed.
		GameSystem.I.ParamReplace( m_BuffNameLanguageText, st.StatusName, busu_data.ParamA, busu_data.ParamB );
		WrappingText.SetLanguageText( act.txtName, m_BuffNameLanguageText, (isActive == true) ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_GRAY );

		WrappingImage.SetIcon( act.iconImage, st.IconName, true );
		lorriMex.RLib.SetAlpha( act.iconImage, ( isActive == true ) ? 1.0f : 0.5f );

		// Turn counts are shown only for TURN and FUNC entries; any other turn type shows the
		// shared "none" text in gray.
		if( busu_data.TType == eTurnType.TURN || busu_data.TType == eTurnType.FUNC )
		{
			WrappingText.SetNum( act.object01TxtNum, busu_data.Turn, SetColorLabel.COLOR_TXT_BASE );
		}
		else
		{
			WrappingText.SetLanguageText( act.object01TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY );
		}
	}
	
	/// <summary>
	/// Adds key hints for back and for info change, passing m_EnableInfoChange as the info change
	/// hint's flag, then the status-check message and the language change hint.
	/// </summary>
	public void SetKeyAnnounce()
	{
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.LS_P, eKeyConfig.B, KeyTextLabel.KEY_BACK );
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, m_EnableInfoChange );
		SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHECK_STATUS );
		GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
	}
	
	//********************************************************************************
	/// <summary>
	/// 動作
	/// </summary>
	//********************************************************************************
	public void UpdateFunc()
	{
		//--------------------
		// 情報更新
		//--------------------
		if( m_UIScrollList.GetUpdateEnable() == false )
		{
			// Input is ignored until the scroll list reports that it can be updated.
			return;
		}

		//--------------------
		// 言語変更させる
		//--------------------
		if( GameSystem.I.FuncLaungageChange() == true )
		{
			// A frame used by a language change handles no other input.
			return;
		}

		// Up or down uses repeat timing, and the return below means that holding either one blocks
		// every later check this frame, even when no repeat fired.
		if( GameSystem.I.GetPad_Press( rPad.U ) == true || GameSystem.I.GetPad_Press( rPad.D ) == true )
		{
			int move	= 0;

			if( GameSystem.I.GetPad_Repeat( rPad.U ) == true )
			{
				move	= -1;
			}

			if( GameSystem.I.GetPad_Repeat( rPad.D ) == true )
			{
				// If both keys repeat on the same frame, down wins because it is checked last.
				move	= 1;
			}

			// The sound and the key hint refresh happen only when the scroll list accepts the
			// move.
			if( move != 0 && m_UIScrollList.AddSelectPos( move ) == true )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_UI_CSL );

				m_OnKeyAnnounceUpdate?.Invoke();
			}

			return;
		}

		// Horizontal input mirrors the vertical branch but turns pages, with its own sound;
		// holding left or right also ends the frame here.
		if( GameSystem.I.GetPad_Press( rPad.L ) == true || GameSystem.I.GetPad_Press( rPad.R ) == true )
		{
			int move	= 0;

			if( GameSystem.I.GetPad_Repeat( rPad.L ) == true )
			{
				move	= -1;
			}

			if( GameSystem.I.GetPad_Repeat( rPad.R ) == true )
			{
				move	= 1;
			}

			if( move != 0 && m_UIScrollList.AddPagePos( move, 6 ) == true )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_UI_PAGE );

				m_OnKeyAnnounceUpdate?.Invoke();
			}

			return;
		}

		// Character switching needs a change callback; L1 and R1 ask the battle UI for the next
		// order-list position in each direction, and R1 wins if both repeat.
		if( m_OnCharaChange != null )	{
			int no 		= GlobalParam.I.battleOrderListSelect;
			int input_no= no;

			if( GameSystem.I.GetPad_Repeat( eKeyConfig.L1 ) == true )
			{
				input_no = Scene_Battle_Behaviour.R.uiMain.GetOrderListNextPos( -1 );
			}

			if( GameSystem.I.GetPad_Repeat( eKeyConfig.R1 ) == true )
			{
				input_no = Scene_Battle_Behaviour.R.uiMain.GetOrderListNextPos( 1 );
			}

			// If the returned position equals the current one, no sound plays and the frame falls
			// through to the checks below.
			if( no != input_no )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_CATEGORY );

				// The global selection is written before the callback runs, so the receiver sees
				// the new index in both places.
				GlobalParam.I.battleOrderListSelect = input_no;

                m_OnCharaChange?.Invoke( input_no );
				return;
            }
		}
		
		if( GameSystem.I.GetPad_Trigger( eKeyConfig.Y ) == true && m_EnableInfoChange == true )
		{
			// With no character, the Y press is still consumed but changes nothing.
			if( m_pChara != null )
			{
				GlobalParam.I.CharaInfoPage++;
				// CharaInfoPage cycles -1, 0, 1, 2 and back: from 2 it increments to 3, which
				// wraps to -1.
				if( GlobalParam.I.CharaInfoPage >= 3 ) GlobalParam.I.CharaInfoPage = -1;
				
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_OK );

				if( m_UIBattleCharaInfoSub != null )
				{
					m_UIBattleCharaInfoSub.SetParam( GlobalParam.I.CharaInfoPage, m_pChara, true );
				}
			}

			return;
		}

		//--------------------
		// キャンセル
		//--------------------
		if( GameSystem.I.GetPad_Trigger( eKeyConfig.B ) == true || GameSystem.I.GetPad_Trigger( rPad.LS_P ) == true )
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_CANCEL );
			// Closing fades out the list, the scroll list and the detail panel, then reports the
			// close; the list's fade-out has SetDisable set as its callback.
			EndAnimation();

			m_UIScrollList.EndAnimation();
			m_Info.EndAnimation();
			m_OnEnd?.Invoke();
		}
	}
}
