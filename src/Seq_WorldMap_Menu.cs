/*
 * Runs the world-map pause menu as a small phase machine whose four callbacks are registered with
 * the base sequence: a start coroutine, a key-hint refresher, a per-frame update and an end
 * coroutine. SeqStart caches the shared menu object, may play the blur-in, and then opens either
 * the main command list or, when the menu object asks for it, the system submenu. PhaseUpdate
 * reads the pad each frame to move cursors, hand off to other world-map sequences, open a
 * return-to-title dialog, or close the menu through IEndBlur. The main cursor is kept on m_Top,
 * and the submenu cursor is kept on this object. KeyAnnounceUpdate is called after most cursor or
 * phase changes so the button hints follow the current phase.
 */
using System.Collections;
using UnityEngine;
using lorriMex;
using rCoroutine = System.Collections.IEnumerator;

public class Seq_WorldMap_Menu : SeqBase
{
	/// <summary>
	/// Cursor in the system submenu, kept in 0..4 by wrapping in PhaseUpdate; it is set to 0 only
	/// when System is confirmed from the main list, and SeqStart does not reset it.
	/// </summary>
	private int m_SelectSubMenu;
	/// <summary>
	/// Set in SeqStart and cleared in SeqEnd; every phase handler dereferences it, so they rely on
	/// SeqStart having run first.
	/// </summary>
	private WorldMap_Menu_Top m_Top;

	private enum ePhase { INIT, MAIN, SUB, TITLE_DIALOG, END };


	/// <summary>
	/// Casting an int that is not an ePhase member still works: Enum.ToString then returns the
	/// number as text.
	/// </summary>
	protected override string GetPhaseName( int no )
	{
		return( ((ePhase)no).ToString() );
	}

	
	public override rCoroutine Senece_IAwake()
	{
		// Passes the start coroutine, the key-hint callback, the per-frame update and the end
		// coroutine to the base class, which is how this sequence's methods get called.
		RegistPhase( SeqStart, PhaseKeyAnnounceUpdate, PhaseUpdate, SeqEnd );

		yield return null;
	}

//----------------------------------------------------
//	初期化
//----------------------------------------------------
	rCoroutine SeqStart()
	{
		// The main cursor (selectCommandMenu) and the flags read below live on this shared object,
		// not on the sequence.
		m_Top = Scene_WorldMap_Behaviour.R.MENU.top;

		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_MENU );

		// MAIN is the default phase; the re-entry branch below may replace it with SUB.
		SetPhase( (int)ePhase.MAIN );

		//レイヤーが有効だったら
		if( m_Top.menuUseBlur )
		{
			// Only the first opening plays the blur-in, which also starts the panel animations and
			// enables the main list; clearing menuUseBlur below makes later entries skip all of
			// that.
			yield return IStartBlur();
		}

		//再度召喚された時レイヤー切り替えをスキップする
		m_Top.menuUseBlur = false;

		//再度召喚された時はサブメニューに入る
		if( m_Top.startSubMenu )
		{
			// Re-entry path: the main list is disabled and the submenu is rebuilt with the current
			// m_SelectSubMenu, anchored beside the selected main command. It uses the same calls
			// as confirming System in PhaseUpdate.
			m_Top.UpdateMainMenu( false );
			UpdateSubMenu( true );

			m_Top.commandMenu.SetSubCommandPos( m_Top.selectCommandMenu );
			m_Top.commandMenu.StartSubAnimation( 5 );

			m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_SYSTEM );
			SetPhase( (int)ePhase.SUB );
		}

		// Runs after the final phase is chosen, so the hints match MAIN or SUB.
		KeyAnnounceUpdate();

		//サブメニューに入る条件解除
		m_Top.startSubMenu = false;
	}

	
//----------------------------------------------------
//	終了
//----------------------------------------------------
	rCoroutine SeqEnd()
	{
		// Waits until the system fade has finished, for example the fade-out started on the way
		// back to title, and only then releases the menu reference.
		while( Scene_System_Behaviour.R.isFade() ){ yield return null; }

		m_Top = null;
	}
	
	
