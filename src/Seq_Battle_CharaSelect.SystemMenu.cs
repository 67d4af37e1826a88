/*
 * Runs the system-menu side of the battle character-select sequence: the main and sub command
 * menus, the save-slot load list with its confirmation dialog, and the manual, option and trophy
 * panels. Each area registers, through RegistPhase, a key-hint handler and an update handler. Each
 * update handler checks the current phase and returns true when it handled the frame, or false to
 * pass it on. Start methods hide the shared HUD (operation info, command menus, win/lose windows,
 * money window), open their panel and set its phase. End methods rebuild the HUD and return to
 * SYSTEM_COMMAND_SUB. KeyAnnounceUpdate follows phase changes so the hint line matches the new
 * phase.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;



public partial class Seq_Battle_CharaSelect : SeqBase
{

	//---------------------------------------------------------------
	bool PhaseUpdate_Load()
	{
		// Phase SYSTEM_LOAD is the slot list for loading, and phase SYSTEM_LOAD_DIALOG is its confirmation dialog. The
		// method returns false only for other phases, which lets other handlers take them.
		if ( GetPhase() == (int)ePhase.SYSTEM_LOAD )
		{
			// While the slot list reports that it cannot take updates, the frame is still used up
			// so no pad input is read.
			if ( !m_UIMain.saveLoad.GetUpdateEnable() )
			{
				return true;
			}

			// A language change handled this frame takes the whole frame, so the same press cannot
			// also move the cursor or confirm.
			if ( SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			// Press decides whether this branch runs and Repeat picks the direction. On a held
			// frame that is not a repeat tick, v stays 0 and the frame is still used up, so L/R,
			// L1/R1, A and B are ignored while up or down is held. If both repeat at once, D wins
			// and v is 1.
			if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
			{
				int v = 0;
				if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) v = -1;
				if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) v = 1;
				if ( v != 0 )
				{
					// The cursor sound and the hint refresh happen only when AddSelectPos returns
					// true, so a press that it rejects stays silent.
					if ( m_UIMain.saveLoad.AddSelectPos( v ) )
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_UI_CSL );
						KeyAnnounceUpdate();
					}
				}
				return true;
			}

			// Uses the same Press/Repeat pattern for paging. Here too a held left or right stops
			// the later checks from running on that frame.
			if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
			{
				int v = 0;
				if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) v = -1;
				if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) v = 1;
				if ( v != 0 )
				{
					if ( m_UIMain.saveLoad.AddPagePos( v ) )
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_UI_PAGE );
						KeyAnnounceUpdate();
					}
				}
				return true;
			}

			// L1 and R1 both toggle between categories 0 and 1. The cursor and scroll of the
			// category being left are saved first, and the saved pair of the new one is restored.
			// Example: leaving category 0 at slot 3 and scroll 1 stores (3,1), and switching back
			// later restores it. There is no return here, so the A and B checks below still run on
			// the same frame.
			if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L1 ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R1 ) )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_CATEGORY );
				int prev_category = m_UIMain.saveLoad.GetCategory();
				m_SlotSelect[prev_category] = m_UIMain.saveLoad.GetSelectPosition();
				m_SlotScroll[prev_category] = m_UIMain.saveLoad.GetScrollPos();
				// 1 - prev maps 0 to 1 and 1 to 0.
				m_UIMain.saveLoad.SetCategory( 1 - prev_category );
				int category = m_UIMain.saveLoad.GetCategory();
				m_UIMain.saveLoad.SetSelectPos( m_SlotSelect[category], m_SlotScroll[category] );
				KeyAnnounceUpdate();
			}

			if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// GetListSelect indexes slotHeader directly. On a slot whose header has isSave
				// false, A is ignored without a sound and the list stays open.
				int select = m_UIMain.saveLoad.GetListSelect();
				if ( !StaticParam.system.Data.slotHeader[select].isSave )
				{
					return true;
				}

				// Phase SYSTEM_LOAD_DIALOG is the load confirmation. The dialog is built and started here, and
				// phase SYSTEM_LOAD_DIALOG waits for it to close.
				SetPhase( (int)ePhase.SYSTEM_LOAD_DIALOG );
				SingletonMonoBehaviour<UIDialogCommon>.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM );
				SingletonMonoBehaviour<UIDialogCommon>.I.AddText( SystemTextLabel.TXT_DIALOG_MES_LOAD );
				SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
				SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
				return true;
			}

			// B plays the cancel sound and leaves through EndLoad.
			if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_CANCEL );
				EndLoad();
				return true;
			}

			// Any other input also returns true, so no other update handler runs while the slot
			// list is open.
			return true;
		}


		if ( GetPhase() == (int)ePhase.SYSTEM_LOAD_DIALOG )
		{
			if ( SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			// The dialog result is read only after the dialog is no longer active. Until then,
			// each frame returns here.
			if ( SingletonMonoBehaviour<UIDialogCommon>.I.GetActive() )
			{
				return true;
			}

			// Button order follows SetButtonText above: 0 is the first (yes) button and 1 is the
			// second (no).
			int select = SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
			if ( select == 0 )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_SAVELOAD );
				// Phase MAX is not handled in this file. Setting it before the fade and scene
				// change keeps this handler from running again while the scene switches.
				SetPhase( (int)ePhase.MAX );
				Scene_System_Behaviour.R.StartFadeOut();
				// The selected list index is cast to SAVE_SLOT and stored in GlobalParam before
				// the scene change is requested.
				int category = m_UIMain.saveLoad.GetCategory();
				SingletonMonoBehaviour<GlobalParam>.I.loadSlot = (SAVE_SLOT)m_UIMain.saveLoad.GetListSelect();
				// Only for category 0 are the chosen slot and scroll written to system data as the
				// last save/load position.
				if ( category == 0 )
				{
					StaticParam.system.Data.lastSaveLoadSlot = (int)SingletonMonoBehaviour<GlobalParam>.I.loadSlot;
					StaticParam.system.Data.lastSaveLoadScroll = m_UIMain.saveLoad.GetScrollPos();
				}
				SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene( eSceneLabel.Load, false, true );
			}

			// No returns to the slot list in phase SYSTEM_LOAD.
			if ( select == 1 )
			{
				SetPhase( (int)ePhase.SYSTEM_LOAD );
				KeyAnnounceUpdate();
			}

			// This runs for every dialog result, so after a no answer the hint line is rebuilt
			// twice.
			KeyAnnounceUpdate();
			return true;
		}

		// False lets the next registered update handler check the phase.
		return false;
	}

	//---------------------------------------------------------------
	void SceneAwake_Manual()
	{
		// Registers only the key-hint and update handlers; the first argument is null.
		RegistPhase( null, PhaseKeyAnnounceUpdate_Manual, PhaseUpdate_Manual );
	}
	//---------------------------------------------------------------
	void PhaseKeyAnnounceUpdate_Manual()
	{
		if ( GetPhase() == (int)ePhase.SYSTEM_MANUAL )
		{
			// While the manual is open, the hint line comes from the manual panel instead of the
			// system menu.
			m_UIMain.manual.SetKeyAnnounce( false );
		}
	}

	//---------------------------------------------------------------
	void StartManual()
	{
		// Hides the HUD before opening the manual. The main count comes from GetMainMenuMax and
		// the sub count is 5, matching the entries that UpdateMainMenu and UpdateSubMenu build.
		// The phase is set last, and KeyAnnounceUpdate then uses the new phase.
		m_UIMain.operationInfoFront.EndAnimation();
		m_UIMain.commandMenu.EndMainAnimation( GetMainMenuMax() );
		m_UIMain.commandMenu.EndSubAnimation( 5 );
		m_UIMain.winLose.EndAnimation( eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT );
		m_UIMain.moneyWindow.EndAnimation();
		m_UIMain.manual.StartAnimation();
		m_UIMain.manual.Initialize( true );
		SetPhase( (int)ePhase.SYSTEM_MANUAL );
		KeyAnnounceUpdate();
	}
	//---------------------------------------------------------------
	void EndManual()
	{
		// Rebuilds the HUD that StartManual hid. SetWinLoseMessage refreshes winMessage and
		// loseMessage for the current stage before the two windows read them. UpdateSubMenu(true)
		// redraws the sub menu with the current trophy count.
		m_UIMain.operationInfoFront.StartAnimation();
		m_UIMain.operationInfoFront.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.operation );
		m_UIMain.commandMenu.StartMainAnimation( GetMainMenuMax() );
		UpdateSubMenu( true );
		SingletonMonoBehaviour<GlobalParam>.I.SetWinLoseMessage( SingletonMonoBehaviour<GlobalParam>.I.s.StageNow );
		m_UIMain.winLose.SetWindowParam( 0, eUIAnimation.MOVE_RIGHT_IN, SystemTextLabel.TXT_DIALOG_NAME_WIN, SingletonMonoBehaviour<GlobalParam>.I.winMessage );
		m_UIMain.winLose.SetWindowParam( 1, eUIAnimation.MOVE_LEFT_IN, SystemTextLabel.TXT_DIALOG_NAME_LOSE, SingletonMonoBehaviour<GlobalParam>.I.loseMessage );
		m_UIMain.winLose.StartAnimation( false );
		m_UIMain.moneyWindow.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.Mony );
		m_UIMain.moneyWindow.StartAnimation();
		m_UIMain.manual.EndAnimation();
		// Closing a panel opened from the system sub menu returns to phase SYSTEM_COMMAND_SUB, the sub menu.
		SetPhase( (int)ePhase.SYSTEM_COMMAND_SUB );
		KeyAnnounceUpdate();
	}

	//---------------------------------------------------------------
	bool PhaseUpdate_Manual()
	{
		if ( GetPhase() == (int)ePhase.SYSTEM_MANUAL )
		{
			// The manual panel drives itself each frame. It is given KeyAnnounceUpdate to refresh
			// hints and EndManual as its close callback.
			m_UIMain.manual.UpdateFunc( KeyAnnounceUpdate, EndManual );
			return true;
		}
		return false;
	}

	//---------------------------------------------------------------
	void SceneAwake_Option()
	{
		RegistPhase( null, PhaseKeyAnnounceUpdate_Option, PhaseUpdate_Option );
	}
	//---------------------------------------------------------------
	void PhaseKeyAnnounceUpdate_Option()
	{
		if ( GetPhase() == (int)ePhase.SYSTEM_OPTION )
		{
			// While options are open, the hint line comes from the option panel.
			m_UIMain.option.SetKeyAnnounce( false );
		}
	}

	//---------------------------------------------------------------
	void StartOption()
	{
		// Hides the same HUD pieces as StartManual before opening the option panel.
		m_UIMain.operationInfoFront.EndAnimation();
		m_UIMain.commandMenu.EndMainAnimation( GetMainMenuMax() );
		m_UIMain.commandMenu.EndSubAnimation( 5 );
		m_UIMain.winLose.EndAnimation( eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT );
		m_UIMain.moneyWindow.EndAnimation();
		m_UIMain.option.StartAnimation();
		// The game-mode option is copied from the session only outside the Title scene. Grid view
		// and damage bonus are always copied. All of this happens before Initialize reads
		// StaticParam.system.Data.option, so the panel opens with the session's current values.
		if ( SingletonMonoBehaviour<SceneBehaviourManager>.I.GetNowSceneLabel() != eSceneLabel.Title )
		{
			StaticParam.SetOption( OptionLabel.OPTION_GAME_MODE, SingletonMonoBehaviour<GlobalParam>.I.s.GameMode );
		}
		StaticParam.SetOption( OptionLabel.OPTION_GRID_VIEW, SingletonMonoBehaviour<GlobalParam>.I.s.GridView );
		StaticParam.SetOption( OptionLabel.OPTION_DAMAGE_BONUS, SingletonMonoBehaviour<GlobalParam>.I.s.DamageBonusView );
		m_UIMain.option.Initialize( StaticParam.system.Data.option, true );
		SetPhase( (int)ePhase.SYSTEM_OPTION );
		KeyAnnounceUpdate();
	}
	//---------------------------------------------------------------
	void EndOption()
	{
		// Restores the HUD the same way EndManual does. It is reached only after
		// SYSTEM_OPTION_SAVE sees no save in progress.
		m_UIMain.operationInfoFront.StartAnimation();
		m_UIMain.operationInfoFront.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.operation );
		m_UIMain.commandMenu.StartMainAnimation( GetMainMenuMax() );
		UpdateSubMenu( true );
		SingletonMonoBehaviour<GlobalParam>.I.SetWinLoseMessage( SingletonMonoBehaviour<GlobalParam>.I.s.StageNow );
		m_UIMain.winLose.SetWindowParam( 0, eUIAnimation.MOVE_RIGHT_IN, SystemTextLabel.TXT_DIALOG_NAME_WIN, SingletonMonoBehaviour<GlobalParam>.I.winMessage );
		m_UIMain.winLose.SetWindowParam( 1, eUIAnimation.MOVE_LEFT_IN, SystemTextLabel.TXT_DIALOG_NAME_LOSE, SingletonMonoBehaviour<GlobalParam>.I.loseMessage );
		m_UIMain.winLose.StartAnimation( false );
		m_UIMain.moneyWindow.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.Mony );
		m_UIMain.moneyWindow.StartAnimation();
		m_UIMain.option.EndAnimation();
		SetPhase( (int)ePhase.SYSTEM_COMMAND_SUB );
		KeyAnnounceUpdate();
	}

	//---------------------------------------------------------------
	bool PhaseUpdate_Option()
	{
		if ( GetPhase() == (int)ePhase.SYSTEM_OPTION )
		{
			// When the option screen finishes, the phase moves to SYSTEM_OPTION_SAVE instead of closing right
			// away.
			m_UIMain.option.UpdateFunc( KeyAnnounceUpdate,
				() =>
				{
					SetPhase( (int)ePhase.SYSTEM_OPTION_SAVE );
				} );
			return true;
		}

		if ( GetPhase() == (int)ePhase.SYSTEM_OPTION_SAVE )
		{
			// Phase SYSTEM_OPTION_SAVE waits for any option save to finish before restoring the menu.
			if ( SingletonMonoBehaviour<UISave>.I.IsBusy() )
			{
				return true;
			}
			// Once UISave is no longer busy, the menu is rebuilt and the phase returns to the sub
			// menu.
			EndOption();
			return true;
		}

		return false;
	}

	//---------------------------------------------------------------
	void SceneAwake_Trophy()
	{
		RegistPhase( null, PhaseKeyAnnounceUpdate_Trophy, PhaseUpdate_Trophy );
	}
	//---------------------------------------------------------------
	void PhaseKeyAnnounceUpdate_Trophy()
	{
		// While trophies are shown, the hint line comes from the trophy panel.
		if ( GetPhase() == (int)ePhase.SYSTEM_TROPHY ) m_UIMain.trophy.SetKeyAnnounce();
	}

	//---------------------------------------------------------------
	void StartTrophy()
	{
		// Hides the same HUD pieces as the other Start methods, then opens and initializes the
		// trophy panel.
		m_UIMain.operationInfoFront.EndAnimation();
		m_UIMain.commandMenu.EndMainAnimation( GetMainMenuMax() );
		m_UIMain.commandMenu.EndSubAnimation( 5 );
		m_UIMain.winLose.EndAnimation( eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT );
		m_UIMain.moneyWindow.EndAnimation();
		m_UIMain.trophy.StartAnimation();
		m_UIMain.trophy.Initialize( true );
		SetPhase( (int)ePhase.SYSTEM_TROPHY );
		KeyAnnounceUpdate();
	}
	//---------------------------------------------------------------
	void EndTrophy()
	{
		// Restores the HUD the same way EndManual does, so the trophy count on the menus is
		// re-read on return.
		m_UIMain.operationInfoFront.StartAnimation();
		m_UIMain.operationInfoFront.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.operation );
		m_UIMain.commandMenu.StartMainAnimation( GetMainMenuMax() );
		UpdateSubMenu( true );
		SingletonMonoBehaviour<GlobalParam>.I.SetWinLoseMessage( SingletonMonoBehaviour<GlobalParam>.I.s.StageNow );
		m_UIMain.winLose.SetWindowParam( 0, eUIAnimation.MOVE_RIGHT_IN, SystemTextLabel.TXT_DIALOG_NAME_WIN, SingletonMonoBehaviour<GlobalParam>.I.winMessage );
		m_UIMain.winLose.SetWindowParam( 1, eUIAnimation.MOVE_LEFT_IN, SystemTextLabel.TXT_DIALOG_NAME_LOSE, SingletonMonoBehaviour<GlobalParam>.I.loseMessage );
		m_UIMain.winLose.StartAnimation( false );
		m_UIMain.moneyWindow.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.Mony );
		m_UIMain.moneyWindow.StartAnimation();
		m_UIMain.trophy.EndAnimation();
		SetPhase( (int)ePhase.SYSTEM_COMMAND_SUB );
		KeyAnnounceUpdate();
	}

	//---------------------------------------------------------------
	bool PhaseUpdate_Trophy()
	{
		if ( GetPhase() == (int)ePhase.SYSTEM_TROPHY )
		{
			// The trophy panel closes itself through the EndTrophy callback.
			m_UIMain.trophy.UpdateFunc( KeyAnnounceUpdate, EndTrophy );
			return true;
		}
		return false;
	}

	//---------------------------------------------------------------
	void SceneAwake_SystemMenu()
	{
		// The first argument passed to RegistPhase is null here as well.
		RegistPhase( null, PhaseKeyAnnounceUpdate_SystemMenu, PhaseUpdate_SystemMenu );
	}
	//---------------------------------------------------------------
	void PhaseKeyAnnounceUpdate_SystemMenu()
	{
		// Phase SYSTEM_COMMAND is the main system menu. The hint text follows the highlighted command.
		if ( GetPhase() == (int)ePhase.SYSTEM_COMMAND )
		{
			// The selection holds one value at a time, so at most one of these checks sets the
			// message for the highlighted command.
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM );
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
			if ( m_SystemCommandSelect == eSystemCommand.UNIT_LIST ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_UNITLIST );
			if ( m_SystemCommandSelect == eSystemCommand.ITEM ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MENU_ITEM );
			if ( m_SystemCommandSelect == eSystemCommand.SAVE ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MISSION_SAVE );
			if ( m_SystemCommandSelect == eSystemCommand.LOAD ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_LOAD );
			if ( m_SystemCommandSelect == eSystemCommand.SYSTEM ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_SYSTEM );
			if ( m_SystemCommandSelect == eSystemCommand.RETIRE ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_RETIRE );
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// Phase SYSTEM_COMMAND_SUB is the system sub menu. The hint text follows the highlighted sub command.
		if ( GetPhase() == (int)ePhase.SYSTEM_COMMAND_SUB )
		{
			// The sub-menu message follows m_SystemCommandSubSelect in the same way.
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM );
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
			if ( m_SystemCommandSubSelect == eWorldMapSystemMenu.OPTION ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION );
			if ( m_SystemCommandSubSelect == eWorldMapSystemMenu.KEY_CONFIG ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_KEYCONFIG );
			if ( m_SystemCommandSubSelect == eWorldMapSystemMenu.MANUAL ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_MANUAL );
			if ( m_SystemCommandSubSelect == eWorldMapSystemMenu.TROPHY ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_TROPHY );
			if ( m_SystemCommandSubSelect == eWorldMapSystemMenu.TITLE ) SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_TITLE );
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// Phases SYSTEM_COMMAND_DIALOG, SYSTEM_TITLE_DIALOG and SYSTEM_RETIRE_DIALOG show only the confirm, back and language-change hints.
		if ( GetPhase() == (int)ePhase.SYSTEM_COMMAND_DIALOG )
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM );
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if ( GetPhase() == (int)ePhase.SYSTEM_RETIRE_DIALOG )
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM );
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if ( GetPhase() == (int)ePhase.SYSTEM_TITLE_DIALOG )
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM );
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	//---------------------------------------------------------------
	void PhaseStart_SystemMenu()
	{
		// The main menu always opens with the cursor on UNIT_LIST. Retire is turned off on
		// STAGE_DOG01 in the DS story, on STAGE_CAT01 in the CS story, or when SlotData2 has no
		// save. m_RetireEnable must be set before UpdateMainMenu and GetMainMenuMax, which both
		// read it.
		m_SystemCommandSelect = eSystemCommand.UNIT_LIST;
		m_RetireEnable = true;
		if ( SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.DS && SingletonMonoBehaviour<GlobalParam>.I.s.StageNow == StageLabel.STAGE_DOG01 )
		{
			m_RetireEnable = false;
		}
		if ( SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.CS && SingletonMonoBehaviour<GlobalParam>.I.s.StageNow == StageLabel.STAGE_CAT01 )
		{
			m_RetireEnable = false;
		}
		if ( !SingletonMonoBehaviour<GlobalParam>.I.SlotData2.SaveData.isSave )
		{
			m_RetireEnable = false;
		}

		// Builds the win/lose windows, stage name, money and operation info, then the main menu.
		// The phase is set before KeyAnnounceUpdate so the hints match SYSTEM_COMMAND.
		SingletonMonoBehaviour<GlobalParam>.I.SetWinLoseMessage( SingletonMonoBehaviour<GlobalParam>.I.s.StageNow );
		m_UIMain.winLose.SetWindowParam( 0, eUIAnimation.MOVE_RIGHT_IN, SystemTextLabel.TXT_DIALOG_NAME_WIN, SingletonMonoBehaviour<GlobalParam>.I.winMessage );
		m_UIMain.winLose.SetWindowParam( 1, eUIAnimation.MOVE_LEFT_IN, SystemTextLabel.TXT_DIALOG_NAME_LOSE, SingletonMonoBehaviour<GlobalParam>.I.loseMessage );
		m_UIMain.winLose.StartAnimation( false );
		m_UIMain.sceneName.Initialize( SingletonMonoBehaviour<GlobalParam>.I.s.StageNow );
		m_UIMain.sceneName.StartAnimation( false );
		m_UIMain.moneyWindow.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.Mony );
		m_UIMain.moneyWindow.StartAnimation();
		m_UIMain.operationInfoFront.StartAnimation();
		m_UIMain.operationInfoFront.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.operation );
		UpdateMainMenu( true );
		SetPhase( (int)ePhase.SYSTEM_COMMAND );
		KeyAnnounceUpdate();

		// timeScale 0 pauses time-scaled updates while the menu is open. The 3D camera is turned
		// off, and the blur is reset to 0 before it starts toward 1.
		Time.timeScale = 0;
		Scene_Battle_Behaviour.R.Set3DCameraEnabled( false );
		Scene_System_Behaviour.R.SetBlur( 0 );
		Scene_System_Behaviour.R.StartBlur( 1 );
	}


	//---------------------------------------------------------------
	int GetMainMenuMax()
	{
		// 6 includes the retire entry at index 5; 5 leaves it out. Callers pass this count to the
		// main-menu animations so they match the entries built.
		if ( m_RetireEnable )
		{
			return 6;
		}
		else
		{
			return 5;
		}
	}
	//---------------------------------------------------------------
	void UpdateMainMenu( bool menu_enable )
	{
		// The trophy count is shown as a badge on the SYSTEM entry (index 4). UpdateSubMenu shows
		// it on the TROPHY sub entry.
		int trophy_present_num = SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetPresentNum();

		// save_enable is always true here, so save, load and retire are built as enabled.
		bool save_enable = true;
		m_UIMain.commandMenu.SetMainParam( (int)m_SystemCommandSelect, 0, SystemTextLabel.TXT_COMMAND_UNITLIST, true, menu_enable );
		m_UIMain.commandMenu.SetMainParam( (int)m_SystemCommandSelect, 1, SystemTextLabel.TXT_COMMAND_MENU_ITEM, true, menu_enable );
		m_UIMain.commandMenu.SetMainParam( (int)m_SystemCommandSelect, 2, SystemTextLabel.TXT_COMMAND_MISSION_SAVE, save_enable, menu_enable );
		m_UIMain.commandMenu.SetMainParam( (int)m_SystemCommandSelect, 3, SystemTextLabel.TXT_COMMAND_LOAD, save_enable, menu_enable );
		m_UIMain.commandMenu.SetMainParam( (int)m_SystemCommandSelect, 4, SystemTextLabel.TXT_COMMAND_SYSTEM, true, menu_enable, false, false, trophy_present_num );
		if ( m_RetireEnable )
		{
			m_UIMain.commandMenu.SetMainParam( (int)m_SystemCommandSelect, 5, SystemTextLabel.TXT_COMMAND_RETIRE, save_enable, menu_enable );
		}

		// The red color is set on index 5 whether or not the retire entry was built.
		m_UIMain.commandMenu.SetMainColor( 5, DF.COMMAND_COLOR_RED );
		m_UIMain.commandMenu.StartMainAnimation( GetMainMenuMax() );
	}

	//---------------------------------------------------------------
	void UpdateSubMenu( bool menu_enable )
	{
		// key_enable is always true, so every sub entry is built as enabled.
		int trophy_present_num = SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetPresentNum();

		bool key_enable = true;
		m_UIMain.commandMenu.SetSubParam( (int)m_SystemCommandSubSelect, 0, SystemTextLabel.TXT_COMMAND_OPTION, key_enable, menu_enable );
		m_UIMain.commandMenu.SetSubParam( (int)m_SystemCommandSubSelect, 1, SystemTextLabel.TXT_COMMAND_KEYCONFIG, key_enable, menu_enable );
		m_UIMain.commandMenu.SetSubParam( (int)m_SystemCommandSubSelect, 2, SystemTextLabel.TXT_COMMAND_MANUAL, key_enable, menu_enable );
		m_UIMain.commandMenu.SetSubParam( (int)m_SystemCommandSubSelect, 3, SystemTextLabel.TXT_COMMAND_TROPHY, key_enable, menu_enable, false, false, trophy_present_num );
		m_UIMain.commandMenu.SetSubParam( (int)m_SystemCommandSubSelect, 4, SystemTextLabel.TXT_COMMAND_TITLE, true, menu_enable );
		m_UIMain.commandMenu.SetSubColor( 4, DF.COMMAND_COLOR_RED );
		// The sub menu is positioned from the main-menu selection, not from the sub selection.
		m_UIMain.commandMenu.SetSubCommandPos( (int)m_SystemCommandSelect );
		m_UIMain.commandMenu.StartSubAnimation( 5 );
	}
}
