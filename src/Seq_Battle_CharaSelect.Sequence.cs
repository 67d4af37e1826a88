/*
 * Runs the system-command menu and the unit-status screens of the battle character-select sequence
 * as a phase machine keyed on ePhase. Senece_IAwake registers the main start, key-hint, update and
 * end handlers, then calls each SceneAwake_ method so every feature adds its own handlers.
 * SeqStart caches the scene's UI, battle and menu objects and the active character, and SeqEnd
 * drops them. Each frame the update methods read pad input, move cursors with wraparound, play
 * sounds and switch phases, calling KeyAnnounceUpdate afterwards so the key-hint bar matches the
 * new state. They return true when they handle the current phase and false when they do not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using lorriMex;

public partial class Seq_Battle_CharaSelect : SeqBase
{
	/// <summary>
	/// Turns a phase number into its ePhase member name; a number with no matching member comes
	/// back as its digits.
	/// </summary>
	override protected string GetPhaseName(int no)
	{
		return ((ePhase)no).ToString();
	}

	override public IEnumerator Senece_IAwake()
	{
		// Handler order is start, key-hint update, per-frame update, end.
		RegistPhase(SeqStart, PhaseKeyAnnounceUpdate, PhaseUpdate, SeqEnd);

		// Each SceneAwake_ call registers one feature's handlers; SceneAwake_UnitStatus, for
		// example, adds only a key-hint and update pair with null start and end.
		SceneAwake_Menu();
		SceneAwake_SystemMenu();
		SceneAwake_CharaList();
		SceneAwake_Load();
		SceneAwake_SystemItem();
		SceneAwake_Option();
		SceneAwake_Manual();
		SceneAwake_Trophy();
		SceneAwake_KeyConfig();
		SceneAwake_Debug();
		SceneAwake_Status();
		SceneAwake_StatusBuff();
		SceneAwake_BuffList();
		SceneAwake_UnitStatus();
		SceneAwake_Equip();
		SceneAwake_Passive();
		SceneAwake_StatusSkill();
		SceneAwake_Atk();
		SceneAwake_Skill();
		SceneAwake_Item();
		SceneAwake_Search();
		SceneAwake_SkillBuffList();
		SceneAwake_AI();
		yield return null;
	}

	/// <summary>
	/// Handles the five system-menu phases: main command list, sub menu, and the save, retire and
	/// title confirmation dialogs. It returns true for each of them, even when no input arrived,
	/// and false for any other phase.
	/// </summary>
	bool PhaseUpdate_SystemMenu()
	{
		if (GetPhase() == (int)ePhase.SYSTEM_COMMAND)
		{
			// Input is ignored while menus animate, the save UI is busy or a language change is
			// running, so the cursor cannot move under a moving menu.
			if (m_UIMain.saveLoad.IsAnimation()) return true;
			if (m_UIMain.commandMenu.IsBusy()) return true;
			if (UISave.I.IsBusy()) return true;
			if (GameSystem.I.FuncLaungageChange()) return true;

			eSystemCommand pre = m_SystemCommandSelect;

			// The main list length comes from GetMainMenuMax, so wraparound follows it. If it
			// returns 6, pressing Up at index 0 gives -1, which wraps to 5; pressing Down past the
			// last entry returns to UNIT_LIST.
			int max = GetMainMenuMax();

			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_SystemCommandSelect--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_SystemCommandSelect++;
			if ((int)m_SystemCommandSelect < 0) m_SystemCommandSelect = (eSystemCommand)(max - 1);
			if ((int)m_SystemCommandSelect >= max) m_SystemCommandSelect = eSystemCommand.UNIT_LIST;

			// A cursor move ends the frame here, so an A press on that same frame is not acted on.
			if (pre != m_SystemCommandSelect)
			{
				SoundManager.I.PlaySE(DF.SE_UI_CSL);
				UpdateMainMenu(true);
				KeyAnnounceUpdate();
				return true;
			}

			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				// Index 0 is compared as an int and opens the unit list.
				if ((int)m_SystemCommandSelect == 0) {//ユニット一覧
					SoundManager.I.PlaySE(DF.SE_OK);
					StartCharaList();
				} else if (m_SystemCommandSelect ==  eSystemCommand.ITEM) {//アイテム
					SoundManager.I.PlaySE(DF.SE_OK);
					StartSystemItem();
				} else if (m_SystemCommandSelect == eSystemCommand.SAVE) {//セーブ
					// Only opens the confirmation here; the answer is read in
					// SYSTEM_COMMAND_DIALOG once the dialog closes.
					UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true);
					UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_MISSION_SAVE);
					UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					UIDialogCommon.I.StartDialog();
					SetPhase((int)ePhase.SYSTEM_COMMAND_DIALOG);

					KeyAnnounceUpdate();
				} else if (m_SystemCommandSelect == eSystemCommand.LOAD) {//ロード
					SoundManager.I.PlaySE(DF.SE_OK);
					StartLoad();
				} else if (m_SystemCommandSelect == eSystemCommand.SYSTEM) {//システム
					SoundManager.I.PlaySE(DF.SE_OK);
					UpdateMainMenu(false);
					UpdateSubMenu(true);
					SetPhase((int)ePhase.SYSTEM_COMMAND_SUB);
					KeyAnnounceUpdate();
				} else if (m_SystemCommandSelect == eSystemCommand.RETIRE) {
					// When retiring is disabled, A does nothing and plays no sound, but the frame
					// is still consumed.
					if (m_RetireEnable == false) return true;
					UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true);
					UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_RETRY);
					UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					UIDialogCommon.I.StartDialog();
					SetPhase((int)ePhase.SYSTEM_RETIRE_DIALOG);

					KeyAnnounceUpdate();
				}
				return true;
			}

			// B leaves the menu and goes back to map play, but only when the active character can
			// still move.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				if (m_Active.s.FuncMove == false) return true;

				SoundManager.I.PlaySE(DF.SE_CANCEL);
				m_UIMain.commandMenu.EndMainAnimation(GetMainMenuMax());
				SetPhase((int)ePhase.MAIN);
				m_UIMain.aiButton.StartAnimation();

				//ターン表示、クリア条件、敗北条件、所持金、スペシャルオーダー表示
				m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
				m_UIMain.sceneName.EndAnimation(false);
				m_UIMain.moneyWindow.EndAnimation();
				m_UIMain.operationInfoFront.EndAnimation();

				KeyAnnounceUpdate();

				//外部描画のブラーをオフにする
				Scene_System_Behaviour.R.SetBlur(1f);
				Scene_System_Behaviour.R.StartBlur(0f);
				Scene_Battle_Behaviour.R.Set3DCameraEnabled(true, true);
				// Restores the base time scale and re-enables the 3D camera for map play.
				Time.timeScale = StaticParam.GetBaseTimeScale();
				m_UIMain.battleInfo.StartAnimation();
				m_UIMain.battleInfo.SetParam(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY, GlobalParam.I.s.Turn, GlobalParam.I.turnLimit, GlobalParam.I.s.operation, false);
				MBattle.SetCursorCharaInfo(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
				m_Battle.HpBarDrawAll();

				// Rebuilds the battle order list and highlights the character under the cursor, or
				// the active character when that cell is empty.
				GlobalParam.I.CreateBattleOrderList();
				m_UIMain.UpdateOrderList();
				m_UIMain.InitializeOrderList();
				CharaInfo selct = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
				m_UIMain.SelectOrderList(selct != null ? selct : m_Active);

				return true;
			}
			return true;
		}
		else if (GetPhase() == (int)ePhase.SYSTEM_COMMAND_SUB)
		{
			if (m_UIMain.commandMenu.IsBusy()) return true;
			if (GameSystem.I.FuncLaungageChange()) return true;

			eWorldMapSystemMenu pre = m_SystemCommandSubSelect;

			// The sub menu has a fixed five entries; the same 5 is passed to EndSubAnimation and
			// to the retire and title exits.
			int max = 5;

			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_SystemCommandSubSelect--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_SystemCommandSubSelect++;
			// Up from index 0 gives -1, which wraps to 4; Down from 4 gives 5, which wraps to
			// OPTION.
			if ((int)m_SystemCommandSubSelect < 0) m_SystemCommandSubSelect = (eWorldMapSystemMenu)(max - 1);
			if ((int)m_SystemCommandSubSelect >= max) m_SystemCommandSubSelect = eWorldMapSystemMenu.OPTION;

			if (pre != m_SystemCommandSubSelect)
			{
				SoundManager.I.PlaySE(DF.SE_UI_CSL);
				UpdateSubMenu(true);
				KeyAnnounceUpdate();
				return true;
			}

			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				// These are separate ifs rather than else-ifs, but the selection holds one value,
				// so at most one branch runs.
				if ((int)m_SystemCommandSubSelect == 0) {//オプション
					SoundManager.I.PlaySE(DF.SE_OK);
					StartOption();
				}
				if (m_SystemCommandSubSelect == eWorldMapSystemMenu.MANUAL) {//マニュアル
					SoundManager.I.PlaySE(DF.SE_OK);
					StartManual();
				}
				if (m_SystemCommandSubSelect == eWorldMapSystemMenu.TROPHY) {//てがかり
					SoundManager.I.PlaySE(DF.SE_OK);
					StartTrophy();
				}
				if (m_SystemCommandSubSelect == eWorldMapSystemMenu.KEY_CONFIG) {//キーコンフィグ
					SoundManager.I.PlaySE(DF.SE_OK);
					StartKeyConfig();
				}
				if (m_SystemCommandSubSelect == eWorldMapSystemMenu.TITLE) {//ゲームさいしょから
					UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true);
					UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_TITLE);
					UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					UIDialogCommon.I.StartDialog();
					SetPhase((int)ePhase.SYSTEM_TITLE_DIALOG);

					KeyAnnounceUpdate();
				}
				return true;
			}

			// B closes the sub menu and redraws the main list without changing
			// m_SystemCommandSelect, so the cursor is back where it was.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE(DF.SE_CANCEL);
				m_UIMain.commandMenu.EndSubAnimation(max);
				UpdateMainMenu(true);
				SetPhase((int)ePhase.SYSTEM_COMMAND);
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		else if (GetPhase() == (int)ePhase.SYSTEM_COMMAND_DIALOG)
		{
			if (GameSystem.I.FuncLaungageChange()) return true;
			// Waits until the dialog has closed, then reads the choice: 0 is Yes and 1 is No,
			// following the button order set when the dialog opened. Any other value leaves the
			// phase as is, so the choice is read again next frame.
			if (UIDialogCommon.I.GetActive()) return true;

			int sel = UIDialogCommon.I.GetSelectPos();
			if (sel == 0) {
				// Before saving, each non-null player gets its 1-based list index as BattleID. For
				// example, [A, null, B] gives A 1 and B 3.
				for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
				{
					if (GlobalParam.I.BattlePlayerList[i] != null)
					{
						GlobalParam.I.BattlePlayerList[i].s.BattleID = i + 1;
					}
				}
				// Camera and slot data are gathered before StartSave so that the save includes
				// them.
				Scene_Battle_Behaviour.R.mapCamera.SaveCameraData();
				GlobalParam.I.SlotData1.SetData();

				// The hardClear flag is only ever set here, never cleared, when the slot data
				// shows at least one clear.
				if (GlobalParam.I.SlotData1.SaveData.ClearNum > 0) StaticParam.system.Data.hardClear = true;

				// continueSlot and the save call use the same slot number, 99.
				StaticParam.system.Data.continueSlot = 99;
				MSaveLoad.StartSave(99, true);
				// Goes straight back to the command list. The UISave.I.IsBusy guard at the top
				// then blocks input while the save runs.
				SetPhase((int)ePhase.SYSTEM_COMMAND);
				KeyAnnounceUpdate();
			} else if (sel == 1) {
				SetPhase((int)ePhase.SYSTEM_COMMAND);
				KeyAnnounceUpdate();
			}
			return true;
		}
		else if (GetPhase() == (int)ePhase.SYSTEM_RETIRE_DIALOG)
		{
			if (GameSystem.I.FuncLaungageChange()) return true;
			if (UIDialogCommon.I.GetActive()) return true;

			int sel = UIDialogCommon.I.GetSelectPos();
			// Yes fades out, closes every menu and info panel, zeroes BeastPower, sets
			// backWorldMap and loads the Load scene.
			if (sel == 0) {
				Scene_System_Behaviour.R.StartFadeOut();
				UIKeyAnnounce.I.EndAnimation();
				m_UIMain.commandMenu.EndMainAnimation(GetMainMenuMax());
				m_UIMain.commandMenu.EndSubAnimation(5);
				m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
				m_UIMain.sceneName.EndAnimation(false);
				m_UIMain.moneyWindow.EndAnimation();
				m_UIMain.operationInfoFront.EndAnimation();

				GlobalParam.I.s.BeastPower = 0;
				Scene_System_Behaviour.R.StartFadeOut();
				// ePhase.MAX matches none of the branches in this file, so these handlers stop
				// reacting while the scene changes.
				SetPhase((int)ePhase.MAX);
				GlobalParam.I.backWorldMap = true;
				SceneBehaviourManager.I.ChangeScene(eSceneLabel.Load);
			} else if (sel == 1) {
				SetPhase((int)ePhase.SYSTEM_COMMAND);
				KeyAnnounceUpdate();
			}
			return true;
		}
		else if (GetPhase() == (int)ePhase.SYSTEM_TITLE_DIALOG)
		{
			if (GameSystem.I.FuncLaungageChange()) return true;
			if (UIDialogCommon.I.GetActive()) return true;

			int sel = UIDialogCommon.I.GetSelectPos();
			// Same teardown as retire, but it goes to the Title scene and leaves BeastPower and
			// backWorldMap unchanged.
			if (sel == 0) {
				Scene_System_Behaviour.R.StartFadeOut();
				UIKeyAnnounce.I.EndAnimation();
				m_UIMain.commandMenu.EndMainAnimation(GetMainMenuMax());
				m_UIMain.commandMenu.EndSubAnimation(5);
				m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
				m_UIMain.sceneName.EndAnimation(false);
				m_UIMain.moneyWindow.EndAnimation();
				m_UIMain.operationInfoFront.EndAnimation();
				SetPhase((int)ePhase.MAX);
				SceneBehaviourManager.I.ChangeScene(eSceneLabel.Title);
			} else if (sel == 1) {
				// No returns to the sub menu, where this dialog was opened, not to the main list.
				SetPhase((int)ePhase.SYSTEM_COMMAND_SUB);
				KeyAnnounceUpdate();
			}

			return true;
		}
		return false;
	}

	IEnumerator SeqStart()
	{
		// These cached references are used by every handler in this file, so this must run before
		// any update.
		m_UIMain = Scene_Battle_Behaviour.R.uiMain;
		m_Battle = Scene_Battle_Behaviour.R.battle;
		m_UIMenu = Scene_Battle_Behaviour.R.uiMenu;

		SetPhase((int)ePhase.INIT);

		m_Active = GlobalParam.I.ActiveChara;

		// A back position of (0, 0) counts as unset and is filled from the current position. A
		// real back position at (0, 0) is treated the same way.
		if (m_Active.s.BackX == 0 && m_Active.s.BackY == 0)
		{
			m_Active.s.BackX = m_Active.s.PosX;
			m_Active.s.BackY = m_Active.s.PosY;
		}

		m_StartDirect = m_Active.s.Direct;
		m_FuncActv = m_Active.s.FuncActv;

		KeyAnnounceUpdate();
		yield break;
	}

	IEnumerator SeqEnd()
	{
		// Resets the battle's open-UI state and drops the references cached in SeqStart.
		Scene_Battle_Behaviour.R.battle.InitUIOpen();
		m_UIMain = null;
		m_Battle = null;
		m_UIMenu = null;
		yield break;
	}

	void PhaseKeyAnnounceUpdate()
	{
		// Only the MAIN phase sets hints here; the other phases rely on their own registered
		// key-hint handlers.
		if (GetPhase() == (int)ePhase.MAIN)
		{
			CharaInfo chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
			// B (back) is enabled when the active character has moved from its back position, or
			// when the cursor is off the active character.
			bool back = m_Active.s.BackX != m_Active.s.PosX || m_Active.s.BackY != m_Active.s.PosY;
			if (back == false)
			{
				if (m_Active.s.PosX != GlobalParam.I.s.CslX || m_Active.s.PosY != GlobalParam.I.s.CslY) back = true;
			}

			bool confirm = false;
			// A is enabled when the cursor is on the active character's own cell, or on a cell the
			// active character can move to by IsLenMove.
			if (CheckCursolOK_CharaSelect())
			{
				if (chara != null && ReferenceEquals(chara, m_Active) && m_Active.s.PosX == GlobalParam.I.s.CslX && m_Active.s.PosY == GlobalParam.I.s.CslY)
				{
					UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
					confirm = true;
				}
				else if (m_Active != null && m_Active.IsLenMove(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY))
				{
					UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
					confirm = true;
				}
			}
			// Any character under the cursor also enables A, even when the cursor check or the
			// range check failed.
			if (confirm == false && chara != null)
			{
				UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
				confirm = true;
			}
			if (confirm == false)
			{
				UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, false);
			}
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, back);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, chara != null);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_MENU, true);
			m_Battle.PhaseKeyAnnounceUpdate_Map();
			m_Battle.PhaseKeyAnnounceUpdate_Stick(true, true);
		}
	}

	#region UNIT_STATUS
	void SceneAwake_UnitStatus()
	{
		// Only a key-hint and update pair are registered; entering UNIT_STATUS and what happens on
		// exit are handled elsewhere.
		RegistPhase(null, PhaseKeyAnnounceUpdate_UnitStatus, PhaseUpdate_UnitStatus, null);
	}

	private void PhaseKeyAnnounceUpdate_UnitStatus()
	{
		if (GetPhase() == (int)ePhase.UNIT_STATUS)
		{
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_P, eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);
			m_Battle.PhaseKeyAnnounceUpdate_Map();
		}
		else if (GetPhase() == (int)ePhase.UNIT_STATUS_SELECT)
		{
			bool active = true;
			// Indices 0–5 are passive slots and 6 and up are equipment slots. Y (page change) is
			// offered only on an equipment slot holding a real item. For example, index 7 checks
			// eEquipSlot 1.
			if (m_UnitStatusSelect < 6) active = false;
			else
			{
				CharaEquipInfo equip = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY).GetEquipData((eEquipSlot)(m_UnitStatusSelect - 6));
				if (equip == null || equip.Label4 == EquipLabel.NONE) active = false;
			}
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, active);
		}
	}

	/// <summary>
	/// UNIT_STATUS browses characters in order-list order, and Y switches to UNIT_STATUS_SELECT,
	/// which walks a 0–9 cursor over passives and equipment. It returns false when neither phase is
	/// current or no input was handled.
	/// </summary>
	private bool PhaseUpdate_UnitStatus()
	{
		if (GetPhase() == (int)ePhase.UNIT_STATUS)
		{
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
			{
				SoundManager.I.PlaySE(DF.SE_OK);
				SetPhase((int)ePhase.UNIT_STATUS_SELECT);
				// Selection mode always starts on the first passive slot.
				m_UnitStatusSelect = 0;
				UpdateUnitStatusInfo();
				UpdateSelectPassiveInfo_UnitStatus();
				UpdateSelectEquipInfo_UnitStatus();
				KeyAnnounceUpdate();
				return true;
			}

			int before = GlobalParam.I.battleOrderListSelect;
			int next = before;
			// L1 and R1 step through the battle order list. The cursor then jumps to the chosen
			// character's map position, so the panels refilled from that cell show that character.
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1)) next = m_UIMain.GetOrderListNextPos(-1);
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1)) next = m_UIMain.GetOrderListNextPos(+1);
			if (before != next)
			{
				SoundManager.I.PlaySE(DF.SE_CATEGORY);
				GlobalParam.I.battleOrderListSelect = next;
				CharaInfo select = m_UIMain.SelectOrderList(next);
				if (select != null)
				{
					GlobalParam.I.s.CslX = select.s.PosX;
					GlobalParam.I.s.CslY = select.s.PosY;
				}
				UpdateUnitStatusInfo();
				CslSet_CharaSelect(true, true);
				KeyAnnounceUpdate();
				return true;
			}
			// Camera input consumes the frame and only refreshes the key hints.
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet())
			{
				KeyAnnounceUpdate();
				return true;
			}


			// B or a right-stick press closes the four panels. Any phase change is left to the
			// m_OnUnitStatusEnd callback, which is skipped when it is null.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) || GameSystem.I.GetPad_Trigger(rPad.RS_P))
			{
				SoundManager.I.PlaySE(DF.SE_CANCEL);
				m_UIMain.unitInfo2.EndAnimation();
				m_UIMain.unitInfo3.EndAnimation();
				m_UIMain.unitInfo4.EndAnimation();
				m_UIMain.unitInfo5.EndAnimation();
				if (m_OnUnitStatusEnd != null) m_OnUnitStatusEnd();
				return true;
			}
		}
		else if (GetPhase() == (int)ePhase.UNIT_STATUS_SELECT)
		{
			// While Up or Down is held, the frame is consumed even on frames when the repeat does
			// not fire, so Y and B are ignored until the direction is released.
			if (GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.U)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.D)) move = +1;
				if (move != 0)
				{
					SoundManager.I.PlaySE(DF.SE_UI_CSL);
					m_UnitStatusSelect += move;
					// Wraps within 0–9: Up at 0 goes to 9, and Down at 9 goes to 0.
					if (m_UnitStatusSelect < 0) m_UnitStatusSelect = 9;
					if (m_UnitStatusSelect > 9) m_UnitStatusSelect = 0;
					UpdateUnitStatusInfo();
					UpdateSelectPassiveInfo_UnitStatus();
					UpdateSelectEquipInfo_UnitStatus();
					KeyAnnounceUpdate();
				}
				return true;
			}
			else if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
			{
				if (m_UnitStatusSelect < 6) return true;
				// Uses the same equipment-slot mapping and item check as the Y key hint, so the
				// key works exactly when it is shown as enabled.
				CharaEquipInfo equip = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY).GetEquipData((eEquipSlot)(m_UnitStatusSelect - 6));
				if (equip == null || equip.Label4 == EquipLabel.NONE) return true;
				SoundManager.I.PlaySE(DF.SE_OK);
				// Switches the equipment detail page between 0 and 1; the page is kept when the
				// cursor moves.
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;
				UpdateSelectPassiveInfo_UnitStatus();
				UpdateSelectEquipInfo_UnitStatus();
				return true;
			}
			else if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE(DF.SE_CANCEL);
				SetPhase((int)ePhase.UNIT_STATUS);
				// -1 means nothing is highlighted; the following calls then clear the passive and
				// equipment highlights and hide both detail panels.
				m_UnitStatusSelect = -1;
				UpdateUnitStatusInfo();
				UpdateSelectPassiveInfo_UnitStatus();
				UpdateSelectEquipInfo_UnitStatus();
				KeyAnnounceUpdate();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Reopens the four unit panels for the character under the cursor. unitInfo4 receives the
	/// passive index and unitInfo5 the equipment index, with -1 meaning no highlight. For example,
	/// a selection of 8 gives unitInfo4 -1 and unitInfo5 2.
	/// </summary>
	void UpdateUnitStatusInfo()
	{
		CharaInfo chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
		m_UIMain.unitInfo2.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_UIMain.unitInfo3.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_UIMain.unitInfo4.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_UIMain.unitInfo5.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_UIMain.unitInfo2.StartAnimation();
		m_UIMain.unitInfo3.StartAnimation();
		m_UIMain.unitInfo4.StartAnimation();
		m_UIMain.unitInfo5.StartAnimation();
		m_UIMain.unitInfo2.SetParam(chara);
		m_UIMain.unitInfo3.SetParam(chara);
		if (m_UnitStatusSelect < 0)
		{
			m_UIMain.unitInfo4.SetParam(chara, -1);
			m_UIMain.unitInfo5.SetParam(chara, -1);
		}
		else if (m_UnitStatusSelect >= 0 && m_UnitStatusSelect < 6)
		{
			m_UIMain.unitInfo4.SetParam(chara, m_UnitStatusSelect);
			m_UIMain.unitInfo5.SetParam(chara, -1);
		}
		else if (m_UnitStatusSelect >= 6 && m_UnitStatusSelect <= 10)
		{
			m_UIMain.unitInfo4.SetParam(chara, -1);
			m_UIMain.unitInfo5.SetParam(chara, m_UnitStatusSelect - 6);
		}
	}

	/// <summary>
	/// Shows the equipment detail panel only for indices 6–9 with a non-empty item, using the page
	/// chosen by Y; in every other case it hides the panel.
	/// </summary>
	void UpdateSelectEquipInfo_UnitStatus()
	{
		if (m_UnitStatusSelect < 6 || m_UnitStatusSelect >= 10)
		{
			m_UIMain.unitEquipInfo.EndAnimation();
			return;
		}

		CharaEquipInfo chara_equip = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY).GetEquipData((eEquipSlot)(m_UnitStatusSelect - 6));
		if (chara_equip == null || chara_equip.Label4 == EquipLabel.NONE)
		{
			m_UIMain.unitEquipInfo.EndAnimation();
			return;
		}

		m_UIMain.unitEquipInfo.StartAnimation();
		m_UIMain.unitEquipInfo.SetParam(chara_equip, m_Equip_SelectPage);
	}

	/// <summary>
	/// Shows the passive detail panel only for indices 0–5, reading the skill from EquipPassive at
	/// that index; an empty slot (NONE) hides the panel.
	/// </summary>
	void UpdateSelectPassiveInfo_UnitStatus()
	{
		if (m_UnitStatusSelect < 0 || m_UnitStatusSelect >= 6)
		{
			m_UIMain.unitSkillInfo.EndAnimation();
			return;
		}

		CharaInfo chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
		SkillLabel passive = chara.s.EquipPassive[m_UnitStatusSelect];

		if (passive == SkillLabel.NONE)
		{
			m_UIMain.unitSkillInfo.EndAnimation();
			return;
		}

		m_UIMain.unitSkillInfo.StartAnimation();
		m_UIMain.unitSkillInfo.SetParam(chara, passive);

	}
	#endregion
}
