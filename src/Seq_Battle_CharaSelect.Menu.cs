/*
 * Handles the per-frame input for a selected unit's command menu (phase COMMAND) and for the
 * facing step that follows wait or guard (phase DIRECT). PhaseUpdate_Menu checks inputs in a fixed
 * order, and the first one that fires does its work and returns true, so at most one action runs
 * per frame. It returns false only when the phase is neither of these two, which leaves the frame
 * to another phase handler. A chosen command closes the menu and switches phase. The facing step
 * either ends the unit's turn through MBattle.NextChara or reopens the menu, and EndBuffList_Menu
 * brings a closed buff list back to that step.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

public partial class Seq_Battle_CharaSelect : SeqBase
{
	//メニュー更新
	bool PhaseUpdate_Menu()
	{
		// Phase COMMAND is the command menu. Input is ignored while the menu is still animating in or
		// out.
		if (GetPhase() == (int)ePhase.COMMAND) {
			// Returning true here consumes the frame, so no key is read until the menu animation
			// has settled.
			if (m_UIMenu.IsAnimation()) {
				return true;
			}

			//言語切り替え
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) {
				// A language switch uses up the frame even if other keys were pressed with it.
				return true;
			}

			//カーソル切り替え
			int sel = m_CommandSelect;
			int max = m_CommandList.Count;
			// This guard stops m_CommandList from being indexed below while the list is empty.
			if (max == 0) {
				return true;
			}

			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) {
				m_CommandSelect--;
			}

			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) {
				m_CommandSelect++;
			}

			// The cursor wraps at both ends: with 5 commands, pressing up at index 0 gives -1 and
			// becomes 4, and pressing down at 4 gives 5 and becomes 0.
			if (m_CommandSelect < 0) {
				m_CommandSelect = max - 1;
			}
			if (m_CommandSelect >= max) {
				m_CommandSelect = 0;
			}

			// Any cursor change ends the frame here, so A or B pressed in the same frame is read
			// on a later frame.
			if (sel != m_CommandSelect) {
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL, false);
				SetCommand(eCharaCommand.MAX);
				KeyAnnounceUpdate();
				return true;
			}

			//攻撃タイプ切り替え
			if (m_CommandList[m_CommandSelect] == eCharaCommand.ATTACK && m_FuncActv &&
				m_SearchObjectList.Count + m_SearchEventList.Count > 0) {
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.R)) {
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL, false);
					// m_AtkType toggles between 0 (attack, phase ATK) and 1 (search, phase SEARCH). The
					// toggle is offered only when something is searchable.
					m_AtkType = 1 - m_AtkType;
					SetCommand(eCharaCommand.MAX);
					KeyAnnounceUpdate();
					return true;
				}
			}

			//移動タイプ切り替え
			if (m_CommandList[m_CommandSelect] == eCharaCommand.WAIT && m_FuncActv) {
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.R)) {
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL, false);
					m_WaitType = 1 - m_WaitType;
					SetCommand(eCharaCommand.MAX);
					KeyAnnounceUpdate();
					return true;
				}
			}

			//情報チェンジ
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y)) {
				SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
				// The info page cycles -1, 0, 1, 2 and then back to -1. The same cycle is repeated
				// in phase DIRECT and in search phase SEARCH_LEN.
				if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3) {
					SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1;
				}
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
				m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, m_MenuChara);
				return true;
			}

			//メニューの実行
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A)) {
				//攻撃
				if (m_CommandList[m_CommandSelect] == eCharaCommand.ATTACK) {
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
					m_UIMain.commandMenu.EndMainAnimation(m_CommandList.Count);
					if (m_AtkType == 0) {
						SetPhase((int)ePhase.ATK);
					}

					if (m_AtkType == 1) {
						SetPhase((int)ePhase.SEARCH);
					}
					KeyAnnounceUpdate();
				}
				//スキル
				else if (
					m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_MAIN ||
					m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_SUB ||
					m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_UNIQUE) {
					// Silence blocks only skills, while DEB_SKILL_ITEM_NG blocks both skills and
					// items. A blocked choice returns before any sound plays, so the press has no
					// effect.
					if (m_MenuChara.IsState(StateLabel.BAD_SILENCE)) {
						return true;
					}
					if (m_MenuChara.IsState(StateLabel.DEB_SKILL_ITEM_NG)) {
						return true;
					}
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);


					m_UIMain.commandMenu.EndMainAnimation(m_CommandList.Count);
					m_UIMain.charaInfoSub.SetKeyImageEnable(false);

					// The enclosing condition allows only these three commands, so exactly one of
					// the three checks calls InitializeSkillList.
					if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_MAIN) {
						InitializeSkillList(eSkillCategory.MAIN);
					}

					if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_SUB) {
						InitializeSkillList(eSkillCategory.SUB);
					}

					if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_UNIQUE) {
						InitializeSkillList(eSkillCategory.UNIQUE);
					}
					SetPhase((int)ePhase.SKILL_LIST);
					KeyAnnounceUpdate();
				}
				//アイテム
				else if (m_CommandList[m_CommandSelect] == eCharaCommand.ITEM) {
					if (m_MenuChara.IsState(StateLabel.DEB_SKILL_ITEM_NG)) {
						return true;
					}
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);

					m_UIMain.commandMenu.EndMainAnimation(m_CommandList.Count);
					m_UIMain.charaInfoSub.SetKeyImageEnable(false);

					InitializeItemList();
					SetPhase((int)ePhase.ITEM_LIST);
					KeyAnnounceUpdate();
				}
				//情報
				else if (m_CommandList[m_CommandSelect] == eCharaCommand.STATUS) {
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
					// The order-list scroll position is stored in GlobalParam before the menu
					// closes, and the status screen then opens for the entry at
					// battleOrderListSelect.
					SingletonMonoBehaviour<GlobalParam>.I.battleOrderListScrollPos = m_UIMain.GetOrderListScrollPosition();
					m_UIMain.commandMenu.EndMainAnimation(m_CommandList.Count);

					CharaInfo info = m_UIMain.SelectOrderList(SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect);
					PhaseStart_Status(info);
				}
				//AI
				else if (m_CommandList[m_CommandSelect] == eCharaCommand.AI) {
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
					m_UIMain.commandMenu.EndMainAnimation(m_CommandList.Count);
					InitializeAIList();
					SetPhase((int)ePhase.AI_LIST);
					KeyAnnounceUpdate();
				}
				//待機・防御
				else if (m_CommandList[m_CommandSelect] == eCharaCommand.WAIT) {
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
					// m_IsGuard only records the choice here. The guard state is applied to the
					// unit when A is pressed in phase DIRECT.
					if (m_WaitType == 0) m_IsGuard = false;
					if (m_WaitType == 1) m_IsGuard = true;
					m_UIMain.commandMenu.EndMainAnimation(m_CommandList.Count);
					// The current facing is kept in m_MenuDirect so that a cancel from phase DIRECT
					// can restore it.
					Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(m_MenuChara);
					m_MenuDirect = m_MenuChara.s.Direct;
					SetPhase((int)ePhase.DIRECT);
					KeyAnnounceUpdate();
				}
				return true;
			}

			//キャンセル
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B)) {
				// While m_Active.s.FuncMove is false, B is swallowed without sound. The search
				// confirm clears that flag after the unit has moved, so the menu can no longer be
				// cancelled back to the field.
				if ( m_Active.s.FuncMove == false) return true;
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL, false);
				m_UIMain.commandMenu.EndMainAnimation(m_CommandList.Count);
				SetPhase((int)ePhase.MAIN);
				

				//	フィールドへ戻ったら情報入れなおす
				m_UIMain.aiButton.StartAnimation();
				m_UIMain.SetOrderListLRActive(true);
				CslSet_CharaSelect(true, true );
				KeyAnnounceUpdate();
				return true;
			}
			// With no input, the frame still counts as handled so that no other phase handler runs
			// during COMMAND.
			return true;
		}

		//待機と防御
		if (GetPhase() == (int)ePhase.DIRECT) {
			//方向変更入力
			eDirect direct = Scene_Battle_Behaviour.R.mapCamera.CameraMoveDirect();
			// Phase DIRECT picks the facing for wait or guard. Only a new direction other than NONE
			// turns the unit.
			if (direct != eDirect.NONE && direct != m_MenuChara.s.Direct) {
				// The direction cursor is restarted so that it follows the new facing.
				m_MenuChara.SetDirect(direct);
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_MAP_CSL, false);
				Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(m_MenuChara);
				return true;
			}

			//カメラ
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet()) {
				KeyAnnounceUpdate();
				return true;
			}

			//情報リスト
			if (m_Battle.Update_LeftStick()) {
				// The direction cursor is ended before the list opens. EndBuffList_Menu restarts
				// it when the list closes.
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
				Scene_Battle_Behaviour.R.uiMain.SetOrderListLRActive(false);
				Scene_Battle_Behaviour.R.battle.SelectBlinkStop();
				Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();
				m_BuffListLeft = true;
				m_UIMain.buffListL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
				m_UIMain.buffListL.StartAnimation();
				m_UIMain.buffListL.Initialize(m_MenuChara, m_UIMain.charaInfoSub, true, KeyAnnounceUpdate, EndBuffList_Menu);
				// Phase BUFF_LIST shows the buff list. EndBuffList_Menu returns to phase DIRECT when the list
				// closes.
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
				SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
				if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3) {
					SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1;
				}
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
				m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, m_MenuChara);
				return true;
			}

			//実行
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A)) {
				//待機
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false);
				// If the unit's position differs from BefMoveX/BefMoveY, WaitBonusFlag is cleared
				// before SetWaitBonus runs.
				if (m_MenuChara.BefMoveX != m_MenuChara.s.PosX ||
					m_MenuChara.BefMoveY != m_MenuChara.s.PosY) {
					m_MenuChara.s.WaitBonusFlag = false;
				}
				m_MenuChara.SetWaitBonus();

				// The guard is applied only on confirm, and only when guard was chosen in the
				// menu.
				if (m_IsGuard) {
					m_MenuChara.s.isDeffence = true;
					m_MenuChara.SetIsGuard();
				}

				Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();
				Scene_Battle_Behaviour.R.mapChip.AllDisable();

				// SetPhase runs before NextChara so this sequence stays idle while the turn is
				// handed over.
				SetPhase((int)ePhase.MAX);
				// Phase MAX is set before handing over to the next character.
				MBattle.NextChara(m_MenuChara, true);
				return true;
			}
			//キャンセル
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B)) {
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL, false);
				// The facing saved on entry is put back, so a cancel undoes every turn made in
				// this phase.
				m_MenuChara.SetDirect(m_MenuDirect);
				Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();
				m_UIMain.commandMenu.StartMainAnimation(m_CommandList.Count);
				SetPhase((int)ePhase.COMMAND);
				// m_IsGuard is reset so that a later plain wait does not carry over the guard
				// choice.
				m_IsGuard = false;
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		// false means this handler does not own the current phase.
		return false;
	}
	/// <summary>
	/// Callback passed to buffListL.Initialize from phase DIRECT. It returns to that phase and
	/// restarts the direction cursor that was ended when the list opened.
	/// </summary>
	void EndBuffList_Menu()
	{
		SetPhase((int)ePhase.DIRECT);
		Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(m_MenuChara);
		KeyAnnounceUpdate();
	}

}
