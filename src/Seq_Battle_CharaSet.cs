/*
 * Runs the unit placement screen shown before a battle. SeqStart puts forced characters on their
 * rule positions, marks every start tile and fills m_WaitList from the player list. PhaseUpdate
 * then handles one ePhase each frame: moving the cursor over start tiles, choosing a unit from the
 * list, choosing its facing, auto-filling the free slots, and confirming battle start or the
 * return to the world map. The operation and unit status handlers are registered next to the main
 * ones and check the phase themselves. m_SetCharaNum counts placements against m_StageDB.Num, and
 * the cursor lives in GlobalParam.s.CslX/CslY, so SeqStart must run before any update handler
 * touches m_UIMain, m_Battle or m_StageDB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

/// <summary>
/// The phase number kept by SeqBase is always an ePhase cast to int; the phase handlers below
/// compare against it through GetPhase and move between phases with SetPhase.
/// </summary>
public class Seq_Battle_CharaSet : SeqBase
{
	/// <summary>
	/// Current order of m_WaitList, loaded from GlobalParam Sort_BattleCharaSet so the last choice
	/// survives between list openings.
	/// </summary>
	private eCharaSortType m_CharaSort;
	/// <summary>
	/// Stored by SortListUpdate on each call and invoked after SortListUpdateOK has applied the new
	/// order.
	/// </summary>
	private Action m_OnSortOK;
	/// <summary>
	/// Assigned EndUnitStatus in StartUnitStatus and invoked when B or right stick click leaves
	/// UNIT_STATUS.
	/// </summary>
	private Action m_OnUnitStatusEnd;
	/// <summary>
	/// CharaInfoPage saved on entering unit status and restored on leaving it; pages below 0 keep
	/// charaInfoSub hidden.
	/// </summary>
	private int m_BackCharaInfoPage;
	/// <summary>
	/// Row selected in UNIT_STATUS_SELECT: -1 for none, 0 to 5 for passive skill slots, 6 to 9 for
	/// equipment slots, which map to eEquipSlot by subtracting 6.
	/// </summary>
	private int m_UnitStatusSelect;
	/// <summary>
	/// Flips between 0 and 1 on Y and is passed to unitEquipInfo.SetParam as the page to show.
	/// </summary>
	private int m_Equip_SelectPage;
	/// <summary>
	/// Operations whose level is above 0, in enum order; cleared and rebuilt each time the
	/// operation phase opens.
	/// </summary>
	private List<OperationLabel> m_OperationList = new List<OperationLabel>(0x20);
	/// <summary>
	/// Player characters minus guests and NPCs; rows already on the map stay in the list, drawn
	/// gray and skipped by selection.
	/// </summary>
	private List<CharaInfo> m_WaitList = new List<CharaInfo>(0x20);
	/// <summary>
	/// Units placed by this screen; it is reset to 0 after the forced placements, so those never
	/// use up a slot of m_StageDB.Num.
	/// </summary>
	private int m_SetCharaNum;
	/// <summary>
	/// Stage record: Num is the number of free placement slots and Pos[0], Pos[1] the starting
	/// cursor tile.
	/// </summary>
	private Stage m_StageDB;
	/// <summary>
	/// Character whose LoadPlayer coroutine was started last; AUTO_SET and DIRECT do nothing until
	/// its GetLoadEnd returns true.
	/// </summary>
	private CharaInfo m_pLoadChara;
	/// <summary>
	/// Fetched in SeqStart; every handler depends on it, so none can run before SeqStart.
	/// </summary>
	private Battle_Controller m_Battle;
	/// <summary>
	/// Fetched in SeqStart and set to null in SeqEnd.
	/// </summary>
	private Battle_UIMain m_UIMain;

	/// <summary>
	/// Opens the character list with the saved sort order and moves the selection to a row that is
	/// not already on the map.
	/// </summary>
	private void InitializeCharaList()
	{
		m_CharaSort = (eCharaSortType)SingletonMonoBehaviour<GlobalParam>.I.s.Sort_BattleCharaSet;

		// OnCharaListUpdate is called by the scroll list to draw each row.
		m_UIMain.scrollList1.Setup(m_WaitList.Count, OnCharaListUpdate, true);
		m_UIMain.scrollList1.SetWindowText(SystemTextLabel.TXT_LIST_NAME_UNIT);
		m_UIMain.scrollList1.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_LV, SystemTextLabel.TXT_LIST_LABEL_NOEQUIP, SystemTextLabel.NONE);
		m_UIMain.scrollList1.SetAnimation(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		// Worked example: with 5 rows and a saved position of 7, pos becomes 4; if rows 4 and 0
		// are on the map the walk goes 4, 0, 1 and selects 1. When every row is on the map the
		// walk returns to pos and stops there.
		if (m_WaitList.Count > 0)
		{
			int pos = m_UIMain.scrollList1.GetSelectPosition();
			if (pos >= m_WaitList.Count) { pos = m_WaitList.Count - 1; }
			int set = pos;
			while (m_WaitList[set].s.BattleFlag == eBattleChara.MAP)
			{
				set++;
				if (set >= m_WaitList.Count) { set = 0; }
				if (set == pos) { break; }
			}
			m_UIMain.scrollList1.SetSelectPosToScroll(set);
		}

		// Renumbers BattleID, sorts m_WaitList and redraws, so rows show the saved order before
		// the list animates in.
		SetCharaSortType(m_CharaSort);
		m_UIMain.scrollList1.StartAnimation(false);
	}
	/// <summary>
	/// Adds one entry per sort type from ID_1 up to MAX in enum order, so a row position in
	/// sortList equals its eCharaSortType value.
	/// </summary>
	private void InitializeSortList()
	{
		eCharaSortType sort_type = eCharaSortType.ID_1;

		m_UIMain.sortList.Initialize();
		for (sort_type = eCharaSortType.ID_1; sort_type < eCharaSortType.MAX; sort_type++) { m_UIMain.sortList.AddSortText(GetSortTextLabel(sort_type)); }
		Vector2 pos = m_UIMain.scrollList1.GetParentPosition();
		// Opens with the saved sort highlighted, placed at the character list's parent position.
		m_UIMain.sortList.Setup(SingletonMonoBehaviour<GlobalParam>.I.s.Sort_BattleCharaSet, pos);
	}
	/// <summary>
	/// Called every frame during CLIST_SORT; confirming in the popup calls SortListUpdateOK, which
	/// then runs OnSortOK.
	/// </summary>
	public void SortListUpdate(Action OnKeyAnnounceUpdate, Action OnSortOK, Action OnBack)
	{
		m_OnSortOK = OnSortOK;
		m_UIMain.sortList.UpdateFunc(OnKeyAnnounceUpdate, SortListUpdateOK, OnBack);
	}
	/// <summary>
	/// Saves the chosen row as the persistent sort, applies it, then calls back; the cast works
	/// because rows were added in enum order.
	/// </summary>
	public void SortListUpdateOK()
	{
		SingletonMonoBehaviour<GlobalParam>.I.s.Sort_BattleCharaSet = m_UIMain.sortList.GetSelectPosition();
		SetCharaSortType((eCharaSortType)SingletonMonoBehaviour<GlobalParam>.I.s.Sort_BattleCharaSet);
		m_OnSortOK?.Invoke();
	}
	/// <summary>
	/// MAX or any unlisted value maps to SystemTextLabel.NONE.
	/// </summary>
	public SystemTextLabel GetSortTextLabel(eCharaSortType sort_type)
	{
		if (sort_type == eCharaSortType.ID_1) { return SystemTextLabel.TXT_COMMON_SORT_ID01; }
		if (sort_type == eCharaSortType.ID_2) { return SystemTextLabel.TXT_COMMON_SORT_ID02; }
		if (sort_type == eCharaSortType.LV_1) { return SystemTextLabel.TXT_COMMON_SORT_LV01; }
		if (sort_type == eCharaSortType.LV_2) { return SystemTextLabel.TXT_COMMON_SORT_LV02; }
		return SystemTextLabel.NONE;
	}
	/// <summary>
	/// Applies a sort order to m_WaitList and updates the X key label on the list.
	/// </summary>
	public void SetCharaSortType(eCharaSortType sort_type)
	{
		int set = 0;
		m_CharaSort = sort_type;

		m_UIMain.scrollList1.SetSortKey(eKeyConfig.X, GetSortTextLabel(m_CharaSort));

		// BattleID is rewritten from the PlayerList index on every call, so ID order always
		// follows PlayerList order; null entries leave their index unused.
		for (set = 0; set < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; set++)
		{
			CharaInfo info = SingletonMonoBehaviour<GlobalParam>.I.PlayerList[set];
			if (info != null) { info.BattleID = set; }
		}
		
		// The _2 variants sort with the same comparer as their _1 partner and then reverse the
		// result.
		if (m_CharaSort == eCharaSortType.ID_1) { m_WaitList.Sort(MCompare.CharaInfoBattleID); }
		if (m_CharaSort == eCharaSortType.ID_2)
		{
			m_WaitList.Sort(MCompare.CharaInfoBattleID);
			m_WaitList.Reverse();
		}
		if (m_CharaSort == eCharaSortType.LV_1) { m_WaitList.Sort(MCompare.CharaInfoLv); }
		if (m_CharaSort == eCharaSortType.LV_2)
		{
			m_WaitList.Sort(MCompare.CharaInfoLv);
			m_WaitList.Reverse();
		}

		// Redraw runs the row callback again so the visible rows show the new order.
		m_UIMain.scrollList1.Redraw();
	}
	/// <summary>
	/// Returns null when the selection lies outside m_WaitList, for example position 0 on an empty
	/// list.
	/// </summary>
	private CharaInfo GetCharaListSelect()
	{
		int pos = m_UIMain.scrollList1.GetSelectPosition();
		if (pos < 0 || pos >= m_WaitList.Count) { return null; }
		return m_WaitList[pos];
	}
	/// <summary>
	/// Returns the first row from the top that is not on the map; for rows [on map, on map,
	/// waiting] it returns index 2. If every row is on the map the walk wraps to 0 and returns row
	/// 0, so AUTO_SET also checks GetWaitCharaNum. Returns null on an empty list.
	/// </summary>
	private CharaInfo GetNextChara()
	{
		if (m_WaitList.Count > 0)
		{
			int set = 0;
			while (m_WaitList[set].s.BattleFlag == eBattleChara.MAP)
			{
				set++;
				if (set >= m_WaitList.Count) { set = 0; }
				if (set == 0) { break; }
			}
			return m_WaitList[set];
		}
		return null;
	}
	/// <summary>
	/// Row draw callback: _index is the data row, _selectPos the selected row, _item the row
	/// component.
	/// </summary>
	private void OnCharaListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
		// Cleared before the range check so a row past the end of the list is shown empty.
		item.AllDisable();
		if (m_WaitList.Count <= 0 || _index < 0 || _index >= m_WaitList.Count) { return; }

		CharaInfo info = m_WaitList[_index];
		item.selectImage.SetActive(_selectPos == _index);
		// Drawing the selected row also refreshes the left info panel and the sub panel for that
		// character.
		if (_selectPos == _index)
		{
			m_UIMain.charaInfoL.SetParam(info, 0, 0);
			m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, info);
		}

		// Characters already on the map are drawn gray.
		SetColorLabel color = SetColorLabel.COLOR_TXT_BASE;
		if (info.s.BattleFlag == eBattleChara.MAP) { color = SetColorLabel.COLOR_TXT_GRAY; }
		WrappingText.SetLanguageText(item.txtName, info.GetCharaName(), color);
		WrappingText.SetNum(item.object01TxtNum, info.s.Lv, color);
		{
			// The weapon icon comes from IconName: [0] by default, [1] when the second slot holds
			// a SILD type item, [2] when it holds any other item; the later SetIcon replaces the
			// earlier one.
			Equip wepon_1st = info.GetEquipDB(eEquipSlot.WEAPON);
			Equip wepon_2ed = info.GetEquipDB(eEquipSlot.SHIELD);
			WrappingImage.SetIcon(item.iconImage, wepon_1st.IconName[0]);
			if(wepon_2ed != null && wepon_2ed.EquipLabel != EquipLabel.NONE && wepon_2ed.EquipType == EquipTypeLabel.SILD){ WrappingImage.SetIcon(item.iconImage, wepon_1st.IconName[1]); }
			if(wepon_2ed != null && wepon_2ed.EquipLabel != EquipLabel.NONE && wepon_2ed.EquipType != EquipTypeLabel.SILD){ WrappingImage.SetIcon(item.iconImage, wepon_1st.IconName[2]); }
			// A caution icon marks a character who has no weapon equipped.
			if (wepon_1st.EquipLabel == EquipLabel.EQUIP_NOWEAPON) { WrappingImage.SetIcon(item.object02Icon, BaseIconLabel.COMMON_CAUTION); }
		}
	}
	/// <summary>
	/// Rebuilds m_OperationList from every operation with a level above 0 and sets up its scroll
	/// list.
	/// </summary>
	private void InitializeOperationList()
	{
		OperationLabel type = OperationLabel.NONE;
		m_OperationList.Clear();
		for (type = OperationLabel.NONE + 1; type < OperationLabel.Num; type++)
		{
			if (type == OperationLabel.NONE) { continue; }
			if (SingletonMonoBehaviour<GlobalParam>.I.GetOperationLv(type) <= 0) { continue; }

			m_OperationList.AddEx(type);
		}
		
		// Set up with 0 rows; SetListMaxToInitPos gives the real count once the animation has
		// started.
		m_UIMain.operationList.Setup(0, OnOperationListUpdate, true);
		m_UIMain.operationList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_UIMain.operationList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_OPERATION);
		m_UIMain.operationList.StartAnimation(false);
		m_UIMain.operationList.SetListMaxToInitPos(m_OperationList.Count, true);
	}
	/// <summary>
	/// Returns NONE when the list is empty or the selection is out of range, so confirming then
	/// stores NONE as the operation.
	/// </summary>
	private OperationLabel GetOperationListSelect()
	{
		int pos = m_UIMain.operationList.GetSelectPosition();
		if (pos < 0 || pos >= m_OperationList.Count) { return OperationLabel.NONE; }
		return m_OperationList[pos];
	}
	/// <summary>
	/// Draws one operation row, with the name for its current level and a check mark on the active
	/// operation.
	/// </summary>
	private void OnOperationListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
		item.AllDisable();
		if (m_OperationList.Count <= 0 || _index < 0 || _index >= m_OperationList.Count) { return; }

		OperationLabel type = m_OperationList[_index];
		Operation data = ExcelDBController.GetData(type);

		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			// Only the selected row restarts the info panel and fills it with this operation.
			m_UIMain.operationInfo.StartAnimation();
			m_UIMain.operationInfo.SetParam(type);
		}

		// Levels 1 to 3 pick the matching name; any other level leaves the name blank.
		int op_lv = SingletonMonoBehaviour<GlobalParam>.I.GetOperationLv(type);
		if (op_lv == 1) { WrappingText.SetLanguageText(item.txtName, data.OperationNameI); }
		if (op_lv == 2) { WrappingText.SetLanguageText(item.txtName, data.OperationNameII); }
		if (op_lv == 3) { WrappingText.SetLanguageText(item.txtName, data.OperationNameIII); }
		WrappingImage.SetIcon(item.iconImage, BaseIconLabel.COMMON_OPERATION);
		// The check icon is shown only on the operation currently stored in GlobalParam.
		if (SingletonMonoBehaviour<GlobalParam>.I.s.operation == type)
		{
			WrappingImage.SetIcon(item.object01Icon, BaseIconLabel.COMMON_CHECK);
			item.object01Icon.SetAlpha(1);
		}
	}

	/// <summary>
	/// Registers only the key hint and update handlers; entry and exit go through
	/// PhaseStart_Operation and PhaseEnd_Operation instead.
	/// </summary>
	private void SceneAwake_Operation()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Operation, PhaseUpdate_Operation, null);
	}
	/// <summary>
	/// Entered from NORMAL with X: stops the unit blink, hides the character panels, builds the
	/// list, then switches phase so the hints are built for OPERATION.
	/// </summary>
	private void PhaseStart_Operation()
	{
		m_Battle.SelectBlinkStop();
		m_UIMain.charaInfoL.EndAnimation();
		m_UIMain.charaInfoSub.EndAnimation();
		m_UIMain.operationInfo.SetDisable();
		InitializeOperationList();
		SetPhase((int)ePhase.OPERATION);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Back to NORMAL; CursorSetting(true) redraws the cursor, range chips and top info with button
	/// hints.
	/// </summary>
	private void PhaseEnd_Operation()
	{
		m_UIMain.operationList.EndAnimation();
		m_UIMain.operationInfo.EndAnimation();
		CursorSetting(true);
		SetPhase((int)ePhase.NORMAL);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Adds hints only in OPERATION; other phases leave this handler silent.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Operation()
	{
		if (GetPhase() == (int)ePhase.OPERATION)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_OPERATION);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}
	/// <summary>
	/// Returns true while in OPERATION so input goes no further, and false in any other phase.
	/// </summary>
	private bool PhaseUpdate_Operation()
	{
		if (GetPhase() == (int)ePhase.OPERATION)
		{
			// Input waits while the list is busy, for example while it animates in.
			if(!m_UIMain.operationList.GetUpdateEnable()) { return true; }
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }

			// A held direction uses the repeat timing; frames between repeats still return true,
			// so later checks such as A never see the held frame.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int add = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) { add = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) { add = 1; }
				if (add != 0)
				{
					if (m_UIMain.operationList.AddSelectPos(add))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				int add = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { add = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { add = 1; }
				if (add != 0)
				{
					// L/R moves the selection by a page of 9 rows; sound and hints update only
					// when the list actually moved.
					if (m_UIMain.operationList.AddPagePos(add, 9))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			// A stores the selected operation at once and stays in the phase; the redraw moves the
			// check mark and battleInfo shows the new value.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				SingletonMonoBehaviour<GlobalParam>.I.s.operation = GetOperationListSelect();
				m_UIMain.battleInfo.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY,
											SingletonMonoBehaviour<GlobalParam>.I.s.Turn, SingletonMonoBehaviour<GlobalParam>.I.turnLimit,
											SingletonMonoBehaviour<GlobalParam>.I.s.operation, false);
				m_UIMain.operationList.Redraw();
				KeyAnnounceUpdate();
				return true;
			}
			// B closes the list and returns to NORMAL.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				PhaseEnd_Operation();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Registers the key hint and update handlers for UNIT_STATUS and UNIT_STATUS_SELECT.
	/// </summary>
	private void SceneAwake_UnitStatus()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_UnitStatus, PhaseUpdate_UnitStatus, null);
	}
	/// <summary>
	/// In UNIT_STATUS, B (shown with the RS click icon) goes back; in UNIT_STATUS_SELECT the Y hint
	/// is enabled only on a filled equipment row.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_UnitStatus()
	{
		if (GetPhase() == (int)ePhase.UNIT_STATUS)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.RS_P, eKeyConfig.B, KeyTextLabel.KEY_BACK);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE);
			m_Battle.PhaseKeyAnnounceUpdate_Map();
		}
		if (GetPhase() == (int)ePhase.UNIT_STATUS_SELECT)
		{
			bool equip_active = true;
			// Rows 0 to 5 are passive slots, which have no second page to switch to.
			if (m_UnitStatusSelect < 6) { equip_active = false; }
			else
			{
				// The unit under the cursor gives the equipment for slot row minus 6; a null
				// record or Label4 of NONE counts as an empty slot.
				CharaEquipInfo data = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY).GetEquipData((eEquipSlot)(m_UnitStatusSelect - 6));
				if (data == null || data.Label4 == EquipLabel.NONE) { equip_active = false; }
			}
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, equip_active);
		}
	}
	/// <summary>
	/// Returns true for input used in the two unit status phases and false in any other phase.
	/// </summary>
	private bool PhaseUpdate_UnitStatus()
	{
		if (GetPhase() == (int)ePhase.UNIT_STATUS)
		{
			// Y starts row selection at row 0 and refreshes the three panels and the hints.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				SetPhase((int)ePhase.UNIT_STATUS_SELECT);
				m_UnitStatusSelect = 0;
				UpdateUnitStatusInfo();
				UpdateSelectPassiveInfo_UnitStatus();
				UpdateSelectEquipInfo_UnitStatus();
				KeyAnnounceUpdate();
				return true;
			}
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet())
			{
				KeyAnnounceUpdate();
				return true;
			}
			// B or right stick click hides the four status panels and runs m_OnUnitStatusEnd,
			// which returns to NORMAL.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B)
			 || SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.RS_P))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				m_UIMain.unitInfo2.EndAnimation();
				m_UIMain.unitInfo3.EndAnimation();
				m_UIMain.unitInfo4.EndAnimation();
				m_UIMain.unitInfo5.EndAnimation();
				m_OnUnitStatusEnd?.Invoke();
				return true;
			}
		}
		if (GetPhase() == (int)ePhase.UNIT_STATUS_SELECT)
		{
			// Rows wrap over 0 to 9: moving down from 9 gives 10, which becomes 0, and moving up
			// from 0 gives -1, which becomes 9.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int add = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) { add = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) { add = 1; }
				if (add != 0)
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
					m_UnitStatusSelect += add;
					if (m_UnitStatusSelect < 0) { m_UnitStatusSelect = 9; }
					if (m_UnitStatusSelect >= 10) { m_UnitStatusSelect = 0; }
					UpdateUnitStatusInfo();
					UpdateSelectPassiveInfo_UnitStatus();
					UpdateSelectEquipInfo_UnitStatus();
					KeyAnnounceUpdate();
				}
				return true;
			}
			// Y switches equipment pages only on a filled equipment row; on passive rows and empty
			// slots it does nothing and plays no sound.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				if (m_UnitStatusSelect < 6) { return true; }
				{
					CharaEquipInfo data = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY).GetEquipData((eEquipSlot)(m_UnitStatusSelect - 6));
					if (data == null || data.Label4 == EquipLabel.NONE) { return true; }
				}
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				// 1 minus the page flips 0 to 1 and 1 to 0.
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;
				UpdateSelectPassiveInfo_UnitStatus();
				UpdateSelectEquipInfo_UnitStatus();
				return true;
			}
			// B leaves row selection; -1 makes the panels show no selected row and hides the skill
			// and equipment detail panels.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.UNIT_STATUS);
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
	/// Shows the unit under the cursor in panels 2 to 5; panel 4 gets the passive row or -1 and
	/// panel 5 the equipment slot or -1. For example, row 7 passes -1 to panel 4 and slot 1 to
	/// panel 5.
	/// </summary>
	private void UpdateUnitStatusInfo()
	{
		CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

		m_UIMain.unitInfo2.StartAnimation();
		m_UIMain.unitInfo3.StartAnimation();
		m_UIMain.unitInfo4.StartAnimation();
		m_UIMain.unitInfo5.StartAnimation();
		
		m_UIMain.unitInfo2.SetParam(info);
		m_UIMain.unitInfo3.SetParam(info);
		
		if (m_UnitStatusSelect < 0)
		{
			m_UIMain.unitInfo4.SetParam(info, -1);
			m_UIMain.unitInfo5.SetParam(info, -1);
			return;
		}

		//passive skill
		if (m_UnitStatusSelect >= 0 && m_UnitStatusSelect < 6)
		{
			m_UIMain.unitInfo4.SetParam(info, m_UnitStatusSelect);
			m_UIMain.unitInfo5.SetParam(info, -1);
			return;
		}

		//equip
		if (m_UnitStatusSelect >= 6 && m_UnitStatusSelect <= 10)
		{
			m_UIMain.unitInfo4.SetParam(info, -1);
			m_UIMain.unitInfo5.SetParam(info, m_UnitStatusSelect - 6);
			return; 
		}
	}
	/// <summary>
	/// The equipment detail panel is shown only for rows 6 to 9 whose slot holds an item, and it
	/// uses the current page.
	/// </summary>
	private void UpdateSelectEquipInfo_UnitStatus()
	{
		//選択肢が、装備以外のとき
		if (m_UnitStatusSelect < 6 || m_UnitStatusSelect >= 10)
		{
			m_UIMain.unitEquipInfo.EndAnimation();
			return;
		}
		
		//選択した装備が、装備していない場合
		CharaEquipInfo data = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY).GetEquipData((eEquipSlot)(m_UnitStatusSelect - 6));
		if (data == null || data.Label4 == EquipLabel.NONE)
		{
			m_UIMain.unitEquipInfo.EndAnimation();
			return;
		}

		//装備情報更新
		m_UIMain.unitEquipInfo.StartAnimation();
		m_UIMain.unitEquipInfo.SetParam(data, m_Equip_SelectPage);
	}
	/// <summary>
	/// The passive detail panel is shown only for rows 0 to 5; the row indexes EquipPassive
	/// directly, and an empty slot hides the panel.
	/// </summary>
	private void UpdateSelectPassiveInfo_UnitStatus()
	{
		//選択肢が、パシブ以外か
		if (m_UnitStatusSelect < 0 || m_UnitStatusSelect >= 6)
		{
			m_UIMain.unitSkillInfo.EndAnimation();
			return;
		}

		//パシブスキルを装備しているか
		CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		SkillLabel skill = info.s.EquipPassive[m_UnitStatusSelect];
		if (skill == SkillLabel.NONE)
		{
			m_UIMain.unitSkillInfo.EndAnimation();
			return;
		}

		//パシブスキル情報更新
		m_UIMain.unitSkillInfo.StartAnimation();
		m_UIMain.unitSkillInfo.SetParam(info, skill, 0, -1);
	}

	/// <summary>
	/// Turns a stored phase number back into its ePhase name.
	/// </summary>
	protected override string GetPhaseName(int no) { return ((ePhase)no).ToString(); }
	/// <summary>
	/// Registers the main handlers with SeqStart and SeqEnd, then the handlers of the two
	/// sub-screens.
	/// </summary>
	public override IEnumerator Senece_IAwake()
	{
		RegistPhase(SeqStart, PhaseKeyAnnounceUpdate, PhaseUpdate, SeqEnd);
		
		SceneAwake_Operation();
		SceneAwake_UnitStatus();

		yield return null;
	}
	/// <summary>
	/// Prepares the map: start tiles and markers, forced units, the wait list and counters, then
	/// enters NORMAL.
	/// </summary>
	private IEnumerator SeqStart()
	{
		m_UIMain = Scene_Battle_Behaviour.R.uiMain;
		m_Battle = Scene_Battle_Behaviour.R.battle;
		m_StageDB = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
		SCP_RULE_DATA rule_data = SingletonMonoBehaviour<GlobalParam>.I.ScpRule;
		int set = 0;

		// Start positions are registered with the battle controller before any unit is placed.
		m_Battle.InitCharaSet();
		for (set = 0; set < rule_data.StartPos.Count; set++) { m_Battle.SetCharaSet(rule_data.StartPos[set]); }

		//スタート地点に印をいれる
		for (set = 0; set < rule_data.StartPos.Count; set++)
		{
			// One marker per start tile, parented under the map character root; it is kept in
			// MapPointList so SeqEnd can destroy it.
			MapPointInfo point = new MapPointInfo();
			point.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform, true);
			point.SetPosition(rule_data.StartPos[set].x, rule_data.StartPos[set].y);
			SingletonMonoBehaviour<GlobalParam>.I.MapPointList.AddEx(point);
		}

		// The cursor starts on the stage's own tile, which need not be a start tile.
		SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_StageDB.Pos[0];
		SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_StageDB.Pos[1];
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);
		Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

		//出場キャラセット
		m_WaitList.Clear();
		// Every player's battle data is reset before forced units are placed and loaded.
		SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Clear();
		for (set = 0; set < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; set++) { SingletonMonoBehaviour<GlobalParam>.I.PlayerList[set].BattleDataInit(true); }
		// Places each forced character on its rule tile and facing; a label that is not in the
		// party is logged and skipped.
		for (set = 0; set < rule_data.ForceList.Count; set++)
		{
			CharaLabel label = rule_data.ForceList[set].label;
			int x = rule_data.ForceList[set].x;
			int y = rule_data.ForceList[set].y;
			CharaInfo data = SingletonMonoBehaviour<GlobalParam>.I.GetPlayerInfo(label);
			if (data == null) { Debug.LogError("強制出場キャラが仲間にいません >> " + label); continue; }

			data.InitPlayer(rule_data.ForceList[set].direct, true);
			m_Battle.SetMapChara(data, x, y, false);
			// Forced units start with full HP and 0 MP.
			data.s.HpNow = data.GetParam(eCharaParam.HP);
			data.s.MpNow = 0;
			// The Contains check keeps a character listed only once even if it appears twice in
			// ForceList.
			if (!SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Contains(data)) { SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.AddEx(data); }
			// Each load is yielded, so forced units load one after another before the screen
			// accepts input.
			yield return data.LoadPlayer(m_Battle.GetMapPosition(data));
		}
		// The list keeps every non-guest, non-NPC player, forced ones included.
		SetWaitChara();

		//スペシャルフラグ初期化
		SingletonMonoBehaviour<GlobalParam>.I.s.SpGetEnemyDed = 0;
		// Special counters are reset for the battle about to start.
		SingletonMonoBehaviour<GlobalParam>.I.s.SpGetObject = 0;
		SingletonMonoBehaviour<GlobalParam>.I.s.SpGetBox = 0;

        //zoc情報
		m_SetCharaNum = 0;
		m_Battle.SetZoc();
		CursorSetting(true);
		SetPhase((int)ePhase.NORMAL);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Waits one frame, clears the chips, resets the battle map with CLEN, destroys every start
	/// marker and drops m_UIMain.
	/// </summary>
	private IEnumerator SeqEnd()
	{
		yield return null;
		Scene_Battle_Behaviour.R.mapChip.AllDisable();
		m_Battle.ParamReset(eMapReset.CLEN);
		for (int set = 0; set < SingletonMonoBehaviour<GlobalParam>.I.MapPointList.Count; set++) { SingletonMonoBehaviour<GlobalParam>.I.MapPointList[set].Destroy(); }
		SingletonMonoBehaviour<GlobalParam>.I.MapPointList.Clear();
		m_UIMain = null;
	}
	/// <summary>
	/// Builds the key hints for the phases PhaseUpdate handles; the phases of the two sub-screens
	/// add theirs in their own handlers.
	/// </summary>
	private void PhaseKeyAnnounceUpdate()
	{
		if (GetPhase() == (int)ePhase.NORMAL)
		{
			bool select = true;
			//ダンソン最初のステージならば
			if (SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.DS && SingletonMonoBehaviour<GlobalParam>.I.s.StageNow == StageLabel.STAGE_DOG01) { select = false; }
			//ニャン1の1章ならば
			if (SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.CS && SingletonMonoBehaviour<GlobalParam>.I.s.StageNow == StageLabel.STAGE_CAT01) { select = false; }
			//セーブデータ未作成ならば
			if (!SingletonMonoBehaviour<GlobalParam>.I.SlotData2.SaveData.isSave) { select = false; }

			// The A hint is disabled on an empty tile when no slot is left; with Num 4 and 4
			// placed, 4 - 4 = 0 is below 1.
			bool map_cursor_flag = Scene_Battle_Behaviour.R.mapCursor.GetSelectFlag();
			MapInfo set_map_data = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
			//出撃できないならば
			if ((set_map_data.GetCharaInfo() == null) && ((m_StageDB.Num - m_SetCharaNum) < 1)) { map_cursor_flag = false; }

			//出撃させる
			if (set_map_data.GetCharaInfo() == null) { SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, map_cursor_flag); }
			//取消しのみのときは出撃可能
			if (set_map_data.GetCharaInfo() != null) { SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_REMOVE, map_cursor_flag); }
			//戦闘から戻る
			if (select) { SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK); }
			// The Y hint is enabled only when a unit stands under the cursor.
			CharaInfo charainfo = set_map_data?.GetCharaInfo();
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, charainfo != null);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.L1, eKeyConfig.R1, KeyTextLabel.KEY_NEXT);

			// The auto-set hint is enabled only when slots remain, units are waiting and the stage
			// allows any placement, which matches the Select key check in PhaseUpdate.
			bool auto_set_flag = true;
			if (m_StageDB.Num == m_SetCharaNum) { auto_set_flag = false; }
			if (GetWaitCharaNum() <= 0) { auto_set_flag = false; }
			if (m_StageDB.Num == 0) { auto_set_flag = false; }
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.M, KeyTextLabel.KEY_AUTO_SET, auto_set_flag);

			m_Battle.PhaseKeyAnnounceUpdate_Map();
			m_Battle.PhaseKeyAnnounceUpdate_Stick(false, true);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_UNITSET);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// In CLIST, Y is enabled only when the selection points at a row.
		if (GetPhase() == (int)ePhase.CLIST)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

			CharaInfo info = GetCharaListSelect();
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, info != null);

			m_Battle.PhaseKeyAnnounceUpdate_Map();
			m_Battle.PhaseKeyAnnounceUpdate_Stick(false, false);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_UNITSET);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// In DIRECT, Y is enabled only when the cursor tile holds a unit.
		if (GetPhase() == (int)ePhase.DIRECT)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

			MapInfo info = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
			CharaInfo charainfo = info?.GetCharaInfo();
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, charainfo != null);
			m_Battle.PhaseKeyAnnounceUpdate_Map();
			m_Battle.PhaseKeyAnnounceUpdate_Stick(false, false);
		}
		if (GetPhase() == (int)ePhase.CLIST_SORT)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.DIALOG || GetPhase() == (int)ePhase.DIALOG_WORLDMAP)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}
	/// <summary>
	/// Handles input for each phase of the main screen, one frame per call.
	/// </summary>
	private bool PhaseUpdate()
	{
		if (GetPhase() == (int)ePhase.NORMAL)
		{
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }

			// The cursor is captured before input so L1/R1, Y and A act on the tile shown this
			// frame.
			int pos_x_old = SingletonMonoBehaviour<GlobalParam>.I.s.CslX;
			int pos_y_old = SingletonMonoBehaviour<GlobalParam>.I.s.CslY;
			int chenge_pos = 0;

			//カメラ移動中か
			if (m_Battle.CameraMove())
			{
				//移動音を出す
				if (m_Battle.GetMapPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY) != Vector3.zero)
				{
					// The move sound plays only when the cursor tile has a position other than
					// Vector3.zero.
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_MAP_CSL);
				}

				//持ち上げキャラに何かあれば、持ち上げにしておく
				CharaInfo info = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY)?.GetCharaInfo();
				// An empty tile leaves type at NONE.
				eUType type = eUType.NONE;
				if (info != null) { type = info.s.UType; }
				// With every slot full, moving the selection flag onto a tile without a player
				// unit clears the flag.
				if (Scene_Battle_Behaviour.R.mapCursor.GetSelectFlag() && m_StageDB.Num == m_SetCharaNum)
				{
					//なにもいないか、味方でなければ、
					if (info == null || type != eUType.PLAYE)
					{
						//持ち上げ解除
						Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);
					}
				}

				CursorSetting(true);
				return true;
			}
			// Camera input consumes the frame and only refreshes hints.
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet())
			{
				KeyAnnounceUpdate();
				return true;
			}
			// StartUnitStatus is passed as the callback for opening the unit status view from the
			// right stick.
			if (m_Battle.Update_RightStick(StartUnitStatus))
			{
				KeyAnnounceUpdate();
				return true;
			}

			//入力処理
			chenge_pos = 0;
			// L1 steps back and R1 forward through start tiles; if both fire in one frame R1 wins.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L1)) { chenge_pos = -1; }
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R1)) { chenge_pos =  1; }
			if (chenge_pos != 0)
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_MAP_CSL);
				// Jumps to the next free start tile in that direction.
				RurlePosData pos = GetNextMapPos(pos_x_old, pos_y_old, chenge_pos);
				SingletonMonoBehaviour<GlobalParam>.I.s.CslX = pos.x;
				SingletonMonoBehaviour<GlobalParam>.I.s.CslY = pos.y;
				CursorSetting(true);
				KeyAnnounceUpdate();
				return true;
			}

			//スタートボタン
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.Start))
			{
				// Start is accepted when a unit is placed, the stage allows none, or nobody is
				// waiting. With Num 3, 0 placed and 2 waiting it is ignored without sound.
				if ((m_SetCharaNum > 0 || m_StageDB.Num == 0) || GetWaitCharaNum() == 0) 
				{
					// The answer is read in the DIALOG phase once the dialog closes.
					SetPhase((int)ePhase.DIALOG);
					UpdateTopInfo(false);
					SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null);
					SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_BATTLE_START);
					SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
					KeyAnnounceUpdate();
					return true;
				}
			}
			
			//セレクトボタン
			if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.Select))
			{
				// Select is ignored without sound when slots are full or nobody is waiting;
				// otherwise AUTO_SET fills the slots over the next frames.
				if (m_StageDB.Num == m_SetCharaNum) { return true; }
				if (GetWaitCharaNum() <= 0) { return true; }

				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				SetPhase((int)ePhase.AUTO_SET);

				return true;
			}
			//Xボタン
			if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				// X hides the top info and the operation summary and opens the operation list.
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				UpdateTopInfo(false);
				m_UIMain.operationInfo_LeftTop.EndAnimation();
				PhaseStart_Operation();
				return true;
			}
			//Yボタン
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				// Y cycles the sub panel page -1, 0, 1, 2, -1 only when a unit stands on the tile.
				MapInfo info = m_Battle.GetMapData(pos_x_old, pos_y_old);
				CharaInfo charainfo = info?.GetCharaInfo();
				if (charainfo != null)
				{
					SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
					if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3) { SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1; }
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
					m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, charainfo);
				}
				return true;
			}
			//Bボタン
			if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				//ダンソン最初のステージならば
				if (SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.DS && SingletonMonoBehaviour<GlobalParam>.I.s.StageNow == StageLabel.STAGE_DOG01) { return true; }
				//ニャン1の1章ならば
				if (SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.CS && SingletonMonoBehaviour<GlobalParam>.I.s.StageNow == StageLabel.STAGE_CAT01) { return true; }
				//セーブデータ未作成ならば
				if (!SingletonMonoBehaviour<GlobalParam>.I.SlotData2.SaveData.isSave) { return true; }

				// Past the same three guards that hide the B hint, B asks whether to return to the
				// world map.
				SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null);
				SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_RETURN_WORLDMAP);
				SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
				SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
				SetPhase((int)ePhase.DIALOG_WORLDMAP);
				UpdateTopInfo(false);
				KeyAnnounceUpdate();
				return true;
			}
			//Aボタン
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				// A always plays the OK sound, even when the tile is not a start tile and nothing
				// happens.
				MapInfo info = m_Battle.GetMapData(pos_x_old, pos_y_old);
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				if (info != null)
				{
					//出撃できる場所か
					if (info.ChipInitPos != 0)
					{
						// An empty start tile with a free slot opens the character list; a player
						// unit on it is taken back off.
						CharaInfo charainfo = info.GetCharaInfo();
						eUType type = eUType.NONE;
						if (charainfo != null) { type = charainfo.s.UType; }
						//なにもいなければ
						if (charainfo == null && type == eUType.NONE)
						{
							//出撃枠のぶん
							if ((m_StageDB.Num - m_SetCharaNum) >= 1)
							{
								// The list opens only while at least one slot is free.
								SetPhase((int)ePhase.CLIST);
								UpdateTopInfo(false);
								InitializeCharaList();
								// Fills the panels from the selection that InitializeCharaList
								// just chose.
								charainfo = GetCharaListSelect();
								m_UIMain.charaInfoL.SetParam(charainfo, 0, 0);
								m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, charainfo);
								Scene_Battle_Behaviour.R.mapCamera.SetAttach(pos_x_old, pos_y_old);
							}
						}
						//味方だったならば、引っ込める
						else if (charainfo != null && type == eUType.PLAYE)
						{
							// Takes the unit off the map, clears its ranges, frees its slot,
							// reopens the marker and turns map points back on once a slot is free.
							m_Battle.RemoveMapChara(pos_x_old, pos_y_old);
							MBattle.DellChara(charainfo);
							charainfo.InitLenAll();
							m_SetCharaNum--;
							Scene_Battle_Behaviour.R.battle.GetMapPoint(pos_x_old, pos_y_old).SetUIOpen(true);
							m_UIMain.charaInfoL.EndAnimation();
							m_UIMain.charaInfoSub.EndAnimation();
							UpdateTopInfo(true);
							CursorSetting(true);
							if ((m_StageDB.Num - m_SetCharaNum) >= 1) { Scene_Battle_Behaviour.R.battle.SetMapPointFlag(true); }
						}
					}
				}

				// Every A press refreshes the hints, whatever it did.
				KeyAnnounceUpdate();
				return true;
			}
			// Frames without handled input still refresh the hints and are consumed.
			KeyAnnounceUpdate();
			return true;
		}
		if (GetPhase() == (int)ePhase.AUTO_SET)
		{
			//全員出撃させるまでループ
			if (m_pLoadChara != null && !m_pLoadChara.GetLoadEnd()) { return true; }
			// Places one unit per completed load: the next unit is set only after the previous one
			// finishes loading.
			m_pLoadChara = null;

			// On an empty start tile direct 0 keeps that tile; otherwise the next free start tile
			// forward is used.
			int pos_x = SingletonMonoBehaviour<GlobalParam>.I.s.CslX;
			int pos_y = SingletonMonoBehaviour<GlobalParam>.I.s.CslY;
			MapInfo info = m_Battle.GetMapData(pos_x, pos_y);
			RurlePosData original_pos = null;
			if (info != null && info.ChipInitPos != 0 && info.GetCharaInfo() == null) { original_pos = GetNextMapPos(pos_x, pos_y, 0); }
			else { original_pos = GetNextMapPos(pos_x, pos_y, 1); }

			// When nothing is left to place, the cursor is reset and the battle start dialog
			// opens.
			CharaInfo chara = GetNextChara();
			int stage_max = m_StageDB.Num;
			if (chara == null || stage_max == m_SetCharaNum || GetWaitCharaNum() <= 0) 
			{
				CursorSetting(true);
				SetPhase((int)ePhase.DIALOG);
				UpdateTopInfo(false);
				SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null);
				SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_BATTLE_START);
				SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
				SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
				KeyAnnounceUpdate();
				return true; 
			}

			// The unit faces the tile's initDirect; the cursor follows it so the next pass
			// searches from here.
			MapInfo new_info = m_Battle.GetMapData(original_pos.x, original_pos.y);
			chara.InitPlayer(new_info.initDirect, true);
			m_Battle.SetMapChara(chara, new_info.x, new_info.y, false);
			if (!SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Contains(chara)) { SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.AddEx(chara); }
			// The load runs as a coroutine on the scene behaviour rather than being yielded, so
			// later frames poll GetLoadEnd through m_pLoadChara.
			Scene_Battle_Behaviour.R.StartCoroutine(chara.LoadPlayer(m_Battle.GetMapPosition(chara)));
			m_pLoadChara = chara;
			SingletonMonoBehaviour<GlobalParam>.I.s.CslX = new_info.x;
			SingletonMonoBehaviour<GlobalParam>.I.s.CslY = new_info.y;
			Scene_Battle_Behaviour.R.battle.GetMapPoint(new_info.x, new_info.y).SetUIOpen(false);
			m_SetCharaNum++;
			// Map points are switched off once every slot is taken.
			if ((m_StageDB.Num - m_SetCharaNum) <= 0) { Scene_Battle_Behaviour.R.battle.SetMapPointFlag(false); }
		}
		else if (GetPhase() == (int)ePhase.CLIST)
		{
			// Input waits while the list is busy.
			if (!m_UIMain.scrollList1.GetUpdateEnable()) { return true; }
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }

			// Up/down moves one row on repeat frames; held frames between repeats are still
			// consumed.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int add = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) { add = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) { add =  1; }
				if (add != 0)
				{
					if (m_UIMain.scrollList1.AddSelectPos(add))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
					}
				}
				return true;
			}
			// L/R moves by a page of 6 rows.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				int add = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { add = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { add =  1; }
				if (add != 0)
				{
					if (m_UIMain.scrollList1.AddPagePos(add, 6))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
					}
				}
				return true;
			}

			int pos_x = SingletonMonoBehaviour<GlobalParam>.I.s.CslX;
			int pos_y = SingletonMonoBehaviour<GlobalParam>.I.s.CslY;
			// B closes the list without placing anything and restores the top info with button
			// hints.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.NORMAL);
				UpdateTopInfo(true);
				m_UIMain.scrollList1.EndAnimation();
				MBattle.SetCursorCharaInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
				KeyAnnounceUpdate();
				return true;
			}
			// X opens the sort popup; both of its exits return to CLIST.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				InitializeSortList();
				SetPhase((int)ePhase.CLIST_SORT);
				KeyAnnounceUpdate();
				return true;
			}
			// Y cycles the sub panel page for the selected row, as in NORMAL.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				CharaInfo info = GetCharaListSelect();
				if (info != null)
				{
					SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
					if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3) { SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1; }
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
					m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, info);
				}
				return true;
			}
			// A places the selected character on the cursor tile; a character already on the map
			// gets the NG sound instead.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				CharaInfo chara = GetCharaListSelect();
				if (chara == null) { return true; }
				if (chara.s.BattleFlag == eBattleChara.MAP)
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_NG);
					return true;
				}

				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				// The unit takes the tile's initDirect, starts loading, uses a slot, and the
				// screen moves on to choosing its facing.
				MapInfo info = m_Battle.GetMapData(pos_x, pos_y);
				chara.InitPlayer(info.initDirect, true);
				m_Battle.SetMapChara(chara, pos_x, pos_y, false);
				if (!SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Contains(chara)) { SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.AddEx(chara); }
				Scene_Battle_Behaviour.R.StartCoroutine(chara.LoadPlayer(m_Battle.GetMapPosition(chara)));
				m_pLoadChara = chara;
				m_SetCharaNum++;

				if ((m_StageDB.Num - m_SetCharaNum) <= 0) { Scene_Battle_Behaviour.R.battle.SetMapPointFlag(false); }

				SetPhase((int)ePhase.DIRECT);
				Scene_Battle_Behaviour.R.battle.GetMapPoint(info.x, info.y).SetUIOpen(false);
				Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(pos_x, pos_y, info.initDirect);
				m_UIMain.scrollList1.EndAnimation();
				KeyAnnounceUpdate();
				return true;
			}
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet())
			{
				KeyAnnounceUpdate();
				return true;
			}
			if (m_Battle.Update_RightStick())
			{
				KeyAnnounceUpdate();
				return true;
			}
			// Every frame in CLIST is consumed, even without input.
			return true;
		}
		else if (GetPhase() == (int)ePhase.CLIST_SORT)
		{
			// Both popup exits go back to CLIST; confirming also stores and applies the sort
			// through SortListUpdateOK.
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }

			SortListUpdate(KeyAnnounceUpdate, () => { SetPhase((int)ePhase.CLIST); }, () => { SetPhase((int)ePhase.CLIST); });
			return true;
		}
		else if (GetPhase() == (int)ePhase.DIRECT)
		{
			// Facing can be chosen only after the placed unit has loaded.
			if (m_pLoadChara != null && !m_pLoadChara.GetLoadEnd()) { return true; }
			m_pLoadChara = null;

			int pos_x = SingletonMonoBehaviour<GlobalParam>.I.s.CslX;
			int pos_y = SingletonMonoBehaviour<GlobalParam>.I.s.CslY;
			MapInfo info = m_Battle.GetMapData(pos_x, pos_y);
			CharaInfo chara = info?.GetCharaInfo();
			// A camera direction differing from the unit's facing turns the unit and moves the
			// facing cursor.
			eDirect direct = Scene_Battle_Behaviour.R.mapCamera.CameraMoveDirect();
			if (direct != eDirect.NONE && direct != chara.s.Direct)
			{
				chara.SetDirect(direct);
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_MAP_CSL);
				Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(chara);
				return true;
			}
			// Y cycles the sub panel page for the placed unit.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y) && chara != null)
			{
				SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
				if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3) { SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1; }
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, chara);
				return true;
			}
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet())
			{
				KeyAnnounceUpdate();
				return true;
			}
			// A fixes the facing. If slots are full or nobody waits, the battle either starts at
			// once or the start dialog opens, depending on UIDialogCommon.IsActive(); otherwise
			// the cursor jumps to the next free start tile.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				UpdateTopInfo(true);

				if (m_StageDB.Num == m_SetCharaNum || GetWaitCharaNum() <= 0) 
				{
					if (UIDialogCommon.IsActive())
					{
						SetPhase((int)ePhase.DIALOG);
						SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null);
						SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_BATTLE_START);
						SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
						SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
						KeyAnnounceUpdate();
					}
					else
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
						m_UIMain.unitLimit.EndAnimation();
						m_UIMain.unitLimitButton.EndAnimation();
						m_UIMain.operationInfo_LeftTop.EndAnimation();
						m_UIMain.operationInfoButton.EndAnimation();
						SetBattleCharaHp();
						Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);
						// The top info and button panels were hidden and HP and MP set before the
						// scene sequence is changed.
						Scene_Battle_Behaviour.SEQ.ChangeSeq(8);
						SetPhase((int)ePhase.END);
					}
				}
				else
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
					SetPhase((int)ePhase.NORMAL);
					// Moving forward from the filled tile skips it and any other occupied start
					// tile.
					RurlePosData null_pos = GetNextMapPos(pos_x, pos_y, 1);
					SingletonMonoBehaviour<GlobalParam>.I.s.CslX = null_pos.x;
					SingletonMonoBehaviour<GlobalParam>.I.s.CslY = null_pos.y;
					CursorSetting(true);
				}

				// The facing cursor is closed in both branches.
				Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();
				MBattle.SetCursorCharaInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
				return true;
			}
			// B cancels the placement: the unit is removed, its marker reopens and its slot is
			// freed.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				info = m_Battle.GetMapData(pos_x, pos_y);
				chara = info.GetCharaInfo();
				m_Battle.RemoveMapChara(pos_x, pos_y);
				MBattle.DellChara(chara);
				Scene_Battle_Behaviour.R.battle.GetMapPoint(pos_x, pos_y).SetUIOpen(true);
				m_SetCharaNum--;
			
				if ((m_StageDB.Num - m_SetCharaNum) >= 1) { Scene_Battle_Behaviour.R.battle.SetMapPointFlag(true); }

				SetPhase((int)ePhase.NORMAL);
				UpdateTopInfo(true);
				Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();
				MBattle.SetCursorCharaInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
				KeyAnnounceUpdate();
				return true;
			}

			// Other frames pass to the right stick handler and refresh the hints.
			m_Battle.Update_RightStick();
			KeyAnnounceUpdate();
			return true;
		}
		else if (GetPhase() == (int)ePhase.DIALOG)
		{
			// Waits while the dialog is open; row 0 is YES and row 1 is NO, as set by
			// SetButtonText.
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
			if (SingletonMonoBehaviour<UIDialogCommon>.I.GetActive()) { return true; }
			int select = UIDialogCommon.I.GetSelectPos();
			if (select == 0)
			{
				m_UIMain.unitLimit.EndAnimation();
				m_UIMain.unitLimitButton.EndAnimation();
				m_UIMain.operationInfo_LeftTop.EndAnimation();
				m_UIMain.operationInfoButton.EndAnimation();
				// YES hides the top panels, stops the blink, sets start HP and MP and leaves the
				// sequence.
				m_Battle.SelectBlinkStop();
				SetBattleCharaHp();
				Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);
				Scene_Battle_Behaviour.SEQ.ChangeSeq(8);
				SetPhase((int)ePhase.END);
			}
			else if (select == 1)
			{
				SetPhase((int)ePhase.NORMAL);
				UpdateTopInfo(true);
			}

			KeyAnnounceUpdate();
			return true;
		}
		else if (GetPhase() == (int)ePhase.DIALOG_WORLDMAP)
		{
			// Waits while the dialog is open; YES clears BeastPower, fades out, sets backWorldMap
			// and loads the Load scene.
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
			if (SingletonMonoBehaviour<UIDialogCommon>.I.GetActive()) { return true; }
			int select = UIDialogCommon.I.GetSelectPos();
            if (select == 0)
            {
				SingletonMonoBehaviour<GlobalParam>.I.s.BeastPower = 0;
				Scene_System_Behaviour.R.StartFadeOut();
                SetPhase((int)ePhase.END);
				SingletonMonoBehaviour<GlobalParam>.I.backWorldMap = true;
				SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene(eSceneLabel.Load);
            }
            else if (select == 1)
            {
                SetPhase((int)ePhase.NORMAL);
				UpdateTopInfo(true);
            }
			
			KeyAnnounceUpdate();
			return true;
		}

		return false;
	}
	/// <summary>
	/// Sets battle start HP and MP for every player and enemy on the map.
	/// </summary>
	private void SetBattleCharaHp()
	{
		//ゲームモード
		GameMode set_mode = ExcelDBController.GetData((GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));

		//キャラを走査		
		for (int set = 0; set < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; set++)
		{
			//HPとMPを初期化
			CharaInfo info = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[set];
			// MP is max MP times the game mode's start percentage, with integer division: max 57
			// at 50% gives 57 * 50 / 100 = 28. Any of the three passives listed below raises it to
			// full MP, and HP starts full.
			if (info != null && info.s.BattleFlag == eBattleChara.MAP)
			{
				info.s.MpNow = 0;
				info.s.MpNow = info.GetParam(eCharaParam.MP) * set_mode.StartMpPlayer / 100;
				if (info.IsPassiveSkillToEquip(SkillLabel.SKILL_332_CLOCKER_MPMAXSTART)) { info.s.MpNow = info.GetParam(eCharaParam.MP); }
				if (info.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN)) { info.s.MpNow = info.GetParam(eCharaParam.MP); }
				if (info.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)) { info.s.MpNow = info.GetParam(eCharaParam.MP); }
				info.s.HpNow = info.GetParam(eCharaParam.HP);
				int max = info.GetParam(eCharaParam.HP);
				if (info.s.HpNow > max) { info.s.HpNow = max; }
			}
		}
		// Enemies follow the same rules using StartMpEnemy.
		for (int set = 0; set < SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; set++)
		{
			//HPとMPを初期化
			CharaInfo info = SingletonMonoBehaviour<GlobalParam>.I.EnemyList[set];
			if (info != null && info.s.BattleFlag == eBattleChara.MAP)
			{
				info.s.MpNow = 0;
				info.s.MpNow = info.GetParam(eCharaParam.MP) * set_mode.StartMpEnemy / 100;
				if (info.IsPassiveSkillToEquip(SkillLabel.SKILL_332_CLOCKER_MPMAXSTART)) { info.s.MpNow = info.GetParam(eCharaParam.MP); }
				if (info.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN)) { info.s.MpNow = info.GetParam(eCharaParam.MP); }
				if (info.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)) { info.s.MpNow = info.GetParam(eCharaParam.MP); }
				info.s.HpNow = info.GetParam(eCharaParam.HP);
				int max = info.GetParam(eCharaParam.HP);
				if (info.s.HpNow > max) { info.s.HpNow = max; }
			}
		}
	}
	/// <summary>
	/// Moves the map cursor to the stored tile and updates everything that depends on it: range
	/// chips, top info, selection flag, camera and unit blink.
	/// </summary>
	private void CursorSetting(bool key_image)
	{
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
		Scene_Battle_Behaviour.R.mapCursor.SetPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		MapInfo info = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		CharaInfo charainfo = info?.GetCharaInfo();
		MBattle.SetCursorCharaInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		ViewChip();
		UpdateTopInfo(key_image);
		// The selection flag is on only over tiles whose ChipInitPos is nonzero.
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(info.ChipInitPos != 0);
		Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		// The previous blink is stopped before the unit under the cursor starts blinking.
		m_Battle.SelectBlinkStop();
		if (charainfo != null) { charainfo.Model.SelectBlinkStart(); }
	}
	/// <summary>
	/// Refreshes the unit count and operation panels; key_image shows or hides the button hints
	/// under them.
	/// </summary>
	private void UpdateTopInfo(bool key_image)
	{
		m_UIMain.unitLimit.StartAnimation();
		m_UIMain.unitLimit.SetLabel(SystemTextLabel.TXT_DIALOG_NAME_UNITLIMIT);
		m_UIMain.unitLimit.SetParam(m_SetCharaNum, m_StageDB.Num);
		m_UIMain.operationInfo_LeftTop.StartAnimation();
		m_UIMain.operationInfo_LeftTop.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.operation);

		if (key_image)
		{
			m_UIMain.unitLimitButton.StartAnimation();
			// The start button is enabled under the same condition the Start key checks in
			// PhaseUpdate.
			m_UIMain.unitLimitButton.SetParam(m_SetCharaNum > 0 || m_StageDB.Num == 0 || GetWaitCharaNum() == 0, SystemTextLabel.TXT_BUTTON_BATTLE_START, KeyIconLabel.P);
			m_UIMain.operationInfoButton.StartAnimation();
			m_UIMain.operationInfoButton.SetParam(true, SystemTextLabel.TXT_BUTTON_OPERATION_SET, eKeyConfig.X);
		}
		else
		{
			m_UIMain.unitLimitButton.EndAnimation();
			m_UIMain.operationInfoButton.EndAnimation();
		}

		m_UIMain.battleInfo.StartAnimation();
		m_UIMain.battleInfo.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY,
									SingletonMonoBehaviour<GlobalParam>.I.s.Turn, SingletonMonoBehaviour<GlobalParam>.I.turnLimit,
									SingletonMonoBehaviour<GlobalParam>.I.s.operation, false);
	}
	/// <summary>
	/// Returns the index of the first start position at x, y that has map data, or -1.
	/// </summary>
	private int _GetMapPosNo(int x, int y)
	{
		int set = 0;
		SCP_RULE_DATA pScp = SingletonMonoBehaviour<GlobalParam>.I.ScpRule;
		for (set = 0; set < pScp.StartPos.Count; set++)
		{
			if (pScp.StartPos[set].x != x) { continue; }
			if (pScp.StartPos[set].y != y) { continue; }
			if (m_Battle.GetMapData(pScp.StartPos[set].x, pScp.StartPos[set].y) == null) { continue; }
			return set;
		}
		return -1;
	}
	/// <summary>
	/// Returns a free start position from the one at x, y: direct 0 keeps the current one, 1 and -1
	/// step with wraparound, skipping tiles with no map data or with a unit. With 4 positions, at
	/// index 1 stepping 1 past an occupied 2 returns 3; from 3 stepping 1 wraps to 0. From off
	/// every start tile with direct 0, the last position is returned if free, otherwise
	/// StartPos[0].
	/// </summary>
	public RurlePosData GetNextMapPos(int x, int y, int direct)
	{
		SCP_RULE_DATA data = SingletonMonoBehaviour<GlobalParam>.I.ScpRule;
		int now_pos_no = _GetMapPosNo(x, y);
		int first_pos_no = now_pos_no;
		// The cursor is off every start tile, so a starting index is made up. Stepping forward
		// from -1 reaches index 0 first, and the walk gives up once every tile has been checked.
		if (now_pos_no == -1 && direct == 1) { first_pos_no = -1; now_pos_no = -1; }
		// Stepping back from 1 reaches index 0 first, and the walk gives up once every tile has
		// been checked.
		if (now_pos_no == -1 && direct == -1) { first_pos_no = -1; now_pos_no = 1; }
		// On a start tile, direct 0 returns it even when a unit stands there.
		if (direct == 0 && now_pos_no != -1) { return data.StartPos[now_pos_no]; }
		int loop_num = 0;
		while (true)
		{
			now_pos_no += direct;
			if (now_pos_no >= data.StartPos.Count) { now_pos_no = 0; }
			if (now_pos_no < 0) { now_pos_no = data.StartPos.Count - 1; }
			// Coming back to the starting index, or taking more steps than there are positions,
			// returns StartPos[0] even if it is occupied.
			if (first_pos_no == now_pos_no) { return data.StartPos[0]; }
			if (++loop_num > data.StartPos.Count) { return data.StartPos[0]; }
			MapInfo map = m_Battle.GetMapData(data.StartPos[now_pos_no].x, data.StartPos[now_pos_no].y);
			if (map == null) { continue; }
			if (map.GetCharaInfo() != null) { continue; }
			break;
		}
		return data.StartPos[now_pos_no];
	}

	/// <summary>
	/// Rebuilds m_WaitList in PlayerList order, skipping null, guest and NPC entries, and sets MP
	/// to 0 for each listed character.
	/// </summary>
	public void SetWaitChara()
	{
		m_WaitList.Clear();
		for (int set = 0; set < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; set++)
		{
			CharaInfo info = SingletonMonoBehaviour<GlobalParam>.I.PlayerList[set];
			if (info == null) { continue; }
			if (info.s.GuestFlag || info.s.NpcFlag) { continue; }
			info.s.MpNow = 0;
			
			m_WaitList.AddEx(info);
		}
	}
	/// <summary>
	/// Counts rows still waiting, that is rows whose BattleFlag is not MAP.
	/// </summary>
	public int GetWaitCharaNum()
	{
		int wait_num = 0;
		for (int set = 0; set < m_WaitList.Count; set++)
		{
			CharaInfo info = m_WaitList[set];
			if (info == null) { continue; }
			if (info.s.BattleFlag == eBattleChara.MAP) { continue; }
			if (info.s.GuestFlag || info.s.NpcFlag) { continue; }
			wait_num++;
		}
		return wait_num;
	}
	/// <summary>
	/// Rebuilds the map chips from scratch: the ZOC tiles, the placement tiles, then move, attack
	/// and outside danger ranges of any unit under the cursor; UpdateParam applies them.
	/// </summary>
	public void ViewChip()
	{
		Scene_Battle_Behaviour.R.mapChip.InitializeParam();
		Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Battle.GetZocList(), MapChipColorLabel.ZOC);
		Scene_Battle_Behaviour.R.mapChip.RegistChip_CharaSet();

		MapInfo map_info = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		CharaInfo info = map_info?.GetCharaInfo();
		if (info != null)
		{
			// Ranges are recalculated from the unit's current tile before they are registered.
			info.InitLenMove();
			info.SetLenMove(info.s.PosX, info.s.PosY, -1);
			info.SetLenDangerOutside(info.s.PosX, info.s.PosY);
			info.SetLenAtk(false, 0);
			Scene_Battle_Behaviour.R.mapChip.RegistChip(info.GetLenMoveList(), MapChipColorLabel.MOVE);
			Scene_Battle_Behaviour.R.mapChip.RegistChip(info.GetLenAtkList(), MapChipColorLabel.ATTACK);
			Scene_Battle_Behaviour.R.mapChip.RegistChip(info.GetLenDangerOutsideList(), MapChipColorLabel.ATTACK_OUTSIDE);
		}

		Scene_Battle_Behaviour.R.mapChip.UpdateParam();
	}
	/// <summary>
	/// Opens the unit status view for the unit under the cursor; it is reached through the right
	/// stick callback from NORMAL.
	/// </summary>
	private void StartUnitStatus()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
		m_OnUnitStatusEnd = EndUnitStatus;

		m_UIMain.unitLimitButton.EndAnimation();
		m_UIMain.operationInfoButton.EndAnimation();
		m_UIMain.operationInfo_LeftTop.EndAnimation();
		m_UnitStatusSelect = -1;
		UpdateUnitStatusInfo();

		// Saves the sub panel page and sets -1, hiding the panel while status is shown.
		if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 0) { m_UIMain.charaInfoSub.EndAnimation(); }
		m_BackCharaInfoPage = SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage;
		SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1;

		CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		// The camera centers on the unit's 3D position until EndUnitStatus resets it.
		Scene_Battle_Behaviour.R.mapCamera.SetMap3DPos(m_Battle.GetMapPosition(info));

		SetPhase((int)ePhase.UNIT_STATUS);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Returns to NORMAL, restores the saved sub panel page, shows it again for pages 0 and up, and
	/// releases the camera.
	/// </summary>
	private void EndUnitStatus()
	{
		SetPhase((int)ePhase.NORMAL);
		SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = m_BackCharaInfoPage;
		if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 0) { m_UIMain.charaInfoSub.StartAnimation(); }
		Scene_Battle_Behaviour.R.mapCamera.SetMap3DPos(Vector3.zero);

		UpdateTopInfo(true);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Phases of this screen, stored in SeqBase as ints; OPERATION and the two UNIT_STATUS values
	/// are served by the separately registered handlers.
	/// </summary>
	private enum ePhase
	{
		NONE,
		NORMAL,
		AUTO_SET,
		CLIST,
		CLIST_SORT,
		DIRECT,
		DIALOG,
		DIALOG_WORLDMAP,
		OPERATION,
		UNIT_STATUS,
		UNIT_STATUS_SELECT,
		END,
	}
	/// <summary>
	/// The order matters: sort list rows are added in this order and the chosen row is cast back,
	/// and MAX is the count, not a sort.
	/// </summary>
	public enum eCharaSortType
	{
		ID_1,
		ID_2,
		LV_1,
		LV_2,

		MAX,
	}
}
