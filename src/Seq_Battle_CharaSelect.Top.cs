/*
 * Runs the character-select step of a battle as a phase machine that is called every frame.
 * PhaseUpdate dispatches on the current ePhase: it reads pad input in MAIN, steps a move in MOVE,
 * counts down in WAIT and waits on scripts in MOVE_SCP. The cursor position lives in
 * GlobalParam.I.s.CslX/CslY. Each branch writes it before calling CslSet_CharaSelect, which moves
 * the cursor and camera, refreshes the info panel and blink, and repaints range tiles through
 * ViewChip_CharaSelect. The buff list and unit status views are opened with callbacks
 * (EndBuffList_Top, OnCharaChange, StartUnitStatus_Top, EndUnitStatus_Top) that put the phase back
 * to MAIN and redraw the cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;
using InControl;

public partial class Seq_Battle_CharaSelect : SeqBase {
	/// <summary>
	/// 〜のコマンドカテゴリータイプ
	/// </summary>
	public enum eCategoryType {
		/// <summary>
		/// MAX is 4 and sizes the per-category arrays m_SystemItemSortType,
		/// m_SystemItemListCategory and m_SystemItemListCategoryMax, with one slot each for ITEM,
		/// EQUIP_1, EQUIP_2 and RUNE; a category added before MAX grows all three.
		/// </summary>
		ITEM,  // アイテム
		EQUIP_1,  // 装備(錬金)
		EQUIP_2,  // 装備(精錬)
		RUNE,  // ルーン
		MAX,
	};
	/// <summary>
	/// 〜のアイテムソートタイプ
	/// </summary>
	public enum eItemSortType {
		/// <summary>
		/// Each key comes as a _1/_2 pair, and MAX counts the six values.
		/// </summary>
		ID_1,
		ID_2,
		POWER_1,
		POWER_2,
		NAME_1,
		NAME_2,
		MAX,
	};
	private enum ePhase {
		/// <summary>
		/// PhaseUpdate acts only on INIT, MAIN, MOVE, WAIT and MOVE_SCP and returns false for any
		/// other value. MAX is set when the active unit's turn is handed on through
		/// MBattle.NextChara.
		/// </summary>
		INIT,
		MAIN,
		MOVE,
		COMMAND,
		BUFF_LIST,
		UNIT_STATUS,
		UNIT_STATUS_SELECT,
		SYSTEM_COMMAND,
		SYSTEM_COMMAND_SUB,
		SYSTEM_COMMAND_DIALOG,
		SYSTEM_CHARA_LIST,
		SYSTEM_TITLE_DIALOG,
		SYSTEM_RETIRE_DIALOG,
		SYSTEM_ITEM,
		SYSTEM_ITEM_SORT,
		SYSTEM_LOAD,
		SYSTEM_LOAD_DIALOG,
		SYSTEM_OPTION,
		SYSTEM_OPTION_SAVE,
		SYSTEM_MANUAL,
		SYSTEM_TROPHY,
		SYSTEM_KEY_CONFIG,
		SYSTEM_KEY_CONFIG_SAVE,
		SYSTEM_DEBUG,
		SYSTEM_DEBUG_SAVE,
		DIRECT,
		MOVE_SCP,
		AI_LIST,
		AI_SKILL_LIST,
		AI_SKILL_SORT,
		ATK,
		ATK_LEN,
		SKILL_LIST_INIT,
		SKILL_LIST,
		SKILL_SORT,
		SKILL,
		SKILL_LEN,
		SKILL_LEN_TIME,
		SKILL_LEN_2ND,
		ITEM_LIST,
		ITEM_SORT,
		ITEM,
		ITEM_LEN,
		STATUS,
		STATUS_SUB,
		STATUS_SKILL,
		STATUS_PASSIVE,
		STATUS_BUFF,
		STATUS_EQUIP,
		STATUS_EQUIP_LIST,
		SEARCH,
		SEARCH_LEN,
		WAIT,
		END,
		MAX,
	};
	/// <summary>
	/// 〜のソートタイプ : EQUIP1
	/// </summary>
	public enum eSortTypeEquip1 {
		/// <summary>
		/// The sort enums for EQUIP_1, EQUIP_2, ITEM and RUNE share the same names in the same
		/// order, so one integer selects the like-named key in each.
		/// </summary>
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,
		MAX,
	};
	/// <summary>
	/// 〜のソートタイプ : EQUIP2
	/// </summary>
	public enum eSortTypeEquip2 {
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,
		MAX,
	};
	/// <summary>
	/// 〜のソートタイプ : ITEM
	/// </summary>
	public enum eSortTypeItem {
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,
		MAX,
	};
	/// <summary>
	/// 〜のソートタイプ : RUNE
	/// </summary>
	public enum eSortTypeRune {
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,
		MAX,
	};
	/// <summary>
	/// 〜のスキル確認サブメニュー
	/// </summary>
	public enum eMenuCommandSkill {
		Active,
		Passive,
		MAX,
	};
	/// <summary>
	/// 〜のスキル一覧の表示 : 0 はカテゴリ、1 はAI設定
	/// </summary>
	public enum eMenuSkillList {
		SKILL_CATEGORY,
		SKILL_AI,
	};
	/// <summary>
	/// 〜の装備情報ページ : 0 は能力とルーン
	/// </summary>
	public enum eEquipWindow {
		CHARA,
	};

	// ===============================================================================
	// ================================ 基本処理 ======================================
	// ===============================================================================

	// フェーズアップデート
	private bool PhaseUpdate() {
		// INIT moves the cursor onto the active unit. It then either skips input entirely, or
		// builds ZOC, move and attack ranges and enters MAIN.
		if (GetPhase() == (int)ePhase.INIT) {
			// キャラカーソル位置をスタート位置に移動
			if (m_Active.s.PosX >= 0 && m_Active.s.PosY >= 0) {
				// The cursor moves only when both coordinates are non-negative; otherwise it keeps
				// its previous CslX/CslY.
				GlobalParam.I.s.CslX = m_Active.s.PosX;
				GlobalParam.I.s.CslY = m_Active.s.PosY;
			}

			// 操作フラグがfalseならスルー
			if (!m_Active.GetFuncEnable()) {
				// A unit that cannot be operated gets the cursor without blink or range tiles
				// (active_flag false). It then sits in WAIT for 0.5 seconds before its turn is
				// handed on.
				CslSet_CharaSelect(false, true);
				m_WaitTime = 0.5f;
				SetPhase((int)ePhase.WAIT);
				return true;
			}

			// 左右矢印を有効にする
			m_UIMain.SetOrderListLRActive(true);

			// ゾーンオブコントロール表示
			m_Battle.SetZoc();
			// キャラの移動範囲を求める
			m_Active.InitLenMove();
			// キャラの攻撃範囲を初期化
			m_Active.InitLenAtk();
			m_Active.SetLenAtk(false);

			// カーソル表示
			CslSet_CharaSelect(true, true);
			// 処理終了
			SetPhase((int)ePhase.MAIN);
			KeyAnnounceUpdate();
			return true;

		} else if (GetPhase() == (int)ePhase.MAIN) {
			// キャラ選択
			int cslX = GlobalParam.I.s.CslX;
			int cslY = GlobalParam.I.s.CslY;
			// MAIN handles at most one input per frame, because each branch returns true after
			// acting. The checks run in the order camera move, camera change, left stick, right
			// stick, AI end-turn, L1/R1, Y, X, A, B; the AI button animation starts only when none
			// of them fires.
			CharaInfo charaInfo = m_Battle.GetMapChara(
				cslX,
				cslY
			);

			// カメラの移動
			if (m_Battle.CameraMove() == true) {
				// カーソル移動 SE
				if (m_Battle.GetMapPosition(
						GlobalParam.I.s.CslX,
						GlobalParam.I.s.CslY
					) != Vector3.zero) {
					// The cursor SE is skipped when GetMapPosition gives Vector3.zero for the new
					// cursor tile.
					SoundManager.I.PlaySE((int)DF.SE_MAP_CSL);
				}
				CslSet_CharaSelect(true, true);
				KeyAnnounceUpdate();
				return true;
			}

			// カメラの変更
			if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet() == true) {
				KeyAnnounceUpdate();
				return true;
			}
			
			// オレンジリストカーソル移動
			if (m_Battle.Update_LeftStick() == true) {
				// 決定
				SoundManager.I.PlaySE((int)DF.SE_OK);
				// The left stick opens the buff list for the unit under the cursor. It passes
				// KeyAnnounceUpdate, EndBuffList_Top to return to MAIN, and OnCharaChange, which
				// moves the map cursor from an order list position.
				m_UIMain.aiButton.EndAnimation();
				CharaInfo _charaInfo = m_Battle.GetMapChara(
					GlobalParam.I.s.CslX,
					GlobalParam.I.s.CslY
				);
				m_BuffListLeft = true;
				m_UIMain.buffListL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
				m_UIMain.buffListL.StartAnimation();
				m_UIMain.buffListL.Initialize(
					_charaInfo,
					m_UIMain.charaInfoSub,
					true,
					KeyAnnounceUpdate,
					EndBuffList_Top,
					OnCharaChange
				);

				// BUFF_LIST
				SetPhase((int)ePhase.BUFF_LIST);
				KeyAnnounceUpdate();
				return true;
			}

			// アナザーリストカーソル移動
			if (m_Battle.Update_RightStick(StartUnitStatus_Top) == true) {
				// StartUnitStatus_Top is handed to Update_RightStick as the callback for opening
				// unit status.
				KeyAnnounceUpdate();
				return true;
			}
			
			// エンドターンショートカット表示
			if (GlobalParam.I.aiFunc == true) {
				// With GlobalParam.I.aiFunc set, the turn ends at once. If the unit stands away
				// from BackX/BackY, its FuncMove is cleared before the sequence changes to
				// CharaStart.
				m_Battle.SelectBlinkStop();
				if (m_Active.s.PosX != m_Active.s.BackX ||
					m_Active.s.PosY != m_Active.s.BackY) {
					// 動いたので、移動行動のみ可能
					m_Active.s.FuncMove = false;
				}

				// ターンの終了
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaStart);
				return true;
			}

			// オーダーリスト選択
			int select = GlobalParam.I.battleOrderListSelect;
			int next = select;
			// Only one step is taken per frame. If L1 and R1 both repeat in the same frame, the R1
			// check runs second and its result wins.
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1) == true) { next = m_UIMain.GetOrderListNextPos(-1); }
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1) == true) { next = m_UIMain.GetOrderListNextPos(1); }
			if (select != next) {
				// SE : カテゴリ切り替え
				SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
				GlobalParam.I.battleOrderListSelect = next;
				// SelectOrderList may return null, and then the cursor stays put. The order list
				// is not reselected in CslSet_CharaSelect because it was just set here.
				CharaInfo info = m_UIMain.SelectOrderList(next);
				if (info != null) {
					GlobalParam.I.s.CslX = info.s.PosX;
					GlobalParam.I.s.CslY = info.s.PosY;
				}
				CslSet_CharaSelect(true, false);
				KeyAnnounceUpdate();
				return true;
			}

			// キャラ情報
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y) == true) {
				CharaInfo _charaInfo = m_Battle.GetMapChara(
					cslX,
					cslY
				);
				// キャラ情報がｎｕｌｌでなければ
				if (_charaInfo != null) {
					// ページを進める
					GlobalParam.I.CharaInfoPage++;
					// CharaInfoPage cycles through -1, 0, 1, 2: from 2 the increment gives 3,
					// which wraps to -1, so the sequence runs -1 to 0 to 1 to 2 and back to -1.
					if (GlobalParam.I.CharaInfoPage >= 3) {
						GlobalParam.I.CharaInfoPage = -1;
					}
					// SE :	決定
					SoundManager.I.PlaySE((int)DF.SE_OK);
					// With no unit under the cursor, the page and SE are left alone, but the key
					// announce still refreshes.
					m_UIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage, _charaInfo, true);
				}

				// KAC
				KeyAnnounceUpdate();
				return true;
			}

			// システムメニュー
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.X) == true) {
				SoundManager.I.PlaySE((int)DF.SE_OK);
				m_Battle.SelectBlinkStop();
				m_UIMain.aiButton.EndAnimation();
				// The X button stops the blink and hides the AI button before handing over to
				// PhaseStart_SystemMenu.
				PhaseStart_SystemMenu();
				return true;
			}

			// 決定

			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true) {
				// カーソル位置が選択状態かどうかを確認	
				if (CheckCursolOK_CharaSelect() == false &&	charaInfo == null) { return true; }
				// 左右矢印を非表示
				m_UIMain.SetOrderListLRActive(false);

				// コマンド選択 : 行動終了をしても位置はそのまま
				if (charaInfo != null && 
					charaInfo == m_Active && 
					m_Active.s.PosX == cslX &&
					m_Active.s.PosY == cslY
				) {
					// カーソルを消して、移動先固定
					SoundManager.I.PlaySE((int)DF.SE_OK);
					// A press on the active unit at its current tile opens its own command menu.
					// Every PhaseStart_Menu call here passes eCharaCommand.MAX as the command.
					m_UIMain.aiButton.EndAnimation();
					m_Battle.SelectBlinkStop();
					PhaseStart_Menu(
						m_Active,
						eCharaCommand.MAX
					);

				// コマンド選択 : 行動開始前
				} else if (charaInfo != null &&
					charaInfo != m_Active
				) {
					// カーソル固定、移動先固定
					SoundManager.I.PlaySE((int)DF.SE_OK);
					// A press on any other unit opens that unit's command menu instead, with the
					// order list arrows hidden.
					m_UIMain.aiButton.EndAnimation();
					m_UIMain.SetOrderListLRActive(false);
					m_Battle.SelectBlinkStop();
					PhaseStart_Menu(
						charaInfo,
						eCharaCommand.MAX
					);
				}
		

				// 移動
				else if (m_Active != null &&
					m_Active.IsLenMove(cslX, cslY) == true
				) {
					// Moving takes the unit off its tile in the map grid and rebuilds its route
					// from BackX/BackY, the tile that cancel restores. SetMoveTarget then fills
					// the move list toward the cursor tile.
					m_Battle.SelectBlinkStop();
					// マップチップ上のキャラ情報を削除
					m_Battle.RemoveMapChara(
						m_Active.s.PosX,
						m_Active.s.PosY
					);

					// 移動経路を探査
					m_Active.InitLenMove();
					m_Active.SetLenMove(
						m_Active.s.BackX,
						m_Active.s.BackY,
						-1,
						false
					);

					// 移動先を設定
					m_Active.SetMoveTarget(
						cslX,
						cslY,
						false
					);
					// An empty move list logs an error and stays in MAIN, with no SE and no phase
					// change.
					if (m_Active.GetMoveListCount() <= 0) {
						// 移動経路がない
						Debug.LogError("移動経路がありません");
						return true;
					}

					// SE : 決定
					SoundManager.I.PlaySE((int)DF.SE_OK);
					// The camera attaches to the destination and MOVE is set before the cursor
					// redraw. As a result, ViewChip_CharaSelect leaves the active unit's attack
					// tiles out.
					Scene_Battle_Behaviour.R.mapCamera.SetAttach(cslX, cslY);
					SetPhase((int)ePhase.MOVE);
					m_UIMain.aiButton.EndAnimation();

					// カーソル表示
					CslSet_CharaSelect(true, true);
					KeyAnnounceUpdate();
				}
				// Every A press is consumed, even when none of the three branches matched.
				return true;
			}

			// キャンセル
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) == true) {
				// Cancel has three cases. If the unit has left BackX/BackY, it is put back there
				// with its start direction, ZOC, idle anime, battle chips and attack range
				// restored. If only the cursor is elsewhere, the cursor snaps back to the unit.
				// Otherwise the press does nothing.
				if (m_Active.s.BackX != m_Active.s.PosX ||
					m_Active.s.BackY != m_Active.s.PosY
				) {
					// SE : キャンセル
					SoundManager.I.PlaySE((int)DF.SE_CANCEL);
					GlobalParam.I.s.CslX = m_Active.s.BackX;
					GlobalParam.I.s.CslY = m_Active.s.BackY;
					m_Battle.SetMapChara(
						m_Active,
						m_Active.s.BackX,
						m_Active.s.BackY,
						true
					);
					m_Active.SetDirect(m_StartDirect, true);
					m_Battle.SetZoc();
					// Idle アニメ
					m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);
					// バトルチップ表示
					m_Battle.InitBattleChipAll(m_Active);

					// キャラの攻撃範囲を初期化
					m_Active.InitLenAtk();
					m_Active.SetLenAtk(false);

				// 本日よりの位置に戻す
				} else if (m_Active.s.PosX != GlobalParam.I.s.CslX ||
					m_Active.s.PosY != GlobalParam.I.s.CslY
				) {
					// SE : キャンセル
					SoundManager.I.PlaySE((int)DF.SE_CANCEL);
					GlobalParam.I.s.CslX = m_Active.s.PosX;
					GlobalParam.I.s.CslY = m_Active.s.PosY;
				} else {
					// There is no SE and no redraw when the cursor already sits on the unmoved
					// unit.
					return true;
				}

				// カーソル表示
				CslSet_CharaSelect(true, true);
				KeyAnnounceUpdate();
				return true;
			}
			// Aiボタンアニメーション
			m_UIMain.aiButton.StartAnimation();

			return true;

		// 移動モード
		} else if (GetPhase() == (int)ePhase.MOVE) {
			// The arrival handling below runs only on a frame where the unit is moving and
			// MovePosUpdate, fed Time.deltaTime, returns true. Other frames simply return true.
			if (m_Active.isMoveing() == true &&
				m_Active.MovePosUpdate(Time.deltaTime) == true
			) {
				// 移動経路ポイント表示を削除
				if (m_Active.Model != null) {
					m_Active.Model.movePointView.HidePoint();
				}

				// マップチップ上のキャラ情報を変更
				m_Battle.SetMapChara(
					m_Active,
					m_Active.s.PosX,
					m_Active.s.PosY,
					true
				);

				// キャラクターの向きを変える(HPが１以上なら)
				if (m_Active.s.HpNow > 0) {
					// Direction and idle anime are reset only for a unit with HP above zero.
					m_Active.SetDirect(m_Active.s.Direct, true);
					// Idle アニメ
					m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);
				}

				// 死亡か移動・行動終了ならば、即時行動終了処理へ
				if (m_Active.s.HpNow <= 0 ||
					(m_Active.s.FuncMove == false &&
					m_Active.s.FuncActv == false)
				) {
					// A dead unit, or one with both move and action spent, has both flags cleared.
					// The phase goes to MAX and the turn passes to MBattle.NextChara.
					m_Active.s.FuncMove = false;
					m_Active.s.FuncActv = false;
					SetPhase((int)ePhase.MAX);
					MBattle.NextChara(m_Active);
					
				// 移動した上で続きの行動をさせる
				} else {
					
					// キャラの攻撃範囲を初期化
					m_Active.InitLenAtk();
					// Otherwise the attack range, battle chips and ZOC are rebuilt for the new
					// tile before any event check.
					m_Active.SetLenAtk(false);

					// バトルチップ表示
					m_Battle.InitBattleChipAll(m_Active);

					// ゾーンオブコントロール表示
					m_Battle.SetZoc();

					// 移動先にあるイベントを調べる
					if (m_Active.s.UType == eUType.PLAYE) {
						// Only PLAYE units check the tile for a map event. An event whose data has
						// both Move and Stop set ends movement and opens the menu, after its
						// script when one is set.
						MapEventInfo e = m_Battle.GetMapEvent(
							m_Active.s.PosX,
							m_Active.s.PosY
						);

						if (e != null) {
							// イベントのデータを取得
							MapEvent m = ExcelDBController.GetData(e.label);
							if (m != null &&
								m.Move == true &&
								m.Stop == true
							) {
								// 移動の終了
								m_Active.s.FuncMove = false;
								// カーソル設定
								CslSet_CharaSelect(true, true);
								// スクリプトが設定されていないならば直接メニューへ
								if (m.ScpLabel == ScpLabel.NONE) {
									PhaseStart_Menu(
										m_Active,
										eCharaCommand.MAX
									);
								} else {
									// シナリオ開始
									GlobalParam.I.ScpEndFunc = eScpEnd.NONE;
									// A non-silent script runs frame by frame in MOVE_SCP. A
									// silent one runs to completion within this frame: UpdateFrame
									// is called at least once and repeated until isEnable turns
									// false, then the menu opens.
									ScpManager.I.SetData(m.ScpLabel, !m.ScpSilent);
									if (m.ScpSilent == false) {
										// シナリオループ
										SetPhase((int)ePhase.MOVE_SCP);
									} else {
										do {
											ScpManager.I.UpdateFrame();
										} while (ScpManager.I.isEnable() == true);
										// メニュー表示
										PhaseStart_Menu(
											m_Active,
											eCharaCommand.MAX
										);
									}
								}
								return true;
							}
						}
					}
					// オプションぶんきによって、演出を変更
					if (StaticParam.GetOption(OptionLabel.OPTION_COMMAND) == 0) {
						// OPTION_COMMAND 0 opens the command menu straight after a move. Any other
						// value returns to MAIN with the AI button and cursor live again.
						m_UIMain.SetOrderListLRActive(true);
						m_UIMain.aiButton.EndAnimation();
						PhaseStart_Menu(
							m_Active,
							 eCharaCommand.MAX
						);
						CslSet_CharaSelect(true, true);
						m_Battle.SelectBlinkStop();
					} else {
						m_UIMain.SetOrderListLRActive(true);
						SetPhase((int)ePhase.MAIN);
						m_UIMain.aiButton.StartAnimation();
						CslSet_CharaSelect(true, true);
						KeyAnnounceUpdate();
					}
				}
			}
			return true;

		// 待機処理
		} else if (GetPhase() == (int)ePhase.WAIT) {
			// カメラの移動が終わったかどうか
			if (Scene_Battle_Behaviour.R.mapCamera.isMove(DF.CAMERA_MOVE_DISTANCE) == true) {
				// WAIT holds first for the camera, judged by isMove with DF.CAMERA_MOVE_DISTANCE,
				// and only then counts down m_WaitTime.
				return true;
			}

			// タイマーの終了待ち
			if (m_WaitTime > 0.0f) {
				// With the 0.5 set in INIT and a 60 fps frame time of about 0.0167, the countdown
				// lasts about 30 frames before SetWaitBonus runs.
				m_WaitTime -= Time.deltaTime;
				return true;
			}

			// ボーナス取得
			m_Active.SetWaitBonus();

			// 終了
			SetPhase((int)ePhase.MAX);
			// 次のキャラを探す
			MBattle.NextChara(m_Active);
			return true;

		// Scpフレーム
		} else if (GetPhase() == (int)ePhase.MOVE_SCP) {
			// フレームワークが停止するまでループする
			if (ScpManager.I.isEnable() == true) {
				// MOVE_SCP waits while the script manager is enabled, then opens the menu. On that
				// frame control falls through, so PhaseUpdate returns false.
				return true;
			}
			// メニュー表示
			PhaseStart_Menu(
				m_Active,
				 eCharaCommand.MAX
			);

		}

		// 処理終了
		return false;
	}
	
	/// <summary>
	/// 経路ポイントの設定込みで、カーソル選択時の経路探索情報
	/// </summary>
	/// <param name="active_flag"></param>
	void CslSet_CharaSelect(bool active_flag, bool updateOrderList = true) {
		// カーソルの移動
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
		// Cursor, camera and battle info all follow CslX/CslY, so callers must set those before
		// this call.
		Scene_Battle_Behaviour.R.mapCursor.SetPosition(
			GlobalParam.I.s.CslX,
			GlobalParam.I.s.CslY
		);

		// カメラのアタッチ
		Scene_Battle_Behaviour.R.mapCamera.SetAttach(
			GlobalParam.I.s.CslX,
			GlobalParam.I.s.CslY
		);

		// バトル情報の変更
		m_UIMain.battleInfo.StartAnimation();
		m_UIMain.battleInfo.SetParam(
			GlobalParam.I.s.CslX,
			GlobalParam.I.s.CslY,
			GlobalParam.I.s.Turn,
			GlobalParam.I.turnLimit,
			GlobalParam.I.s.operation
		);

		// 現在の座標にキャラが居れば、ブリンクさせる
		CharaInfo cslCharaInfo = m_Battle.GetMapChara(
			GlobalParam.I.s.CslX,
			GlobalParam.I.s.CslY
		);
		// All blinking stops first, so only the unit now under the cursor blinks, and only when
		// active_flag is true.
		m_Battle.SelectBlinkStop();
		if (cslCharaInfo != null &&
			active_flag == true
		) {
			cslCharaInfo.Model.SelectBlinkStart();
		}

		// The select flag mirrors CheckCursolOK_CharaSelect: it is true on the active unit's own
		// tile or inside its move range.
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(CheckCursolOK_CharaSelect());

		// バトルタイルの表示
		ViewChip_CharaSelect(active_flag);

		MBattle.SetCursorCharaInfo(
			GlobalParam.I.s.CslX,
			GlobalParam.I.s.CslY
		);

		// UIの表示
		m_Battle.SetUIOpen(m_Active);
		if (updateOrderList == true) {
			// When updateOrderList is true, the order list follows the unit under the cursor, or
			// the active unit on an empty tile. Callers that have already set the list pass false.
			m_UIMain.SelectOrderList(cslCharaInfo == null ? m_Active : cslCharaInfo);
		}
	}

	/// <summary>
	/// カーソルで選択しているところが、決定できるかどうか
	/// </summary>
	/// <returns></returns>
	bool CheckCursolOK_CharaSelect() {
		// Returns true in two cases: the cursor is on the active unit standing at its own tile, or
		// the tile lies in the active unit's move range. A null m_Active gives false.
		CharaInfo charaInfo = m_Battle.GetMapChara(
			GlobalParam.I.s.CslX,
			GlobalParam.I.s.CslY
		);

		if (charaInfo != null &&
			m_Active != null &&
			charaInfo == m_Active &&
			m_Active.s.PosX == GlobalParam.I.s.CslX &&
			m_Active.s.PosY == GlobalParam.I.s.CslY
		) {
			return true;

		// 移動範囲内かどうか
		} else if (
			m_Active != null &&
			m_Active.IsLenMove(
				GlobalParam.I.s.CslX,
				GlobalParam.I.s.CslY
			) == true
		) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// カーソル選択は、描画カラーは bchip を使う
	/// </summary>
	private void ViewChip_CharaSelect(bool active_flag) {
		// Each call clears the registered chips first and commits with UpdateParam at the end, so
		// only chips registered in between are shown. With active_flag false, only the clear is
		// committed.
		Scene_Battle_Behaviour.R.mapChip.InitializeParam();

		// 切り替え可能
		if (active_flag == true) {
			// ZOC
			Scene_Battle_Behaviour.R.mapChip.RegistChip(
				// ゾーンオブコントロールのマップチップ配置リスト取得
				m_Battle.GetZocList(),
				// ゾーンオブコントロールカラー
				MapChipColorLabel.ZOC
			);

			// 選択している座標にユニットがいれば、範囲を調べる
			CharaInfo charaInfo = m_Battle.GetMapChara(
				GlobalParam.I.s.CslX,
				GlobalParam.I.s.CslY
			);
			// For another unit under the cursor, its move, counter and attack ranges are
			// recomputed from its current position before being painted.
			if (charaInfo != null &&
				charaInfo != m_Active
			) {
				// 移動範囲の取得
				charaInfo.InitLenMove();
				charaInfo.SetLenMove(
					charaInfo.s.PosX,
					charaInfo.s.PosY,
					-1,
					true	// 別ＺＯＣ敵ユニットの交点を移動できなくする
				);

				// 反撃範囲
				charaInfo.SetLenDangerOutside(
					charaInfo.s.PosX,
					charaInfo.s.PosY
				);

				// 攻撃範囲の取得
				charaInfo.SetLenAtk(false);

				// 移動可能範囲、表示
				Scene_Battle_Behaviour.R.mapChip.RegistChip(
					charaInfo.GetLenMoveList(),
					MapChipColorLabel.MOVE
				);

				// 攻撃範囲、表示
				Scene_Battle_Behaviour.R.mapChip.RegistChip(
					charaInfo.GetLenAtkList(),
					MapChipColorLabel.ATTACK
				);

				// 反撃範囲、表示
				Scene_Battle_Behaviour.R.mapChip.RegistChip(
					charaInfo.GetLenDangerOutsideList(),
					MapChipColorLabel.ATTACK_OUTSIDE
				);

			// 選択している座標にユニットがいなければ、アクティブキャラの情報を反映
			// アクティブキャラがいないなら反映しない
			} else if (m_Active != null) {
				// 移動範囲の取得
				m_Active.InitLenMove();
				// The active unit's ranges start from BackX/BackY. So after a move that is not yet
				// confirmed, the painted area still reflects the starting tile.
				m_Active.SetLenMove(
					m_Active.s.BackX,
					m_Active.s.BackY,
					-1,
					true	// 別ＺＯＣ敵ユニットの交点を移動できなくする
				);

				// 反撃範囲
				m_Active.SetLenDangerOutside(
					m_Active.s.BackX,
					m_Active.s.BackY
				);

				// 攻撃範囲の取得
				m_Active.SetLenAtk(false);

				// 移動可能範囲、表示
				Scene_Battle_Behaviour.R.mapChip.RegistChip(
					m_Active.GetLenMoveList(),
					MapChipColorLabel.MOVE
				);

				// 反撃範囲、表示
				Scene_Battle_Behaviour.R.mapChip.RegistChip(
					m_Active.GetLenDangerOutsideList(),
					MapChipColorLabel.ATTACK_OUTSIDE
				);

				// 攻撃範囲、表示
				// 移動中は攻撃範囲は見せない
				if (GetPhase() != (int)ePhase.MOVE) {
					// During MOVE the attack tiles are left out.
					Scene_Battle_Behaviour.R.mapChip.RegistChip(
						m_Active.GetLenAtkList(),
						MapChipColorLabel.ATTACK
					);
				}
			}
		}

		
		// リスト更新
		Scene_Battle_Behaviour.R.mapChip.UpdateParam();
	}

	/// <summary>
	/// BUFF_LIST クローズ
	/// </summary>
	private void EndBuffList_Top() {
		// [MAIN]
		SetPhase((int)ePhase.MAIN);
		// Callback from the buff list: the phase returns to MAIN with the AI button and arrows
		// restored, and the order list stays as the buff list left it.
		m_UIMain.aiButton.StartAnimation();
		m_UIMain.SetOrderListLRActive(true);

		// カーソル表示
		CslSet_CharaSelect(true, false);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// UNIT_STATUS
	/// </summary>
	private void StartUnitStatus_Top() {
		// SE : 決定
		SoundManager.I.PlaySE((int)DF.SE_OK);

		// コールバック
		m_OnUnitStatusEnd = EndUnitStatus_Top;
		// 初期化
		m_UnitStatusSelect = -1;
		// 戦闘一覧を更新
		UpdateUnitStatusInfo();
		// AI ボタンを非表示
		m_UIMain.aiButton.EndAnimation();

		// CINFO 行動できないキャラが選択されている場合があるので、キャンセルする
		if (GlobalParam.I.CharaInfoPage >= 0) {
			// The info sub window closes when a page is open. The page is then saved in
			// m_BackCharaInfoPage and forced to -1, so EndUnitStatus_Top can restore it.
			m_UIMain.charaInfoSub.EndAnimation();
		}
		m_BackCharaInfoPage = GlobalParam.I.CharaInfoPage;
		GlobalParam.I.CharaInfoPage = -1;

		// MDL
		CharaInfo cslCharaInfo = m_Battle.GetMapChara(
			GlobalParam.I.s.CslX,
			GlobalParam.I.s.CslY
		);
		// The camera's 3D position is set from the unit under the cursor, and EndUnitStatus_Top
		// resets it with Vector3.zero.
		Scene_Battle_Behaviour.R.mapCamera.SetMap3DPos(m_Battle.GetMapPosition(cslCharaInfo));

		// [UNIT_STATUS]
		SetPhase((int)ePhase.UNIT_STATUS);
		// KAC
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Counterpart of StartUnitStatus_Top, stored in m_OnUnitStatusEnd. It restores the saved info
	/// page and reopens its window when the page is 0 or above, restarts the AI button, and redraws
	/// the cursor without reselecting the order list.
	/// </summary>
	private void EndUnitStatus_Top() {
		// [MAIN]
		SetPhase((int)ePhase.MAIN);

		// CINFO
		GlobalParam.I.CharaInfoPage = m_BackCharaInfoPage;
		if (GlobalParam.I.CharaInfoPage >= 0) {
			m_UIMain.charaInfoSub.StartAnimation();
		}
		m_UIMain.aiButton.StartAnimation();

		// MDL
		Scene_Battle_Behaviour.R.mapCamera.SetMap3DPos(Vector3.zero);

		// カーソル表示
		CslSet_CharaSelect(true, false);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Takes an order list position and moves the cursor to that unit if there is one. It redraws
	/// without reselecting the list, then refreshes the left buff list with the unit, which may be
	/// null.
	/// </summary>
	private void OnCharaChange(int select_pos) {
		CharaInfo info = m_UIMain.SelectOrderList(select_pos);
		if (info != null) {
			GlobalParam.I.s.CslX = info.s.PosX;
			GlobalParam.I.s.CslY = info.s.PosY;
		}

		CslSet_CharaSelect(true, false);
		m_UIMain.buffListL.UpdateList(info);
		KeyAnnounceUpdate();
	}

	// ===============================================================================
	// ============================== 行 動 選 択 =====================================
	// ===============================================================================

	// AIタイプ一覧
	private List<AITypeLabel> m_AITypeList = new List<AITypeLabel>(32);
	// アイテム対象者
	private List<CharaInfo> m_ItemTargetList = new List<CharaInfo>(32);
	/// <summary>
	/// Starts at -1, as does m_SkillTargetNo.
	/// </summary>
	private int m_ItemTargetNo = -1;
	// アイテム一覧
	private List<ItemInfo> m_ItemList = new List<ItemInfo>(64);
	// コマンドリスト
	private List<eCharaCommand> m_CommandList = new List<eCharaCommand>(16);
	// 範囲対象者リスト
	private List<Vector2Int> m_SearchLenList = new List<Vector2Int>(32);
	// 検索対象者リスト
	private List<MapObjectInfo> m_SearchObjectList = new List<MapObjectInfo>(32);
	private List<MapEventInfo> m_SearchEventList = new List<MapEventInfo>(32);
	// スキル対象者
	private List<CharaInfo> m_SkillTargetList = new List<CharaInfo>(32);
	private int m_SkillTargetNo = -1;
	// プレイアブル領域表示
	private Vector2Int m_DrawPreviewPos = Vector2Int.zero;
	// ダメージテスト
	private CharaDamageTest m_DamageTest = new CharaDamageTest();

	// ==========================================================
	// STATUS リスト
	// ==========================================================
	// スキルカテゴリリスト
	private List<SkillCategoryInfo> m_SkillCategoryList = new List<SkillCategoryInfo>(8);
	// バフリスト
	private List<CharaStatusInfo> m_BuffList = new List<CharaStatusInfo>(32);
	private rLanguageText m_BuffNameLanguageText = new rLanguageText();
	// 装備アイテム
	List<ItemInfo> m_EquipList = new List<ItemInfo>();

	List<SkillCategoryInfo> m_StatusSkillCategoryList = new List<SkillCategoryInfo>(16);

	// ===============================================================================
	// ============================== シ ス テ ム =====================================
	// ===============================================================================

	// 仲間リスト
	List<CharaCategoryInfo> m_CharaCategoryList = new List<CharaCategoryInfo>(32);
	// アイテムソート
	int[] m_SystemItemSortType = new int[(int)eCategoryType.MAX];
	// アイテムカテゴリー
	int[] m_SystemItemListCategory = new int[(int)eCategoryType.MAX];
	/// <summary>
	/// Indexed by eCategoryType, with four entries each.
	/// </summary>
	int[] m_SystemItemListCategoryMax = new int[(int)eCategoryType.MAX];
	// アイテム情報
	List<ItemInfo> m_SystemItemInfoList = new List<ItemInfo>(512);

	// 仲間リスト画面での現在の情報
	int[] m_SlotSelect = new int[2];
	/// <summary>
	/// m_SlotSelect and m_SlotScroll hold two entries each, one per slot of the companion list
	/// screen.
	/// </summary>
	float[] m_SlotScroll = new float[2];

	// ---------------------------------------------------------------------
	// キー入力許可フラグ : 移動終了実行中処理はバグの元なので、バグらないようにキー入力を一時的に無効にする
	private bool m_FuncActv = true;


}

// スキルカテゴリの情報
public class SkillCategoryInfo {
	// カテゴリ
	public eSkillCategory category;
	// ジョブ
	public JobLabel job;
	// 選択位置
	public int select;
	// スクロール位置
	public float scroll;
	// リスト
	public List<CharaSkillInfo> list = new List<CharaSkillInfo>(1024);
	// コンストラクタ
	public SkillCategoryInfo(
		eSkillCategory _category,
		JobLabel _job
	) {
		// The skill list is preallocated with capacity 1024. The category and job come from the
		// arguments, and selection and scroll start at zero.
		category = _category;
		job = _job;
		select = 0;
		scroll = 0;
		list.Clear();
	}
};

// 仲間情報
public class CharaCategoryInfo {
	// カテゴリ
	public eCharaCategory category;
	// 選択位置
	public int select;
	// スクロール位置
	public float scroll;
	// リスト
	public List<CharaInfo> list = new List<CharaInfo>(32);
	// コンストラクタ
	public CharaCategoryInfo(
		eCharaCategory _category
	) {
		// Follows the same pattern with a unit list of capacity 32, and selection and scroll start
		// at zero.
		category = _category;
		select = 0;
		scroll = 0;
		list.Clear();
	}
};
