/*
 * Runs the search action: finds objects and events the active player unit can inspect, lets the
 * player aim the map cursor at one, and hands the chosen target to another sequence. Phase SEARCH
 * builds the target lists with SetSearchList and _SetSearchList and places the cursor. Phase
 * SEARCH_LEN then handles cursor, camera, buff-list and info input until B returns to the command
 * menu or A confirms. CslSet_Search redraws the cursor, camera, range chips and target blinking
 * after each cursor change. These steps share m_SearchObjectList, m_SearchEventList and
 * m_SearchLenList, which SetSearchList rebuilds. The file also builds the cursor character's
 * status list for scrollList2, filling its rows through OnSkillBuffListUpdate.
 */
using UnityEngine;
using lorriMex;

public partial class Seq_Battle_CharaSelect
{
	/// <summary>
	/// The search phases SEARCH and SEARCH_LEN register here. There is no start handler.
	/// </summary>
	void SceneAwake_Search()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Sewarch, PhaseUpdate_Sewarch);
	}

	void PhaseKeyAnnounceUpdate_Sewarch()
	{
		// Only SEARCH_LEN adds hints, because phase SEARCH moves on within its first frame.
		if (GetPhase() == (int)ePhase.SEARCH_LEN) {
			// The Y hint appears only when a character stands under the cursor and the damage
			// preview is hidden, matching the Y handler in phase SEARCH_LEN.
			CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

			// The A hint is enabled or greyed by the same test that gates the A handler below.
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, CheckCursolOK_Search());
			if (!m_UIMain.damageTestL.IsView() && info != null) UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);

			m_Battle.PhaseKeyAnnounceUpdate_Map();
			m_Battle.PhaseKeyAnnounceUpdate_Stick(true);
		}
	}

	private bool PhaseUpdate_Sewarch()
	{
		//　調査対象を取得
		if (GetPhase() == (int)ePhase.SEARCH) {
			// Phase SEARCH builds the search targets and then moves on to phase SEARCH_LEN in the same frame.
			SetSearchList();
			// Both lists are checked in turn, so when both hold entries the first event wins over
			// the first object. When both are empty, the cursor keeps its old position.
			if (m_SearchObjectList.Count > 0) {
				SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_SearchObjectList[0].x;
				SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_SearchObjectList[0].y;
			}
			if (m_SearchEventList.Count > 0) {
				SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_SearchEventList[0].x;
				SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_SearchEventList[0].y;
			}

			m_UIMain.SetOrderListLRActive(false);

			// The phase is set before CslSet_Search and KeyAnnounceUpdate, so both of them see
			// SEARCH_LEN.
			SetPhase((int)ePhase.SEARCH_LEN);
			CslSet_Search();
			KeyAnnounceUpdate();
			return true;
		}

		if (GetPhase() == (int)ePhase.SEARCH_LEN) {
			//カーソル移動
			if (m_Battle.CameraMove()) {
				// The cursor sound plays only when GetMapPosition gives a non-zero position for
				// the new cursor tile. The redraw below runs either way.
				if (m_Battle.GetMapPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY) != Vector3.zero) {
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_MAP_CSL, false);
				}
				CslSet_Search();
				KeyAnnounceUpdate();
				return true;
			}

			//カメラ
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet()) {
				KeyAnnounceUpdate();
				return true;
			}

			//情報リスト
			if (m_Battle.Update_LeftStick()) {
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
				Scene_Battle_Behaviour.R.uiMain.SetOrderListLRActive(false);
				Scene_Battle_Behaviour.R.battle.SelectBlinkStop();
				// Unlike the menu version, this list shows the character under the cursor, not
				// m_MenuChara, and it returns to this phase through EndBuffList_Search.
				CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
				m_BuffListLeft = true;
				m_UIMain.buffListL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
				m_UIMain.buffListL.StartAnimation();
				m_UIMain.buffListL.Initialize(info, m_UIMain.charaInfoSub, true, KeyAnnounceUpdate, EndBuffList_Search);
				SetPhase((int)ePhase.BUFF_LIST);
				KeyAnnounceUpdate();
				return true;
			}

			//右スティック、ユニット移動
			if (m_Battle.Update_RightStick()) {
				KeyAnnounceUpdate();
				return true;
			}

			//情報チェンジ
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y)) {
				// While the damage preview is shown, Y is not consumed and the frame goes on to
				// the B and A checks.
				if (m_UIMain.damageTestL.IsView() == false) {
					CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
					if (info == null) {
						return true;
					}
					SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
					if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3) {
						SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1;
					}
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
					m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, info);
					return true;
				}
			}

			//キャンセル
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B)) {
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL, false);
				Scene_Battle_Behaviour.R.arrowLine.HidePoint();
				HidePreviewWindow();
				// The preview and target are cleared before the cursor goes back to the active
				// unit.
				m_Target = null;
				// On cancel the cursor snaps back to the active unit, and the screen returns to
				// the command menu in phase COMMAND.
				SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
				SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;
				Scene_Battle_Behaviour.R.mapCursor.SetPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
				SetCommand(eCharaCommand.MAX);
				SetPhase((int)ePhase.COMMAND);

				CslSet_CharaSelect(true, true);
				KeyAnnounceUpdate();
				return true;
			}

			//実行
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A)) {
				// A on a tile without a search target is ignored silently.
				if (!CheckCursolOK_Search()) {
					return true;
				}
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
				Scene_Battle_Behaviour.R.arrowLine.HidePoint();
				HidePreviewWindow();


				m_UIMain.charaInfoL.EndAnimation();
				m_UIMain.charaInfoSub.EndAnimation();
				UIKeyAnnounce.I.EndAnimation();

				SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara = m_Active;
				SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList.Clear();
				// Both lookups use the cursor tile. The event check runs second, so BattleFunc
				// becomes EVENT when an event and an object share the tile.
				SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectInfo = GetSearchObjectInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
				SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectUnLock = false;
				SingletonMonoBehaviour<GlobalParam>.I.BattleTargetEventInfo = GetSearchEventInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

				if (SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectInfo != null) {
					SingletonMonoBehaviour<GlobalParam>.I.BattleFunc = eBattleFunc.SEARCH;
				}
				if (SingletonMonoBehaviour<GlobalParam>.I.BattleTargetEventInfo != null) {
					SingletonMonoBehaviour<GlobalParam>.I.BattleFunc = eBattleFunc.EVENT;
				}
				// After a move away from BackX/BackY, FuncMove is cleared. The menu's B handler
				// then refuses to cancel.
				if (m_Active.s.PosX != m_Active.s.BackX ||
					m_Active.s.PosY != m_Active.s.BackY) {
					m_Active.s.FuncMove = false;
				}
				m_Battle.SelectBlinkStop();

				// Sequence 14 runs the search or event. Phase MAX keeps this sequence idle in the
				// meantime.
				Scene_Battle_Behaviour.SEQ.ChangeSeq(14, false);
				SetPhase((int)ePhase.MAX);
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Redraws everything tied to the cursor tile. It resets the chips and registers ZOC tiles
	/// first and then the search range in the ATTACK colour. It stops all blinking and starts it
	/// again only on a search object or event at the cursor, then marks the cursor selectable only
	/// when CheckCursolOK_Search passes.
	/// </summary>
	void CslSet_Search()
	{
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
		Scene_Battle_Behaviour.R.mapCursor.SetPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		m_UIMain.battleInfo.StartAnimation();
		m_UIMain.battleInfo.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, SingletonMonoBehaviour<GlobalParam>.I.s.Turn, SingletonMonoBehaviour<GlobalParam>.I.turnLimit, SingletonMonoBehaviour<GlobalParam>.I.s.operation);
		m_Battle.SelectBlinkStop();
		MapInfo map = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		MapObjectInfo objectInfo = (map != null) ? GetSearchObjectInfo(map.x, map.y) : null;
		MapEventInfo eventInfo = (map != null) ? GetSearchEventInfo(map.x, map.y) : null;

		Scene_Battle_Behaviour.R.mapChip.InitializeParam();
		Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Battle.GetZocList(), MapChipColorLabel.ZOC);
		m_Battle.SelectBlinkStop();
		if (objectInfo != null) {
			objectInfo.SelectBlinkStart();
		}
		if (eventInfo != null) {
			eventInfo.SelectBlinkStart();
		}
		Scene_Battle_Behaviour.R.mapChip.RegistChip(m_SearchLenList, MapChipColorLabel.ATTACK);
		Scene_Battle_Behaviour.R.mapChip.UpdateParam();

		CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
		// The order list shows the character under the cursor, or the active unit when the tile is
		// empty.
		m_UIMain.SelectOrderList((info != null) ? info : m_Active);

		//カーソル変更
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(CheckCursolOK_Search());

		MBattle.SetCursorCharaInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
	}

	/// <summary>
	/// Lists are rebuilt from scratch, and a non-player unit leaves them empty. The facing tile is
	/// scanned first, then the unit's own tile, then the other three neighbours. Phase SEARCH puts
	/// the cursor on entry 0, so targets in front are preferred. Example: facing R at (3,4) scans
	/// (4,4), (3,4), (3,3), (3,5) and (2,4). Here D is y-1 and U is y+1.
	/// </summary>
	public void SetSearchList()
	{
		m_SearchObjectList.Clear();
		m_SearchEventList.Clear();
		m_SearchLenList.Clear();

		if (m_Active.s.UType != eUType.PLAYE) { return; }

		int base_height = m_Battle.GetMapData(m_Active.s.PosX, m_Active.s.PosY).HeightTop10;

		//	対象リスト候補登録
		if (m_Active.s.Direct == eDirect.D) { _SetSearchList(m_Active.s.PosX, m_Active.s.PosY - 1, base_height, true, false); }
		if (m_Active.s.Direct == eDirect.U) { _SetSearchList(m_Active.s.PosX, m_Active.s.PosY + 1, base_height, true, false); }
		if (m_Active.s.Direct == eDirect.L) { _SetSearchList(m_Active.s.PosX - 1, m_Active.s.PosY, base_height, true, false); }
		if (m_Active.s.Direct == eDirect.R) { _SetSearchList(m_Active.s.PosX + 1, m_Active.s.PosY, base_height, true, false); }
		_SetSearchList(m_Active.s.PosX, m_Active.s.PosY, base_height, false, true);
		if (m_Active.s.Direct != eDirect.D) { _SetSearchList(m_Active.s.PosX, m_Active.s.PosY - 1, base_height, true, false); }
		if (m_Active.s.Direct != eDirect.U) { _SetSearchList(m_Active.s.PosX, m_Active.s.PosY + 1, base_height, true, false); }
		if (m_Active.s.Direct != eDirect.L) { _SetSearchList(m_Active.s.PosX - 1, m_Active.s.PosY, base_height, true, false); }
		if (m_Active.s.Direct != eDirect.R) { _SetSearchList(m_Active.s.PosX + 1, m_Active.s.PosY, base_height, true, false); }
	}


	/// <summary>
	/// front marks a neighbouring tile and foot marks the unit's own tile. Tiles missing from the
	/// map or with no pMapChip are skipped.
	/// </summary>
	void _SetSearchList(int x, int y, int base_height, bool front, bool foot)
	{
		// Checks one tile against base_height, the HeightTop10 of the unit's tile. It then adds
		// the tile to the range list and adds its matching objects and events.
		MapInfo work_i = m_Battle.GetMapData(x, y);
		if (work_i == null || work_i.pMapChip == null) return;

		//	高低差判定
		int h_dif = work_i.HeightTop10 - base_height;
		// The allowed height difference is -15 to 15 inclusive: with base 20, a tile at 35 is kept
		// and one at 36 is skipped.
		if (h_dif > 15) return;
		if (h_dif < -15) return;

		//	調査範囲登録
		if (work_i.pMapChip.LenDraw == 0) {
			RLib.AddEx(m_SearchLenList, work_i.pos);
		}

		//｜オブジェクト
		for (int j = 0; j < SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.Count; j++) {
			MapObjectInfo object_info = SingletonMonoBehaviour<GlobalParam>.I.MapObjectList[j];
			//未開
			if (object_info.x == x && object_info.y == y && SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[(int)object_info.label] != 1) {
				MapObject data = ExcelDBController.GetData(object_info.label);
				// An object needs at least one of the two search flags. SearchFrontFunc requires a
				// front scan and SearchFootFunc requires a foot scan.
				if (data.SearchFrontFunc || data.SearchFootFunc) {
					if (data.SearchFrontFunc == false || front == true) {
						if (data.SearchFootFunc == false || foot == true) {
							RLib.AddEx(m_SearchObjectList, object_info);
						}
					}
				}
			}
		}

		for (int j = 0; j < SingletonMonoBehaviour<GlobalParam>.I.MapEventList.Count; j++) {
			MapEventInfo object_info = SingletonMonoBehaviour<GlobalParam>.I.MapEventList[j];
			if (object_info.x == x && object_info.y == y) {
				MapEvent data = ExcelDBController.GetData(object_info.label);
				// Events count only when marked as commands and when their flag condition passes
				// CheckFlag.
				if (data.Command) {
					if (SingletonMonoBehaviour<GlobalParam>.I.CheckFlag(data.FlagLabel, data.Operation, data.OperationParam)) {
						RLib.AddEx(m_SearchEventList, object_info);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first target at (x, y) in list order, or null. CheckCursolOK_Search,
	/// CslSet_Search and the confirm step all use this lookup.
	/// </summary>
	MapObjectInfo GetSearchObjectInfo(int x, int y)
	{
		for (int i = 0; i < m_SearchObjectList.Count; i++) {
			if (m_SearchObjectList[i].x == x && m_SearchObjectList[i].y == y) {
				return m_SearchObjectList[i];
			}
		}
		return null;
	}

	MapEventInfo GetSearchEventInfo(int x, int y)
	{
		for (int i = 0; i < m_SearchEventList.Count; i++) {
			if (m_SearchEventList[i].x == x && m_SearchEventList[i].y == y) {
				return m_SearchEventList[i];
			}
		}
		return null;
	}


	/// <summary>
	/// True when the cursor tile holds any collected object or event. It drives the A hint, the
	/// cursor select flag and the confirm gate.
	/// </summary>
	bool CheckCursolOK_Search()
	{
		if (GetSearchObjectInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY) != null) {
			return true;
		}
		if (GetSearchEventInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY) != null) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// Callback from the SEARCH_LEN buff list. It returns to that phase and redraws the cursor
	/// state, since the list had stopped the blinking.
	/// </summary>
	void EndBuffList_Search()
	{
		SetPhase((int)ePhase.SEARCH_LEN);
		CslSet_Search();
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// The status list is built first so its count can size scrollList2. With no entries, the
	/// detail panel is closed, because no row will be selected to fill it.
	/// </summary>
	void InitializeSkillBuffList()
	{
		_CreateSkillBuffList();
		m_UIMain.scrollList2.Setup(m_BuffList.Count, OnSkillBuffListUpdate, true);
		m_UIMain.scrollList2.SetAnimation(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_UIMain.scrollList2.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_TURN, SystemTextLabel.NONE, SystemTextLabel.NONE);
		m_UIMain.scrollList2.SetWindowText(SystemTextLabel.TXT_LIST_NAME_STATUS);
		if (m_BuffList.Count <= 0) {
			m_UIMain.operationInfo_BuffList.EndAnimation();
		}
		m_UIMain.scrollList2.StartAnimation(false);
	}

	/// <summary>
	/// Every row is cleared first, so rows outside m_BuffList stay blank. The selected row also
	/// fills the detail panel. An inactive state shows its name in colour label 3 and its icon at
	/// half alpha. Only TURN and FUNC states show a turn count, coloured by CheckClockSpinning with
	/// m_SkillBuffDirect. Other states show the gray none text.
	/// </summary>
	void OnSkillBuffListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
		item.AllDisable();

		if (m_BuffList.Count <= 0 || _index < 0 || _index >= m_BuffList.Count) {
			return;
		}

		CharaStatusInfo info = m_BuffList[_index];
		State data = ExcelDBController.GetData(info.label);
		if (_selectPos == _index) {
			m_UIMain.operationInfo_BuffList.StartAnimation();
			m_UIMain.operationInfo_BuffList.SetParam(info);
		}

		bool active = (m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY)).IsActiveState(info);
		bool swing = CheckClockSpinning(info, m_SkillBuffDirect);


		item.selectImage.SetActive(_selectPos == _index);

		SingletonMonoBehaviour<GameSystem>.I.ParamReplace(m_BuffNameLanguageText, data.StatusName, info.ParamA, info.ParamB);
		WrappingText.SetLanguageText(item.txtName, m_BuffNameLanguageText, (SetColorLabel)((active) ? 1 : 3));
		WrappingImage.SetIcon(item.iconImage, data.IconName);
		RLib.SetAlpha(item.iconImage, (active) ? 1f : 0.5f);

		if (info.TType == eTurnType.TURN || info.TType == eTurnType.FUNC) {
			WrappingText.SetNum(item.object01TxtNum, info.Turn, (SetColorLabel)((swing) ? 1 : 3));
		} else {
			WrappingText.SetLanguageText(item.object01TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY);
		}
	}

	/// <summary>
	/// Reads the character under the cursor, keeps only the statuses whose data has view set, and
	/// sorts them with MCompare.CharaStatusInfoTurn.
	/// </summary>
	void _CreateSkillBuffList()
	{
		CharaInfo info = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

		m_BuffList.Clear();
		for (int i = 0; i < info.s.Status.Count; i++) {
			if (ExcelDBController.GetData(info.s.Status[i].label).view) {
				RLib.AddEx(m_BuffList, info.s.Status[i]);
			}
		}

		m_BuffList.Sort(MCompare.CharaStatusInfoTurn);
	}
}