//---------------------------------------------------------------------------------------
//	キーアナウンス設定
//---------------------------------------------------------------------------------------

	void PhaseKeyAnnounceUpdate()
	{
		//---------------
		//	メインメニュー
		//---------------
		if( GetPhase() == (int)ePhase.MAIN )
		{
			// Index 0..8 on the shared menu object.
			int select = m_Top.selectCommandMenu;

			// When false, the A hint is built with its effect flag off. The checks for index 2 and
			// 5 mirror the early returns in PhaseUpdate's confirm branch and must be changed
			// together with them.
			bool effect = true;

			//カスタマイズが出現してなかったらキーアナウンスを出さない
			if( select == 5 && lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetFlagParam( FlagLabel.FlagCustomOpen ) == 0 )
			{
				effect = false;
			}

			//犬ストーリー中はバトルクエストキー無効
			if( select == 2 && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01 )
			{
				effect = false;
			}
			//猫ストーリー中はバトルクエストキー無効
			if( select == 2 && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01 )
			{
				effect = false;
			}
			
			//体験版ではバトルクエストを選べなくする
			if( select == 2 && lorriMex.SystemDefine.I.IsTrialVersion() == true )
			{
				effect = false;
			}

			

			// Only the confirm hint depends on the selection; the back hint is always built with
			// its flag set.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, effect );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );

			// The 0..8 message order matches the confirm branches and the 0..8 wrap range in
			// PhaseUpdate.
			if( select == 0 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_CHARA );	
			if( select == 1 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_FORMATION );	
			if( select == 2 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_FREE_BATTLE );	
			if( select == 3 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_ITEM );	
			if( select == 4 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_SHOP );	
			if( select == 5 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_CUSTOM );	
			if( select == 6 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_SAVE );	
			if( select == 7 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_LOAD );	
			if( select == 8 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_SYSTEM );	

			// Added in every phase handled here, because each phase also checks FuncLaungageChange
			// first.
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}


		//---------------
		//	サブメニュー
		//---------------
		if( GetPhase() == (int)ePhase.SUB )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );

			// The 0..4 order matches the slots built in UpdateSubMenu and the submenu confirm
			// branches.
			if( m_SelectSubMenu == 0 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION );	
			if( m_SelectSubMenu == 1 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_KEYCONFIG );	
			if( m_SelectSubMenu == 2 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MANUAL );	
			if( m_SelectSubMenu == 3 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_TROPHY );	
			if( m_SelectSubMenu == 4 ) lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_TITLE );	

			//言語切替
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}


		//--------------
		//	タイトル確認ダイアログ
		//---------------
		if( GetPhase() == (int)ePhase.TITLE_DIALOG )
		{	
			// The dialog phase sets no announce message, only the two buttons and the language
			// hint.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );

			//言語切替
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	//---------------------------------------------------------------------------------------
	//	更新
	//---------------------------------------------------------------------------------------

	bool PhaseUpdate()
	{
		// No input is read during a fade; returning true does the same thing as every other
		// handled branch.
		if( Scene_System_Behaviour.R.isFade() ) return true;

		//-----------
		//	メイン
		//-----------
		if( GetPhase() == (int)ePhase.MAIN )
		{
			//言語変更呼び出し
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				// A language change uses up the frame, so no cursor or button input is read after
				// it.
				return true;
			}
			
			// Compared after both pad reads, so pressing up and down in one frame cancels out and
			// counts as no move.
			int prev = m_Top.selectCommandMenu;
			
			
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ){ m_Top.selectCommandMenu--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ){ m_Top.selectCommandMenu++; }
			
			// Wraps both ways: from 0, up gives -1, which becomes 8; from 8, down gives 9, which
			// becomes 0.
			if( m_Top.selectCommandMenu < 0 ){ m_Top.selectCommandMenu = 8; }
			if( m_Top.selectCommandMenu > 8 ){ m_Top.selectCommandMenu = 0; }
			
			//選択円変更
			if( prev != m_Top.selectCommandMenu )
			{
				// A cursor move takes priority: confirm and cancel are checked only in frames
				// where the cursor did not change.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_UI_CSL );
				
				//メインメニュー更新
				m_Top.UpdateMainMenu( true );
				
				KeyAnnounceUpdate();
			}
			else
			{
				//キャンセル
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_CANCEL );
					// IEndBlur runs on the scene behaviour and is not waited on here. It finishes
					// by switching to the Idle sequence, and the END phase stops further menu
					// input meanwhile.
					Scene_WorldMap_Behaviour.R.StartCoroutine( IEndBlur() );
					SetPhase( (int)ePhase.END );
				}
				//決定
				else if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
				{
					//キャラクター
					if( m_Top.selectCommandMenu == 0 )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						// Hands off without ending the menu panels here. Save and Load do end them
						// first.
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuChara );
					}
					//フォーメーション
					else if( m_Top.selectCommandMenu == 1 )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuForce );
					}
					//バトルクエスト
					else if( m_Top.selectCommandMenu == 2 )
					{
						//犬ストーリーは選択不可
						if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01 )
						{
							// Locked choices return without any sound or phase change, so pressing
							// A on them does nothing.
							return true;
						}
						//猫ストーリーは選択不可
						if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01 )
						{
							return true;
						}

						//体験版ではバトルクエストを選べなくする
						if( lorriMex.SystemDefine.I.IsTrialVersion() == true )
						{
							return true;
						}
						
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuFreeBattle );
					}
					//アイテム
					else if( m_Top.selectCommandMenu == 3 )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuItem );
					}
					//ショップ
					else if( m_Top.selectCommandMenu == 4 )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuShop );
					}
					//カスタマイズ
					else if( m_Top.selectCommandMenu == 5 )
					{
						if( lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetFlagParam( FlagLabel.FlagCustomOpen ) == 0 )
						{
							// Customize stays locked while the custom-open flag is 0, matching the
							// disabled hint in PhaseKeyAnnounceUpdate.
							return true;
						}

						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuCustom );
					}
					//セーブ
					else if( m_Top.selectCommandMenu == 6 )
					{
						// The panels are hidden before a Save or Load hand-off; 9 matches
						// StartMainAnimation(9) in IStartBlur.
						m_Top.commandMenu.EndMainAnimation(9);
						m_Top.sceneName.EndAnimation();
						m_Top.moneyWindow.EndAnimation();	
						m_Top.operationInfo.EndAnimation();

						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuSave );
					}
					//ロード
					else if( m_Top.selectCommandMenu == 7 )
					{
						m_Top.commandMenu.EndMainAnimation(9);
						m_Top.sceneName.EndAnimation();
						m_Top.moneyWindow.EndAnimation();	
						m_Top.operationInfo.EndAnimation();

						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuLoad );
					}
					//システム
					else if( m_Top.selectCommandMenu == 8 )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						// Entering from the main list always starts the submenu at its first slot.
						m_SelectSubMenu = 0;
						
						//メインメニュー無効
						m_Top.UpdateMainMenu( false );
						
						//サブメニュー有効
						UpdateSubMenu( true );
						// selectCommandMenu is 8 here, so the submenu is placed next to the System
						// command.
						m_Top.commandMenu.SetSubCommandPos( m_Top.selectCommandMenu );
						m_Top.commandMenu.StartSubAnimation(5);

						m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_SYSTEM );
						SetPhase( (int)ePhase.SUB );
						KeyAnnounceUpdate();
					}
				}
			}
			return true;
		}
		//----------------
		//	サブメニュー
		//----------------
		else if( GetPhase() == (int)ePhase.SUB )
		{
			//言語変更呼び出し
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}
			
			// Same change detection and wrap as the main list, over 0..4: from 4, down gives 5,
			// which becomes 0.
			int prev = m_SelectSubMenu;
			
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ){ m_SelectSubMenu--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ){ m_SelectSubMenu++; }
			
			if( m_SelectSubMenu < 0 ){ m_SelectSubMenu = 4; }
			if( m_SelectSubMenu > 4 ){ m_SelectSubMenu = 0; }
			
			//選択円変更
			if( prev != m_SelectSubMenu )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_UI_CSL );
				UpdateSubMenu( true );
				KeyAnnounceUpdate();
			}
			else
			{
				//決定
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
				{
					//オプション
					if( m_SelectSubMenu == 0 )
					{
						// Option, key config, manual and trophy all end the main list, the submenu
						// and the three panels before handing off.
						m_Top.commandMenu.EndMainAnimation(9);
						m_Top.commandMenu.EndSubAnimation(5);
						m_Top.sceneName.EndAnimation();
						m_Top.moneyWindow.EndAnimation();	
						m_Top.operationInfo.EndAnimation();

						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuOption );
					}
					//キーコンフィグ
					else if( m_SelectSubMenu == 1 )
					{
						m_Top.commandMenu.EndMainAnimation(9);
						m_Top.commandMenu.EndSubAnimation( 5 );
						m_Top.sceneName.EndAnimation();
						m_Top.moneyWindow.EndAnimation();	
						m_Top.operationInfo.EndAnimation();

						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuKeyConfig );
					}
					//マニュアル
					else if( m_SelectSubMenu == 2 )
					{
						m_Top.commandMenu.EndMainAnimation(9);
						m_Top.commandMenu.EndSubAnimation( 5 );
						m_Top.sceneName.EndAnimation();
						m_Top.moneyWindow.EndAnimation();	
						m_Top.operationInfo.EndAnimation();

						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuManual );
					}
					//トロフィールーム
					else if( m_SelectSubMenu == 3 )
					{
						m_Top.commandMenu.EndMainAnimation(9);
						m_Top.commandMenu.EndSubAnimation( 5 );
						m_Top.sceneName.EndAnimation();
						m_Top.moneyWindow.EndAnimation();	
						m_Top.operationInfo.EndAnimation();

						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_OK );
						Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.MenuTrophy );
					}
					//タイトル戻る
					else if( m_SelectSubMenu == 4 )
					{
						//ダイアログを表示
						lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true );
						// The dialog is filled in (title, message, yes/no labels) before
						// StartDialog; then the phase switch routes later frames to the dialog
						// handler.
						lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText( SystemTextLabel.TXT_DIALOG_MES_TITLE );
						lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
						lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
						
						SetPhase( (int)ePhase.TITLE_DIALOG );	
						KeyAnnounceUpdate();
					}
				}
				//キャンセル
				else if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
				{
					// Cancel closes only the submenu. selectCommandMenu still holds 8, so the main
					// list comes back with System selected.
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( DF.SE_CANCEL );
					
					//サブメニュー無効
					m_Top.commandMenu.EndSubAnimation( 5 );
					
					//メインメニュー有効
					m_Top.UpdateMainMenu( true );
					
					m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_MENU );
					
					SetPhase( (int)ePhase.MAIN );
					KeyAnnounceUpdate();
				}
			}
			return true;
		}
		//----------------------
		//	タイトルダイアログ
		//----------------------
		else if( GetPhase() == (int)ePhase.TITLE_DIALOG )
		{
			//言語変更呼び出し
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}
			
			//ダイアログの開閉操作ができるようになるまではスキップ
			if( lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive() ){ return true; }
			
			//メインのタイトル確認ダイアログ選択
			int push = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();

			// Once the dialog is no longer active, position 0 (the yes label) goes to title and 1
			// goes back to the submenu; any other value returns true and reads again next frame.
			if( push == 0 )
			{
				//タイトル（セーブしない）
				Scene_System_Behaviour.R.StartFadeOut();
				// Starts the fade-out, hides the hints and all menu panels, sets END, then asks
				// for the Title scene. SeqEnd waits for this fade before releasing m_Top.
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

				m_Top.commandMenu.EndMainAnimation(9);
				m_Top.commandMenu.EndSubAnimation( 5 );
				m_Top.sceneName.EndAnimation();
				m_Top.moneyWindow.EndAnimation();	
				m_Top.operationInfo.EndAnimation();
			
				SetPhase( (int)ePhase.END );

				lorriMex.SingletonMonoBehaviour<lorriMex.SceneBehaviourManager>.I.ChangeScene( eSceneLabel.Title, false, true );
			}
			else if( push == 1 )
			{
				//サブメニューに戻る
				SetPhase( (int)ePhase.SUB );
				// The submenu was never disabled while the dialog was open, so only the phase and
				// hints need restoring.
				KeyAnnounceUpdate();
			}
			return true;
		}
		// Reached only in INIT or END, the phases this update does not handle.
		return false;
	}
	
