/*
 * Runs the skill-aiming phases of battle character selection and the skill list UI that leads into
 * them. Each time the cursor moves, CslSet_Skill marks the skill's reach and area and fills the
 * shared target lists in GlobalParam (BattleTargetMapList, BattleTargetCharaList,
 * BattleTarget2ndMap). It also writes predicted HP and MP into each character's DamageTestHp/Mp
 * and decides whether the cursor is a valid aim. It leaves either m_DrawPreviewChara or
 * m_DrawPreviewPos set, and DrawPreviewWindow_Skill reads these, so it must run after
 * CslSet_Skill, as EndBuffList_Skill1/2 do. SetCslSkillLenNear and SetCslSkillLenBest choose a
 * starting cursor cell by scoring every cell in reach, and the last part builds, switches and
 * sorts the skill category lists.
 */
using System;
using UnityEngine;
using lorriMex;
using System.Linq;

public partial class Seq_Battle_CharaSelect : SeqBase {

	/// <summary>
	/// Handles both SKILL_LEN and SKILL_LEN_2ND. Clearing both preview fields first means
	/// DrawPreviewWindow_Skill draws nothing stale if neither is set again below.
	/// </summary>
	private void CslSet_Skill() {
		m_DrawPreviewChara = null;
		m_DrawPreviewPos = Vector2Int.zero;

		// The second phase skips the damage-test reset, list clearing and outline reset below, so
		// BattleTargetMapList keeps what the first phase collected, and CheckCursolOK_Skill_2nd
		// relies on that.
		bool bSecond = GetPhase() == (int)ePhase.SKILL_LEN_2ND;

		int cslx = GlobalParam.I.s.CslX;
		int csly = GlobalParam.I.s.CslY;

		Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
		Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
		// In the first phase, a target picked by cycling (SetSkillRangeTargetCsl) moves the camera
		// and info panel away from the raw cursor. Vector2Int.zero is the value that means no
		// target is picked.
		if (bSecond == false) {
			if (m_SkillTarget != Vector2Int.zero) {
				cslx = m_SkillTarget.x;
				csly = m_SkillTarget.y;
			}
		}

		Scene_Battle_Behaviour.R.mapCamera.SetAttach(cslx, csly);

		m_UIMain.battleInfo.StartAnimation();
		m_UIMain.battleInfo.SetParam(cslx, csly, GlobalParam.I.s.Turn, GlobalParam.I.turnLimit, GlobalParam.I.s.operation);

		if (bSecond == false) {
			// 敵味方のダメージテストを事前に作っておく
			m_Battle.InitializeDamageTest(m_Active);

			// 選択点滅中のオブジェクトリストに入っているものを終了する
			m_Battle.SelectBlinkStop();

			// AI用の移動時の射程表示に使う播射程マップを破棄
			GlobalParam.I.BattleTargetMapList.Clear();

			// 移動時の射程表示に使ったアウトラインを初期化
			m_Battle.ResetOutlineColor();
		}

		m_BonusWindowView = false;

		//選択中のスキルウィンドウ内容の詳細
		var _skill = GetSkillListSelect();
		CharaSkillInfo src_skilltmp = m_Active.GetCharaSkillInfo(_skill);
		// The area is placed around the real cursor (CslX/CslY), not around the picked target used
		// for the camera.
		m_Active.SetRangeSkill(src_skilltmp, GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

		//スキル使用範囲の色を登録
		Scene_Battle_Behaviour.R.mapChip.InitializeParam();

		// Only the second phase passes T; this value reaches TargetCheck in the cursor preview
		// check further down.
		eTargetType targettype = eTargetType.NONE;
		if (bSecond) {
			targettype = eTargetType.T;
		}

		// Reset on every call, so a glide cell from an earlier cursor position cannot satisfy
		// CheckCursolOK_Skill_2nd.
		GlobalParam.I.BattleTarget2ndMap = null;

		if (_skill != SkillLabel.NONE) {
			Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetLenSkillList(), MapChipColorLabel.ATTACK);
			Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetRangeSkillList(), MapChipColorLabel.RANGE);

			GlobalParam.I.BattleActiveChara = m_Active;

			GlobalParam.I.BattleActiveSkill = m_Active.GetCharaSkillInfo(GetSkillListSelect());

			var tmp = m_Active.GetRangeSkillList();
			m_SkillFunc = GlobalParam.I.GetSkillFunc(_skill);
			m_SkillFunc.SetLv(GlobalParam.I.BattleActiveSkill.GetLv());

			// 使用できる場所にいるキャラをリストに入れる
			// 敵味方のダメージテストを取る
			eCharaSize charasize = (eCharaSize)m_Active.GetParam(eCharaParam.CHARA_SIZE);
			// In the first phase, cells in the area whose contents pass TargetCheck are added to
			// BattleTargetMapList. In the second phase, the last cell that passes the move-stop
			// check becomes BattleTarget2ndMap.
			for (int i = 0; i < tmp.Count; i++) {
				MapInfo map = m_Battle.GetMapData(tmp[i].x, tmp[i].y);
				// 射程線にかぶっている。
				if (map.SkillRangeTargetEnable) {
					if (bSecond == false) {
						if (m_SkillFunc.TargetCheck(m_Active,map, targettype)) {
							GlobalParam.I.BattleTargetMapList.AddEx(map);
						}
					} else {
						// 2nd都市射程に入っているか
						eMoveType movetype = (eMoveType)m_Active.GetParam(eCharaParam.MOVE_TYPE);
						if (m_Active.CheckLenMoveStopCheckSet(map.x, map.y, charasize, movetype)) {
							GlobalParam.I.BattleTarget2ndMap = map;
						}
					}
				}
			}

			// For skills that act on the ground directly, the list stays empty, so the damage loop
			// below does nothing.
			GlobalParam.I.BattleTargetCharaList.Clear();
			// そのまま地面に効く場合は除外
			if (m_SkillFunc.GetType_TargetToGround() == false) {
				GlobalParam.I.SetTargetCharaList();
			}
			// SetOneSkill here and SetOneSkill_Target in the loop come before each damage
			// calculation, and DelOneStateAll runs after the loop. SetCslSkillLenBest uses the
			// same bracket.
			m_SkillFunc.SetOneSkill(m_Active);

			// The HP cost only lowers the predicted value, not the character's current HP.
			int hp_cost = m_SkillFunc.GetUseHpCost(m_Active);
			if (hp_cost > 0) {
				m_Active.DamageTestHp -= hp_cost;
			}
			// The user is turned to face the cursor while damage is calculated, and the saved
			// direction is restored after the loop.
			m_Active.TmpDirect = m_Active.s.Direct;
			m_Active.s.Direct = m_Active.GetLookDirect(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

			// The reflex check below runs only when the skill's DB row allows counters.
			bool chk = m_SkillFunc.GetDB().CounterFlag;
			for (int i = 0; i < GlobalParam.I.BattleTargetCharaList.Count; i++) {
				CharaInfo c = GlobalParam.I.BattleTargetCharaList[i];
				if (c == null) {
					continue;
				}
				m_SkillFunc.SetOneSkill_Target(c);

				// DamageDef is rebuilt from the user's skill and subtracted from the target's
				// predicted values. For example, DamageTestHp 100 with 30 HP damage becomes 70.
				c.DamageAtk.Initialize();
				c.DamageDef.Initialize();
				c.DamageDef.SetParamSkill(m_Active, c, GlobalParam.I.BattleActiveSkill);
				c.DamageTestHp += -c.DamageDef.GetDamageHP();
				c.DamageTestMp += -c.DamageDef.GetDamageMP();

				c.HpBarDrawMap(-1);

				bool bSkillReflex = false;
				if (chk) {
					bSkillReflex = c.IsRefAtk(m_Active);
				}

				// A counter is predicted only if the target can reach the user's cell (IsLenAtk)
				// or has a long counter, and also has a clear arrow line. Its DamageAtk is then
				// subtracted from the user's predicted HP and MP while the target briefly faces
				// the user.
				if (bSkillReflex) {
					c.InitLenAtk();
					c.SetLenAtk(false);

					if (c.IsLenAtk(m_Active.s.PosX, m_Active.s.PosY) || c.IsCounterLong()) {
						if (c.ArrowHitCheckSimple(m_Active.s.PosX, m_Active.s.PosY)) {
							c.TmpDirect = c.s.Direct;
							c.s.Direct = c.GetLookDirect(m_Active);
							c.DamageAtk.SetParamAtk(c, m_Active, c.GetRefAtkParam());
							m_Active.DamageTestHp -= c.DamageAtk.GetDamageHP();
							m_Active.DamageTestMp -= c.DamageAtk.GetDamageMP();
							c.s.Direct = c.TmpDirect;
						}
					}
				}
			}

			m_Active.HpBarDrawMap(-1);
			m_Active.s.Direct = m_Active.TmpDirect;
			GlobalParam.I.DelOneStateAll();
		}
//==========================================================

		Scene_Battle_Behaviour.R.mapChip.UpdateParam();
		// 相手に適切にカーソルを合わせている
		bool bTarget = CheckCursolOK_Skill();
		// The second phase uses only its own check, and the first-phase result is discarded.
		if (bSecond) {
			bTarget = CheckCursolOK_Skill_2nd();
		}
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(bTarget);

		// An arrow line is shown only for weapon-range skills with a bow or bowgun and the cursor
		// in reach.
		if (CheckArrowCheckSkill(_skill)) {
			m_Active.SetArrowTarget(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
			m_Active.ViewArrowLine();
		} else {
			Scene_Battle_Behaviour.R.arrowLine.HidePoint();
		}

		// The preview target is whoever stands on cslx/csly, which may be the cycled target rather
		// than the cursor.
		MapInfo cslmap = m_Battle.GetMapData(cslx, csly);
		CharaInfo target = cslmap == null ? null : cslmap.GetCharaInfo(true);

		// A preview needs an occupant on a range-targetable cell that also passes TargetCheck with
		// this phase's target type.
		bool drawpreview = (target != null && cslmap.SkillRangeTargetEnable);

		if (drawpreview) {
			if (!m_SkillFunc.TargetCheck(m_Active, cslmap, targettype)) {
				drawpreview = false;
			}
		}

		// 適切にカーソルを合わせている
		if (bTarget && drawpreview != false) {
			m_DrawPreviewChara = target;
			target.Model.SetOutLineColor(DF.OUTLINE_SELECT);		// 点滅
			target.Model.SetOutLineWidth(DF.OUTLINE_SELECT_WIDTH);
		} else {
			// プレビュー非表示にする
			m_DrawPreviewPos.x = cslx;
			m_DrawPreviewPos.y = csly;
		}

		// The order list highlights the first non-null target in the second phase, the cursor's
		// target on a valid first-phase aim, and otherwise the cursor's occupant or the user.
		if (bSecond) {
			for (int i = 0; i < GlobalParam.I.BattleTargetCharaList.Count; i++) {
				var charainfo = GlobalParam.I.BattleTargetCharaList[i];
				if (charainfo != null) {
					m_UIMain.SelectOrderListSkill(charainfo, GlobalParam.I.BattleTargetCharaList);
					break;
				}
			}
		} else if (bTarget) {
			// 適切にカーソルを合わせている
			m_UIMain.SelectOrderListSkill(target, GlobalParam.I.BattleTargetCharaList);
		} else {
			m_UIMain.SelectOrderList(target != null ? target : m_Active);
		}

		// The first phase restarts blinking for multi-target skills and records every target in
		// m_SkillTargetList for cycling. The target on the cursor becomes the current index.
		if (!bSecond) {
			// 選択点滅中のオブジェクトリストに入っているものを終了する
			m_Battle.SelectBlinkStop();

			// 使用したスキルが複数を点滅させる物なら対象を点滅させる
			var tt = m_SkillFunc.GetDB().TargetType;
			// Blinking applies only to target types E, P1, P2, M and ALL.
			bool blink = false;
			if (tt == eTargetType.E) {
				blink = true;
			}
			if (tt == eTargetType.P1) {
				blink = true;
			}
			if (tt == eTargetType.P2) {
				blink = true;
			}
			if (tt == eTargetType.M) {
				blink = true;
			}
			if (tt == eTargetType.ALL) {
				blink = true;
			}
			if (blink) {
				for (int i = 0; i < GlobalParam.I.BattleTargetCharaList.Count; i++) {
					CharaInfo c = GlobalParam.I.BattleTargetCharaList[i];
					if (c != null) {
						c.Model.SelectBlinkStart();
						m_SkillTargetList.AddEx(c);
						// CSLにいれちゃう
						if (c.s.PosX == GlobalParam.I.s.CslX && c.s.PosY == GlobalParam.I.s.CslY) {
							m_SkillTargetNo = m_SkillTargetList.Count - 1;
							m_SkillTarget.x = GlobalParam.I.s.CslX;
							m_SkillTarget.y = GlobalParam.I.s.CslY;
						}
					}
				}
			}
			// For these two skills, the map objects on listed cells that pass TargetCheck blink as
			// well.
			if (_skill == SkillLabel.SKILL_425_PETRA_UNLOCK || _skill == SkillLabel.SKILL_473_KAMIILAH_SPRIGGAN) {
				for (int i = 0; i < GlobalParam.I.BattleTargetMapList.Count; i++) {
					MapInfo map = GlobalParam.I.BattleTargetMapList[i];
					if (map != null) {
						if (m_SkillFunc.TargetCheck(m_Active, map, eTargetType.NONE)) {
							m_Battle.GetMapObject(map.x, map.y).SelectBlinkStart();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A stored character takes precedence, and a stored zero position means neither window nor
	/// cell info is drawn.
	/// </summary>
	public void DrawPreviewWindow_Skill() {

		if (m_DrawPreviewChara != null) {
			DrawPreviewWindow_Skill(m_DrawPreviewChara);
			return;
		}

		if (m_DrawPreviewPos != Vector2Int.zero) {
			HidePreviewWindow();
			MBattle.SetCursorCharaInfo(m_DrawPreviewPos.x, m_DrawPreviewPos.y);
		}
	}

	/// <summary>
	/// Shows windows only when pTarget stands on a cell in BattleTargetMapList, so CslSet_Skill
	/// must have filled that list first. If several cells match, the last one is kept as targetmap.
	/// </summary>
	public void DrawPreviewWindow_Skill(CharaInfo pTarget) {

		// 敵味方のダメージテストを取る
		m_Target = null;

		// 使って良いだけで実際に使っているかはスキル条件がある
		MapInfo targetmap = null;
		for (int i = 0; i < GlobalParam.I.BattleTargetMapList.Count; i++) {
			if (GlobalParam.I.BattleTargetMapList[i].GetCharaInfo(true) == pTarget) {
				m_Target = pTarget;
				targetmap = GlobalParam.I.BattleTargetMapList[i];
			}
		}

		if (m_Target == null) {
			// スキル使用不可なのでウインドウ出さない
			return;
		}

		var _skill = GetSkillListSelect();
		Skill db = ExcelDBController.GetData(_skill);
		// For attack types, the left panel shows the user's hit on the target and the right panel
		// shows the predicted counter. The bonus window is suppressed when aiming at oneself.
		if (db.SkillType == SkillTypeLabel.PHYSICE || db.SkillType == SkillTypeLabel.MAGIC || db.SkillType == SkillTypeLabel.MULTIHIT) {
			// 相性ウィンドウを表示
			m_UIMain.bonusWindow.SetParam(m_Active, m_Target, _skill);
			m_BonusWindowView = true;
			if (m_Active == m_Target || m_Target == null) {
				// 自分は出さない
				m_BonusWindowView = false;
			}

			m_UIMain.damageTestL.SetParam(m_Target.DamageDef, m_Target.DamageAtk);
			m_SkillFunc.SetLv(GlobalParam.I.BattleActiveSkill.GetLv());
			// Extra lines for ground-target skills are computed from the cell, and those for other
			// skills from the character.
			if (m_SkillFunc.GetType_TargetToGround()) {
				m_SkillFunc.AddDamageTest(m_UIMain.damageTestL, m_Active, targetmap);
			} else {
				m_SkillFunc.AddDamageTest(m_UIMain.damageTestL, m_Active, pTarget);
			}
			// With no added-state lines, the added-state animation is ended, not left showing
			// empty.
			if (m_UIMain.damageTestL.GetAddStateNum() <= 0) {
				m_UIMain.damageTestL.EndAnimataionAddState();
			}
			SetDamageTestRefAtk(ref m_UIMain.damageTestL, m_Target.DamageAtk, m_Target, m_Active);

			// 黒枠を消す
			m_UIMain.charaInfoSub.EndAnimation();

			m_UIMain.damageTestR.SetParam(m_Target.DamageAtk, m_Target.DamageDef);
			if (m_UIMain.damageTestR.GetAddStateNum() <= 0) {
				m_UIMain.damageTestR.EndAnimataionAddState();
			}
			SetDamageTestRefAtk(ref m_UIMain.damageTestR, m_Target.DamageDef, m_Active,m_Target, _skill);
		} else if (db.SkillType == SkillTypeLabel.HEAL) {
			m_UIMain.damageTestL.SetParamHeal(m_Target.DamageDef);
			m_SkillFunc.AddDamageTest(m_UIMain.damageTestL, m_Active, m_Target);
			if (m_UIMain.damageTestL.GetAddStateNum() <= 0) {
				m_UIMain.damageTestL.EndAnimataionAddState();
			}

			// 黒枠を消す
			m_UIMain.charaInfoSub.EndAnimation();
			m_UIMain.damageTestR.EndAnimation();
		} else {
			m_UIMain.damageTestL.SetParamHit(m_Target.DamageDef);
			m_SkillFunc.AddDamageTest(m_UIMain.damageTestL, m_Active, m_Target);
			if (m_UIMain.damageTestL.GetAddStateNum() <= 0) {
				m_UIMain.damageTestL.EndAnimataionAddState();
			}

			// 黒枠を消す
			m_UIMain.charaInfoSub.EndAnimation();
			m_UIMain.damageTestR.EndAnimation();
		}
		// Both info panels show the predicted HP and MP that CslSet_Skill accumulated.
		m_UIMain.charaInfoL.SetParam(m_Active, m_Active.DamageTestHp, m_Active.DamageTestMp);
		m_UIMain.charaInfoR.SetParam(m_Target, m_Target.DamageTestHp, m_Target.DamageTestMp);
	}

	// 狙うのに矢検査が必要なスキルかどうか
	private bool CheckArrowCheckSkill(SkillLabel skill_label) {
		// Returns true only for WEPON-range skills with a bow or bowgun equipped and the cursor in
		// skill reach.
		Skill db = ExcelDBController.GetData(skill_label);
		Equip weapon = m_Active.GetEquipDB(eEquipSlot.WEAPON);
		if (db.LenType == ExtentTypeLabel.WEPON) {
			if (weapon.EquipType == EquipTypeLabel.BOWGUN || weapon.EquipType == EquipTypeLabel.BOW) {
				if (m_Active.IsLenSkill(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks run in this order: reach, silence, the skill and item block, an active skill,
	/// targets, and an arrow line. Ground skills need a non-empty cell list and other skills need a
	/// non-empty character list. The method also reassigns m_SkillFunc from BattleActiveSkill.
	/// </summary>
	private bool CheckCursolOK_Skill() {
		// 射程範囲内かどうか
		if (!m_Active.IsLenSkill(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY)) {
			return false;
		}
		// 呪い判定
		if (m_Active.IsState(StateLabel.BAD_SILENCE)) {
			return false;
		}

		if (m_Active.IsState(StateLabel.DEB_SKILL_ITEM_NG)) {
			return false;
		}

		if (GlobalParam.I.BattleActiveSkill == null) {
			return false;
		}
		m_SkillFunc = GlobalParam.I.GetSkillFunc(GlobalParam.I.BattleActiveSkill.SkillLabel);
		if (m_SkillFunc.GetType_TargetToGround() == false) {
			// 対象者がいない
			if (GlobalParam.I.BattleTargetCharaList.Count <= 0) {
				return false;
			}
		}

		if (m_SkillFunc.GetType_TargetToGround() == true) {
			// 対象者がいない
			if (GlobalParam.I.BattleTargetMapList.Count <= 0) {
				return false;
			}
		}

		if (CheckArrowCheckSkill(GlobalParam.I.BattleActiveSkill.SkillLabel) && !m_Active.ArrowHitCheck()) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Needs the cell list kept from the first phase. Skills that target both a character and the
	/// ground also need the glide cell found by CslSet_Skill.
	/// </summary>
	private bool CheckCursolOK_Skill_2nd() {
		// 射程範囲内かどうか
		if (!m_Active.IsLenSkill(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY)) {
			return false;
		}

		// 対象者がいない
		if (GlobalParam.I.BattleTargetMapList.Count <= 0) {
			return false;
		}

		if (GlobalParam.I.BattleActiveSkill == null) {
			return false;
		}

		// 呪い判定
		if (m_Active.IsState(StateLabel.BAD_SILENCE)) {
			return false;
		}

		if (m_Active.IsState(StateLabel.DEB_SKILL_ITEM_NG)) {
			return false;
		}

		m_SkillFunc = GlobalParam.I.GetSkillFunc(GlobalParam.I.BattleActiveSkill.SkillLabel);
		if (m_SkillFunc.GetType_TargetToCharaAndGround() == true) {

			// 滑空用(都市射程から移動判定)
			if (GlobalParam.I.BattleTarget2ndMap == null) {
				return false;
			}
		}

		return true;
	}

	// 近づける射程で最も近いのに自分なってしまった場合
	private void SetCslSkillLenNear() {
		// カーソスルを適切なとこに移動させる
		var lenmap = m_Active.GetLenSkillList();
		var _skill = GetSkillListSelect();
		CharaSkillInfo src_skilltmp = m_Active.GetCharaSkillInfo(_skill);
		m_SkillFunc = GlobalParam.I.GetSkillFunc(_skill);
		m_SkillFunc.SetLv(src_skilltmp.GetLv());

		// 射程内から自分に一番近い位置に画面カーソルを持ってくる。
		int len_add = 999999;
		for (int i = 0; i < lenmap.Count; i++) {
			var map = m_Battle.GetMapData(lenmap[i].x, lenmap[i].y);

			// This overwrites the user's area each pass, so CslSet_Skill has to set it again
			// around the cursor before it is drawn.
			m_Active.SetRangeSkill(src_skilltmp, map.x, map.y);

			int ct = 0;
			var rangemap = m_Active.GetRangeSkillList(); // 表示用射程
			for (int j = 0; j < rangemap.Count; j++) {
				MapInfo rangemap_2 = m_Battle.GetMapData(rangemap[j].x, rangemap[j].y);
				if (rangemap_2.SkillRangeTargetEnable) {
					if (m_SkillFunc.TargetCheck(m_Active, rangemap_2, eTargetType.NONE)) {
						ct++;
						break;
					}
				}
			}

			if (ct > 0) {
				int sax = map.x - m_Active.s.PosX;
				if (sax < 0) {
					sax = -sax;
				}
				int say = map.y - m_Active.s.PosY;
				if (say < 0) {
					say = -say;
				}
				if (len_add > (sax + say)) {
					len_add = (sax + say);
					GlobalParam.I.s.CslX = map.x;
					GlobalParam.I.s.CslY = map.y;
				}
			}
		}
	}

	// 近づける射程で一番良い位置に合わせる
	private void SetCslSkillLenBest() {
		// カーソスルを適切なとこに移動させる
		var lenmap = m_Active.GetLenSkillList();
		var _skill = GetSkillListSelect();
		CharaSkillInfo src_skilltmp = m_Active.GetCharaSkillInfo(_skill);
		m_SkillFunc = GlobalParam.I.GetSkillFunc(_skill);
		m_SkillFunc.SetLv(src_skilltmp.GetLv());

		SkillTypeLabel skilltype = m_SkillFunc.GetDB().SkillType;
		m_CheckDamageNum = false;
		m_CheckHealNum = false;
		// ダメージかヒールの状態なら影響範囲をチェックする
		for (int i = 0; i < 2; i++) {
			m_DamageType = m_SkillFunc.GetDB().DamageTarget[i];
			if (m_DamageType == eDamageTarget.HP || m_DamageType == eDamageTarget.MP) {
				if (skilltype == SkillTypeLabel.PHYSICE || skilltype == SkillTypeLabel.MAGIC) {
					m_CheckDamageNum = true;
				}
				if (skilltype == SkillTypeLabel.HEAL) {
					m_CheckHealNum = true;
				}
			}
		}
		// Only the damage path alters state and direction, and both are undone once scoring ends.
		if (m_CheckDamageNum) {
			m_SkillFunc.SetOneSkill(m_Active);
			m_Active.TmpDirect = m_Active.s.Direct;
		}

		// 射程内からに一番良いと思われる位置に画面カーソルを持ってくる。
		m_ParamMax = 0;
		// CSLが射程を持っていなければ、一番近い射程を持っている位置・射程を求める
		MapInfo csl_map = m_Battle.GetMapData(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
		SetCslRangeDamageSkill(csl_map);
		for (int i = 0; i < lenmap.Count; i++) {
			var map = m_Battle.GetMapData(lenmap[i].x, lenmap[i].y);
			SetCslRangeDamageSkill(map);
		}
		if (m_CheckDamageNum) {
			GlobalParam.I.DelOneStateAll();
			m_Active.s.Direct = m_Active.TmpDirect;
		}
	}

	/// <summary>
	/// Scores the area centred on pMap and moves the cursor there if it beats m_ParamMax. Damage
	/// scoring adds each target's damage, capped at its current HP and MP, plus score times max HP.
	/// For example, with HpNow 20, damage 35, score 2 and max HP 50, the total is 20 + 100 = 120.
	/// </summary>
	private void SetCslRangeDamageSkill(MapInfo pMap) {
		if (pMap == null) {
			return;
		}
		if (!m_Active.IsLenSkill(pMap.x, pMap.y)) {
			return;
		}

		var _skill = GetSkillListSelect();
		Skill db = ExcelDBController.GetData(_skill);
		CharaSkillInfo src_skilltmp = m_Active.GetCharaSkillInfo(_skill);
		m_Active.SetRangeSkill(src_skilltmp, pMap.x, pMap.y);

		var rangemap = m_Active.GetRangeSkillList(); // 表示用射程
		if (m_CheckDamageNum) {
			m_Active.s.Direct = m_Active.GetLookDirect(pMap.x, pMap.y);
		}
		int val_add = 0;
		for (int i = 0; i < rangemap.Count; i++) {
			var map = m_Battle.GetMapData(rangemap[i].x, rangemap[i].y);
			// 射程線にかぶっている。
			if (map.SkillRangeTargetEnable) {
				if (m_SkillFunc.TargetCheck(m_Active, map, eTargetType.NONE)) {
					CharaInfo c = map.GetCharaInfo(true);
					if (c != null) {
						int score = m_SkillFunc.GetBestScore(m_Active, c);
						int max_hp = c.GetParam(eCharaParam.HP);
						if (m_CheckDamageNum) {
							m_SkillFunc.SetOneSkill_Target(c);
							m_DamageTest.SetParamSkill(m_Active, c, src_skilltmp);
							int dam_hp = m_DamageTest.GetDamageHP();
							int dam_mp = m_DamageTest.GetDamageMP();
							if (dam_hp > c.s.HpNow) {
								dam_hp = c.s.HpNow;
							}
							if (dam_mp > c.s.MpNow) {
								dam_mp = c.s.MpNow;
							}
							val_add += (dam_hp + dam_mp);

							val_add += (score * max_hp);
						} else if (m_CheckHealNum) {
							// 回復量を足す
							val_add += (score * max_hp);
							// Each entry is negated to give the heal amount, capped at the missing
							// HP or MP, and added as a percentage of the maximum. For example, max
							// 100, now 70 and heal 50 give 30 × 100 / 100 = 30.
							DamageInfo[] heal = m_SkillFunc.GetHealSkillDamage(m_Active, c, db, true);
							for (int j = 0; j < 2; j++) {
								eDamageTarget type = db.DamageTarget[j];
								int heal_val = -heal[j].damage;
								if (type == eDamageTarget.HP) {
									if (c.s.HpNow + heal_val > max_hp) {
										heal_val = max_hp - c.s.HpNow;
									}
									val_add += (heal_val * 100) / max_hp;
								}
								if (type == eDamageTarget.MP) {
									int max_mp = c.GetParam(eCharaParam.MP);
									if (c.s.MpNow + heal_val > max_mp) {
										heal_val = max_mp - c.s.MpNow;
									}
									val_add += (heal_val * 100) / max_mp;
								}
							}
						} else {
							// Any other skill type adds 1 plus the score for each target in the
							// area.
							val_add += 1;
							val_add += (score);
						}
					}
				}
			}
		}
		// Damage scoring accepts any total above the current best. The other kinds also reject
		// totals of 1 or less, and earlier cells keep ties.
		if (m_CheckDamageNum) {
			// 差が大きければ入れ替え
			if (m_ParamMax < val_add) {
				m_ParamMax = val_add;
			} else {
				return;
			}
		} else {
			// 差が大きければ入れ替え
			if (val_add <= 1) {
				// 誰も選択してないので入れない
				return;
			}
			if (m_ParamMax < val_add) {
				m_ParamMax = val_add;
			} else {
				return;
			}
		}
		// Only the winning cell reaches this point and moves the cursor.
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.CslX = pMap.x;
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.CslY = pMap.y;
	}

	/// <summary>
	/// Returns false for an empty list, an index out of range, or the index already selected.
	/// Otherwise it moves the camera, info panel, preview character and outline to the new target,
	/// leaving CslX/CslY unchanged.
	/// </summary>
	private bool SetSkillRangeTargetCsl(int select) {
		if (m_SkillTargetList.Count <= 0) {
			return false;
		}
		if (select < 0 || select >= m_SkillTargetList.Count) {
			return false;
		}

		if (select != m_SkillTargetNo) {
			m_SkillTargetNo = select;
			m_SkillTarget.x = m_SkillTargetList[m_SkillTargetNo].s.PosX;
			m_SkillTarget.y = m_SkillTargetList[m_SkillTargetNo].s.PosY;

			CharaInfo target = m_SkillTargetList[m_SkillTargetNo];

			Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_SkillTarget.x, m_SkillTarget.y);

			m_UIMain.battleInfo.StartAnimation();
			m_UIMain.battleInfo.SetParam(m_SkillTarget.x, m_SkillTarget.y, GlobalParam.I.s.Turn, GlobalParam.I.turnLimit, GlobalParam.I.s.operation);

			m_DrawPreviewChara = target;
			m_UIMain.SelectOrderListSkill(target, GlobalParam.I.BattleTargetCharaList);

			// 選択していない物を初期色にする
			m_Battle.ResetOutlineColor();

			// 新しい対象者をアウトライン表示
			target.Model.SetOutLineColor(DF.OUTLINE_SELECT);
			target.Model.SetOutLineWidth(DF.OUTLINE_SELECT_WIDTH);
			return true;
		}
		// 選択っ子なし
		return false;
	}

	/// <summary>
	/// The phase is set before CslSet_Skill because that method reads it to choose first-phase or
	/// second-phase behaviour.
	/// </summary>
	private void EndBuffList_Skill1() {
		SetPhase((int)ePhase.SKILL_LEN);
		CslSet_Skill();
		DrawPreviewWindow_Skill();
		KeyAnnounceUpdate();
	}
	private void EndBuffList_Skill2() {
		SetPhase((int)ePhase.SKILL_LEN_2ND);
		CslSet_Skill();
		DrawPreviewWindow_Skill();
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Picks the tab whose category matches skill_tab, falling back to index 0. It sets up the
	/// scroll list for that tab's count and adds an icon for each category: the common icon for ALL
	/// and the job icon for MAIN, SUB and UNIQUE.
	/// </summary>
	private void InitializeSkillList(eSkillCategory skill_tab) {

		m_SkillListType = 0;
		// リストに含まれるジョブを判定
		CreateSkillList(m_Active);

		// 一覧にするジョブ設定
		m_SkillCategory = 0;
		m_SkillSortType = (eSkillSortType)GlobalParam.I.s.Sort_BattleUseSkill;
		for (int i = 0; i < m_SkillCategoryList.Count; i++) {
			if (m_SkillCategoryList[i].category == skill_tab) {
				m_SkillCategory = i;
				break;
			}
		}
		int max_size = m_SkillCategoryList[m_SkillCategory].list.Count;
		// スクロールの数をセット
		m_UIMain.scrollList1.Setup(max_size, OnSkillListUpdate, true);
		m_UIMain.scrollList1.SetAnimation(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		m_UIMain.scrollList1.SetLabelText(SystemTextLabel.TXT_INFO_LABEL_MP, SystemTextLabel.TXT_LIST_LABEL_POW, SystemTextLabel.NONE);

		if (max_size <= 0) {
			// スキル使用不可なのでウインドウ出さない
			m_UIMain.skillInfoSub.EndAnimation();
		}
		m_UIMain.scrollList1.StartAnimation();
		// スクロールのカテゴリー数by0でリセットしてる
		m_UIMain.scrollList1.InitCategory();

		for (int i = 0; i < m_SkillCategoryList.Count; i++) {
			if (m_SkillCategoryList[i].category == eSkillCategory.ALL) {
				m_UIMain.scrollList1.AddCategory(BaseIconLabel.COMMON_ALL);
			}
			if (m_SkillCategoryList[i].category == eSkillCategory.MAIN || m_SkillCategoryList[i].category == eSkillCategory.SUB || m_SkillCategoryList[i].category == eSkillCategory.UNIQUE) {
				m_UIMain.scrollList1.AddCategory(m_SkillCategoryList[i].job);
			}
		}
		m_UIMain.scrollList1.SetCategorySelect(m_SkillCategory);

		SetSkillListCategory(m_SkillCategory);
	}

	// スキルリストをカテゴリーを選択してセットする
	private void SetSkillListCategory(int list_categoty) {
		// 現在開いている位置を下げて開き直し
		m_SkillCategoryList[m_SkillCategory].select = m_UIMain.scrollList1.GetSelectPosition();
		m_SkillCategoryList[m_SkillCategory].scroll = m_UIMain.scrollList1.GetScrollPosition();

		m_SkillCategory = list_categoty;
		m_UIMain.scrollList1.SetCategorySelect(m_SkillCategory);

		if (m_SkillCategoryList[m_SkillCategory].category == eSkillCategory.ALL) {
			m_UIMain.scrollList1.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ALLSKILL);
		}
		if (m_SkillCategoryList[m_SkillCategory].category == eSkillCategory.MAIN || m_SkillCategoryList[m_SkillCategory].category == eSkillCategory.SUB || m_SkillCategoryList[m_SkillCategory].category == eSkillCategory.UNIQUE) {
			m_UIMain.scrollList1.SetWindowText(ExcelDBController.GetData(m_SkillCategoryList[m_SkillCategory].job).SkillListName);
		}

		// 選択したジョブリスト反映
		int max_size = m_SkillCategoryList[m_SkillCategory].list.Count;
		m_UIMain.scrollList1.Initialize(max_size);
		if (max_size <= 0) {
			// スキル使用不可なのでウインドウ出さない
			m_UIMain.skillInfoSub.EndAnimation();
		}
		// 開いていた位置と滑り座標を反映
		m_UIMain.scrollList1.SetSelectPos(m_SkillCategoryList[m_SkillCategory].select);
		m_UIMain.scrollList1.SetScrollPosition(m_SkillCategoryList[m_SkillCategory].scroll);

		// 一致するソート順にする
		SetSortType(m_SkillSortType);
	}

	// スキル並び替えセット
	private void InitializeSkillSortList() {
		// Adds one entry per sort type from ID_1 up to MAX and opens on the saved sort index,
		// placed next to the skill list.
		m_UIMain.sortList.Initialize();
		for (eSkillSortType sort_type = eSkillSortType.ID_1; sort_type < eSkillSortType.MAX; sort_type++) {
			m_UIMain.sortList.AddSortText(GetSortTextLabel(sort_type));
		}
		var list_pos = m_UIMain.scrollList1.GetParentPosition();
		m_UIMain.sortList.Setup(GlobalParam.I.s.Sort_BattleUseSkill, list_pos);
	}

	// スキル並び替え処理
	public void SkillSortListUpdate(Action OnKeyAnnounceUpdate, Action OnSortOK, Action OnBack) {
		// The callback is kept so SkillSortListUpdateOK can run it after a sort is confirmed.
		m_OnSkillSortOK = OnSortOK;
		m_UIMain.sortList.UpdateFunc(OnKeyAnnounceUpdate, SkillSortListUpdateOK, OnBack);
	}

	public void SkillSortListUpdateOK() {
		// The chosen index is stored in the saved state, which InitializeSkillList reads the next
		// time the list opens.
		GlobalParam.I.s.Sort_BattleUseSkill = m_UIMain.sortList.GetSelectPosition();
		SetSortType((eSkillSortType)GlobalParam.I.s.Sort_BattleUseSkill);
		m_OnSkillSortOK?.Invoke();
	}
}