//---------------------------------------------------------------------------------------
//	サブメニュー更新
//---------------------------------------------------------------------------------------

	void UpdateSubMenu( bool menu_enable )
	{
		// Only the trophy slot (3) receives this count.
		int cnt = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetPresentNum();

		// Every slot gets the current cursor so it can tell whether it is the selected one;
		// menu_enable is passed to all five.
		m_Top.commandMenu.SetSubParam( m_SelectSubMenu, 0, SystemTextLabel.TXT_COMMAND_OPTION, true, menu_enable );
		m_Top.commandMenu.SetSubParam( m_SelectSubMenu, 1, SystemTextLabel.TXT_COMMAND_KEYCONFIG, true, menu_enable );
		m_Top.commandMenu.SetSubParam( m_SelectSubMenu, 2, SystemTextLabel.TXT_COMMAND_MANUAL, true, menu_enable );
		m_Top.commandMenu.SetSubParam( m_SelectSubMenu, 3, SystemTextLabel.TXT_COMMAND_TROPHY, true, menu_enable, false, false, cnt );
		m_Top.commandMenu.SetSubParam( m_SelectSubMenu, 4, SystemTextLabel.TXT_COMMAND_TITLE, true, menu_enable );	

		//タイトルだけ赤色表示 
		m_Top.commandMenu.SetSubColor( 4, DF.COMMAND_COLOR_RED );
	}


//---------------------------------------------------------------------------------------
//	レイヤー設定
//---------------------------------------------------------------------------------------

	rCoroutine IStartBlur()
	{
		// Hides the world-map UI and disables the 3D camera, then waits for the system UI blur
		// before showing the menu layer.
		Scene_WorldMap_Behaviour.R.UI.sceneName.EndAnimation( false );
		Scene_WorldMap_Behaviour.R.UI.stageInfo.EndAnimation( false );
		Scene_WorldMap_Behaviour.R.MAP.camera3D.enabled = false;
		
		yield return Scene_System_Behaviour.R.StartUIBlur();
		
		// The fade-in starts only after the blur coroutine has completed.
		Scene_WorldMap_Behaviour.R.MENU.uiAnimation.SetTimeScaleEnable( false );
		Scene_WorldMap_Behaviour.R.MENU.uiAnimation.StartAnimation( eUIAnimation.ALPHA_IN, 1.0f, 1.0f, 1.0f );

		m_Top.sceneName.StartAnimation();
		
		// The money and operation panels are filled from the global save values on each blur-in.
		m_Top.moneyWindow.SetParam( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony );
		m_Top.moneyWindow.StartAnimation();	
		
		m_Top.operationInfo.SetAnimationType( eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT );
		m_Top.operationInfo.SetParam( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.operation );
		m_Top.operationInfo.StartAnimation();
		
		// The main list is enabled with the current selectCommandMenu, so reopening the menu keeps
		// the last choice.
		m_Top.UpdateMainMenu( true );
		m_Top.commandMenu.StartMainAnimation(9);
	}


	rCoroutine IEndBlur()
	{
		// Does the reverse of IStartBlur: it fades out the menu layer and panels first, waits for
		// the blur to end, and only then restores the camera.
		Scene_WorldMap_Behaviour.R.MENU.uiAnimation.StartAnimation( eUIAnimation.ALPHA_OUT, 1.0f, 1.0f, 1.0f );

		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.sceneName.EndAnimation();
		m_Top.moneyWindow.EndAnimation();	
		m_Top.operationInfo.EndAnimation();
		
		yield return Scene_System_Behaviour.R.EndUIBlur();
		
		Scene_WorldMap_Behaviour.R.MAP.camera3D.enabled = true;
		// The menu sequence is left only after the blur has fully ended.
		Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.Idle );
	}
}
