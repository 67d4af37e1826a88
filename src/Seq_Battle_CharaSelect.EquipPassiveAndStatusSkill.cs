/*
 * Handles per-frame input and panel refresh for the character status views of the battle
 * character-select sequence: equipment slots and their item list, equipped passive skills, and the
 * categorized skill list. Each PhaseUpdate_ method returns false when the current phase is not its
 * own, and otherwise returns true for the frame. The chosen character is shared through
 * GlobalParam.I.battleOrderListSelect and m_StatusChara, while slot, page and category fields
 * persist between frames. For skills, CreateStatusSkillList first fills per-job buckets plus an
 * ALL bucket, then InitializeStatusSkillList sets up the scroll list, whose row callback
 * OnStatusSkillListUpdate draws each row.
 */
using UnityEngine;
using lorriMex;

public partial class Seq_Battle_CharaSelect : SeqBase {

	//*******************************************
	//　装備更新
	//*******************************************
	bool PhaseUpdate_Equip() {

		// In STATUS_EQUIP at most one action happens per frame: slot move first, then character
		// switch, then Y or B, each returning true as soon as it acts.
		if (GetPhase()==(int)ePhase.STATUS_EQUIP) {
			// If the language-change function reports it acted, nothing else is read this frame.
			if (GameSystem.I.FuncLaungageChange()) {
				return true;
			}

			// The slot is saved so a change can be detected after wrapping; itemNum 4 is the
			// number of slots cycled here.
			int select=m_Equip_SelectSlot;
			int itemNum=4;

			if (GameSystem.I.GetPad_Repeat(rPad.U)) {
				m_Equip_SelectSlot--;
			}
			if (GameSystem.I.GetPad_Repeat(rPad.D)) {
				m_Equip_SelectSlot++;
			}

			// Wraps around: Up from slot 0 gives 3, Down from slot 3 gives 0.
			if (m_Equip_SelectSlot < 0) m_Equip_SelectSlot=itemNum - 1;
			if (m_Equip_SelectSlot > (itemNum - 1)) m_Equip_SelectSlot=0;

			if (select != m_Equip_SelectSlot) {
				SoundManager.I.PlaySE(DF.SE_UI_CSL);

				m_UIMenu.unitInfo5.SetParam(m_StatusChara,m_Equip_SelectSlot,false);
				UpdateSelectEquipInfo();

				KeyAnnounceUpdate();
				return true;
			}
			else {
				// The L1/R1 switch is only checked when the slot did not move, so a frame with
				// both Down and R1 only moves the slot.
				int sel_chara=GlobalParam.I.battleOrderListSelect;
				int old_sel_chara=sel_chara;
				itemNum=m_UIMenu.GetOrderNum();

				if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1)) sel_chara--;
				if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1)) sel_chara++;

				// Wraps by the order list size: with 3 members, L1 at 0 gives 2 and R1 at 2 gives
				// 0.
				if (sel_chara < 0) sel_chara=itemNum - 1;
				if (sel_chara >= itemNum) sel_chara=0;

				if (old_sel_chara != sel_chara) {
					SoundManager.I.PlaySE(DF.SE_CATEGORY);

					GlobalParam.I.battleOrderListSelect=sel_chara;

					// The calls after SetCharaInfo read m_StatusChara, so they must stay after it
					// to show the newly chosen character.
					m_UIMenu.SelectOrderList(sel_chara);
					SetCharaInfo(m_UIMenu.GetCharaInfo(sel_chara));
					m_UIMenu.UpdateChara(m_StatusChara);
					m_UIMenu.unitInfo5.SetParam(m_StatusChara,m_Equip_SelectSlot,false);
					UpdateSelectEquipInfo();

					KeyAnnounceUpdate();
					return true;
				}
			}


			if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y)) {
				SoundManager.I.PlaySE(DF.SE_OK);

				// Toggles the detail page between 0 and 1 (1-0=1, 1-1=0).
				m_Equip_SelectPage=1-m_Equip_SelectPage;
				UpdateSelectEquipInfo();
				return true;
			}
			else if (GameSystem.I.GetPad_Trigger(eKeyConfig.B)) {
				SoundManager.I.PlaySE(DF.SE_CANCEL);

				// Slot -1 clears the slot highlight before returning to the STATUS phase.
				m_UIMenu.unitInfo5.SetParam(m_StatusChara,-1,false);
				m_UIMenu.equipInfo.EndAnimation();

				SetPhase((int)ePhase.STATUS);
				m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_SCENE_STATUS);

				UpdateMainMenu_Status(false);
				KeyAnnounceUpdate();
				return true;
			}
		}
		else if (GetPhase()==(int)ePhase.STATUS_EQUIP_LIST) {
			// While the list reports it cannot update, the frame is still consumed but no input is
			// read.
			if (!m_UIMenu.equipList.GetUpdateEnable()) {
				return true;
			}

			if (GameSystem.I.FuncLaungageChange()) {
				return true;
			}

			// Press gates the branch and Repeat moves the cursor, so holding Up or Down consumes
			// every frame but moves only on repeat ticks; if both repeat in one frame, Down wins
			// because it is assigned last.
			if (GameSystem.I.GetPad_Press(rPad.U)||GameSystem.I.GetPad_Press(rPad.D)) {
				int value=0;

				if (GameSystem.I.GetPad_Repeat(rPad.U)) {
					value=-1;
				}
				if (GameSystem.I.GetPad_Repeat(rPad.D)) {
					value=1;
				}

				if (value != 0) {
					// Sound and key hints refresh only when AddSelectPos reports that the position
					// moved.
					if (m_UIMenu.equipList.AddSelectPos(value)){
						SoundManager.I.PlaySE(DF.SE_UI_CSL);

						KeyAnnounceUpdate();
					}
				}

				return true;
			}
			else if (GameSystem.I.GetPad_Press(rPad.L)||GameSystem.I.GetPad_Press(rPad.R)) {
				int value=0;

				if (GameSystem.I.GetPad_Repeat(rPad.L)) {
					value=-1;
				}
				if (GameSystem.I.GetPad_Repeat(rPad.R)) {
					value=1;
				}

				if (value != 0) {
					// Left/Right pages the list; the 6 and true are passed through to AddPagePos
					// unchanged.
					if (m_UIMenu.equipList.AddPagePos(value,6,true)){
						SoundManager.I.PlaySE(DF.SE_UI_PAGE);

						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A)) {
				// With no selected item (null) A does nothing but still consumes the frame.
				ItemInfo item_info=GetEquipListSelect();
				if (item_info == null) return true;

				SoundManager.I.PlaySE(22);

				//装備入れ替え処理
				CharaInfo chara_info=m_StatusChara;
				// Swaps the item into the selected slot; the cast relies on slot indexes 0 to 3
				// matching eEquipSlot values.
				chara_info.ChangeEqipItem((eEquipSlot)m_Equip_SelectSlot,item_info);

				//装備ルーン情報の再取得
				chara_info.SetEquipRuneList();

				// New gear can lower the maximums, so current HP and MP are clamped down: HpNow
				// 120 with a new max of 100 becomes 100; values already under the max are kept.
				if (chara_info.s.HpNow>chara_info.GetParam(eCharaParam.HP)) {
					chara_info.s.HpNow=chara_info.GetParam(eCharaParam.HP);
				}

				if (chara_info.s.MpNow>chara_info.GetParam(eCharaParam.MP)) {
					chara_info.s.MpNow=chara_info.GetParam(eCharaParam.MP);
				}

				// Returns to STATUS_EQUIP and redraws the character and slot panels so they show
				// the new item.
				SetPhase((int)ePhase.STATUS_EQUIP);
				m_UIMenu.equipList.EndAnimation();
				m_UIMenu.UpdateChara(m_StatusChara);

				m_UIMenu.unitInfo1.JobSelect(-1);					//ステータスジョブの選択解除
				m_UIMenu.charaList.SetLRActive(true);				//リストを戻す

				m_UIMenu.unitInfo5.SetParam(chara_info,m_Equip_SelectSlot,false);	//ステータス装備情報
				UpdateSelectEquipInfo();							//選択情報

				//マップモデル装備更新
				chara_info.ChangeMapModelEquip();

				//状態異常再生成
				chara_info.InitLenAll();

				KeyAnnounceUpdate();
				return true;
			}
			else if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y)) {
				// Y does nothing when the candidate list is empty.
				if (m_EquipList.Count <= 0) return true;

				SoundManager.I.PlaySE(DF.SE_OK);

				// Same 0/1 page toggle as in STATUS_EQUIP, but here the panel shows the
				// highlighted list item rather than the equipped one.
				m_Equip_SelectPage=1-m_Equip_SelectPage;

				ItemInfo info=GetEquipListSelect();

				if (m_EquipList.Count > 0)
					m_UIMenu.equipInfo.SetParam(info,m_Equip_SelectPage);

				return true;
			}
			else if (GameSystem.I.GetPad_Trigger(eKeyConfig.B)) {
				// B leaves the list without swapping, doing the same panel refresh as A but
				// skipping the swap, HP/MP clamp, map model and status rebuild.
				SoundManager.I.PlaySE(DF.SE_CANCEL);

				SetPhase((int)ePhase.STATUS_EQUIP);
				m_UIMenu.equipList.EndAnimation();
				m_UIMenu.UpdateChara(m_StatusChara);

				m_UIMenu.unitInfo1.JobSelect(-1);					//ステータスジョブの選択解除
				m_UIMenu.charaList.SetLRActive(true);				//リストを戻す

				CharaInfo chara_info=m_StatusChara;
				m_UIMenu.unitInfo5.SetParam(chara_info,m_Equip_SelectSlot,false);	//ステータス装備情報
				UpdateSelectEquipInfo();							//選択情報

				KeyAnnounceUpdate();
				return true;
			}

			// Any other input in the list phase is still consumed.
			return true;
		}
		else {
			// Phases other than the two equip phases are left to other handlers in this class.
			return false;
		}

		return false;
	}

	void UpdateSelectEquipInfo() {
		// Reads the item in the selected slot; the wrap above keeps the index in 0 to 3.
		CharaEquipInfo equip=m_StatusChara.s.EquipInfo[m_Equip_SelectSlot];

		// An empty slot (null or Label4 NONE) hides the detail panel instead of filling it.
		if (equip == null || equip.Label4 == EquipLabel.NONE) {
			m_UIMenu.equipInfo.EndAnimation();
			return;
		}

		m_UIMenu.equipInfo.StartAnimation();
		m_UIMenu.equipInfo.SetParam(equip,m_Equip_SelectPage);
	}
	//*******************************************

	//*******************************************
	void SceneAwake_Passive() {
		// Only the key-announce and update callbacks are registered; the other two slots are null.
		RegistPhase(null,PhaseKeyAnnounceUpdate_Passive,PhaseUpdate_Passive,null);
	}

	void PhaseKeyAnnounceUpdate_Passive() {
		// The passive view is view-only, so only Back and the language-change hint are shown.
		if (GetPhase()==(int)ePhase.STATUS_PASSIVE) {
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B,KeyTextLabel.KEY_BACK);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_SKILL);

			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	void PhaseStart_Passive() {
		// The passive view always opens on the first slot.
		m_Skill_SelectSlot=0;

		m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_COMMAND_CHECK_SKILL);

		m_UIMenu.commandChara.EndMainAnimation(3);
		m_UIMenu.commandChara.EndSubAnimation(2);

		m_UIMenu.unitInfo4.SetParam(m_StatusChara,m_Skill_SelectSlot);
		UpdateSelectPassiveInfo();

		// The phase is set after the panels are filled, and KeyAnnounceUpdate runs last so its
		// hints read STATUS_PASSIVE.
		SetPhase((int)ePhase.STATUS_PASSIVE);

		KeyAnnounceUpdate();
	}

	bool PhaseUpdate_Passive() {
		if (GetPhase()==(int)ePhase.STATUS_PASSIVE) {
			if (GameSystem.I.FuncLaungageChange()) {
				return true;
			}

			int select=m_Skill_SelectSlot;
			// Six passive slots, wrapping 0 to 5 like the equipment slots.
			int itemNum=6;

			if (GameSystem.I.GetPad_Repeat(rPad.U)) {
				m_Skill_SelectSlot--;
			}
			if (GameSystem.I.GetPad_Repeat(rPad.D)) {
				m_Skill_SelectSlot++;
			}

			if (m_Skill_SelectSlot < 0) m_Skill_SelectSlot=itemNum - 1;
			if (m_Skill_SelectSlot > (itemNum - 1)) m_Skill_SelectSlot=0;

			if (select != m_Skill_SelectSlot) {
				SoundManager.I.PlaySE(DF.SE_UI_CSL);

				m_UIMenu.unitInfo4.SetParam(m_StatusChara,m_Skill_SelectSlot);
				UpdateSelectPassiveInfo();

				KeyAnnounceUpdate();
				return true;
			}
			else {
				// Same L1/R1 character switch as the equip view, reached only when the slot did
				// not move.
				int sel_chara=GlobalParam.I.battleOrderListSelect;
				int old_sel_chara=sel_chara;
				itemNum=m_UIMenu.GetOrderNum();

				if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1)) sel_chara--;
				if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1)) sel_chara++;

				if (sel_chara < 0) sel_chara=itemNum - 1;
				if (sel_chara >= itemNum) sel_chara=0;

				if (old_sel_chara != sel_chara) {
					SoundManager.I.PlaySE(DF.SE_CATEGORY);

					GlobalParam.I.battleOrderListSelect=sel_chara;

					m_UIMenu.SelectOrderList(sel_chara);
					SetCharaInfo(m_UIMenu.GetCharaInfo(sel_chara));
					m_UIMenu.UpdateChara(m_StatusChara);
					m_UIMenu.unitInfo4.SetParam(m_StatusChara,m_Skill_SelectSlot);
					UpdateSelectPassiveInfo();

					KeyAnnounceUpdate();
					return true;
				}
			}

			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B)) {
				SoundManager.I.PlaySE(DF.SE_CANCEL);

				// Slot -1 clears the passive highlight before leaving.
				m_UIMenu.unitInfo4.SetParam(m_StatusChara,-1);
				m_UIMenu.passiveInfo.EndAnimation();

				// Back from the passive view goes to STATUS_SUB, not the status main menu.
				SetPhase((int)ePhase.STATUS_SUB);
				m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_COMMAND_CHECK_SKILL);

				UpdateMainMenu_Status(true);
				KeyAnnounceUpdate();
				return true;
			}
		}
		else {
			return false;
		}

		return false;
	}

	void UpdateSelectPassiveInfo() {
		// Reads the passive in the selected slot; NONE hides the detail panel, otherwise it is
		// shown with the 0 and -1 arguments passed through.
		SkillLabel id=m_StatusChara.s.EquipPassive[m_Skill_SelectSlot];

		if (id == SkillLabel.NONE) {
			m_UIMenu.passiveInfo.EndAnimation();
			return;
		}

		m_UIMenu.passiveInfo.StartAnimation();
		m_UIMenu.passiveInfo.SetParam(m_StatusChara,id,0,-1);
	}
	//*******************************************

	//*******************************************
	void InitializeStatusSkillList(eSkillCategory skill_tab,int init_category=-1) {
		// Resets to list type 0, under which OnStatusSkillListUpdate skips the graying rules used
		// by type 1.
		m_SkillListType=0;

		// Rebuilds the buckets from the current character's jobs, so index 0 is always the ALL
		// category.
		CreateStatusSkillList();

		// With -1, picks the first category whose type matches skill_tab, else stays on 0; e.g.
		// asking for SUB when there is no sub job gives ALL.
		if (init_category == -1) {
			m_StatusSkillCategory=0;

			for (int i=0;i < m_StatusSkillCategoryList.Count;i++) {
				if (m_StatusSkillCategoryList[i].category == skill_tab) {
					m_StatusSkillCategory=i;
					break;
				}
			}
		}
		else {
			// A requested index past the end falls back to 0, e.g. 3 with only two categories.
			if (init_category >= m_StatusSkillCategoryList.Count) {
				init_category=0;
			}

			m_StatusSkillCategory=init_category;
		}

		// The chosen category's count sizes the scroll list, with OnStatusSkillListUpdate as its
		// row callback.
		int item_max=m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count;

		m_UIMenu.skillList.Setup(item_max,OnStatusSkillListUpdate,true);
		m_UIMenu.skillList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN,eUIAnimation.MOVE_RIGHT_OUT);
		m_UIMenu.skillList.SetLabelText(SystemTextLabel.TXT_INFO_LABEL_MP,SystemTextLabel.TXT_LIST_LABEL_POW,SystemTextLabel.NONE);

		// An empty category hides the detail panel because no row will fill it.
		if (item_max <= 0) {
			m_UIMenu.skillInfo.EndAnimation();
		}

		m_UIMenu.skillList.StartAnimation();
		m_UIMenu.skillList.InitCategory();

		// Tabs are added in bucket order, so a tab index equals its bucket index: ALL gets the
		// common icon, job buckets their job.
		for (int i=0;i < m_StatusSkillCategoryList.Count;i++) {
			if (m_StatusSkillCategoryList[i].category == eSkillCategory.ALL) {
				m_UIMenu.skillList.AddCategory(BaseIconLabel.COMMON_ALL);
			}
			if (m_StatusSkillCategoryList[i].category == eSkillCategory.MAIN ||
			m_StatusSkillCategoryList[i].category == eSkillCategory.SUB ||
			m_StatusSkillCategoryList[i].category == eSkillCategory.UNIQUE) {
				m_UIMenu.skillList.AddCategory(m_StatusSkillCategoryList[i].job);
			}
		}

		m_UIMenu.skillList.SetCategorySelect(m_StatusSkillCategory);

		SetStatusSkillListCategory(m_StatusSkillCategory);
	}

	void SetStatusSkillListCategory(int list_categoty) {
		// Saves the outgoing category's cursor and scroll so returning restores them; on the first
		// call from InitializeStatusSkillList the outgoing and new category are the same bucket.
		m_StatusSkillCategoryList[m_StatusSkillCategory].select=m_UIMenu.skillList.GetSelectPosition();
		m_StatusSkillCategoryList[m_StatusSkillCategory].scroll=m_UIMenu.skillList.GetScrollPosition();

		m_StatusSkillCategory=list_categoty;

		m_UIMenu.skillList.SetCategorySelect(m_StatusSkillCategory);

		if (m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.ALL) {
			m_UIMenu.skillList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ALLSKILL);
		}
		if (m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.MAIN ||
		m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.SUB ||
		m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.UNIQUE) {
			// Job categories title the window with that job's SkillListName from the database.
			m_UIMenu.skillList.SetWindowText(ExcelDBController.GetData(m_StatusSkillCategoryList[m_StatusSkillCategory].job).SkillListName);
		}

		int item_max=m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count;

		// The list is reset to the new count before the saved cursor and scroll of that category
		// are restored.
		m_UIMenu.skillList.Initialize(item_max,false);

		if (item_max <= 0) {
			m_UIMenu.skillInfo.EndAnimation();
		}

		m_UIMenu.skillList.SetSelectPos(m_StatusSkillCategoryList[m_StatusSkillCategory].select);
		m_UIMenu.skillList.SetScrollPosition(m_StatusSkillCategoryList[m_StatusSkillCategory].scroll,true);
	}

	//現在選択されているスキル
	SkillLabel GetStatusSkillListSelect() {
		// Any position outside the current bucket, including any position in an empty one, gives
		// NONE.
		int pos=m_UIMenu.skillList.GetSelectPosition();
		if (pos < 0 || pos >= m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count) {
			return SkillLabel.NONE;
		}

		return m_StatusSkillCategoryList[m_StatusSkillCategory].list[pos].SkillLabel;
	}

	void OnStatusSkillListUpdate(int _index,int _selectPos,Component _item) {
		// Default colour index 1 is used unless m_SkillListType is 1.
		int disp_color=1;

		UIScrollList_ChildBase e=_item as UIScrollList_ChildBase;
		// The row is cleared first, so rows outside the bucket stay blank.
		e.AllDisable();

		if (m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count <= 0
		|| _index < 0 || _index >= m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count) {
			return;
		}

		//CharaSkillInfo
		CharaSkillInfo skill_info=m_StatusSkillCategoryList[m_StatusSkillCategory].list[_index];
		SkillLabel skill_id=skill_info.SkillLabel;
		Skill db=ExcelDBController.GetData(skill_id);

		//レベル
		int skill_level=skill_info.GetLv();

		//背景類
		e.selectImage.SetActive(_selectPos == _index);

		// A NONE skill hides the detail panel and leaves the row without name or icons.
		if (skill_id == SkillLabel.NONE) {
			m_UIMenu.skillInfo.EndAnimation();
			return;
		}

		// The weapon entry drives the Arms check, indexed by EquipType-1, so EquipType values
		// start at 1.
		Equip equip=m_StatusChara.GetEquipDB(eEquipSlot.WEAPON);

		// Only the highlighted row fills the detail panel, using page m_StatusSkillPage.
		if (_selectPos == _index) {
			m_UIMenu.skillInfo.StartAnimation();
			m_UIMenu.skillInfo.SetParam(m_StatusChara,skill_id,m_StatusSkillPage,-1);
		}

		int mp=m_StatusChara.GetUseMP(skill_id);

		SetColorLabel color=(SetColorLabel)(disp_color);
		// In list type 1 the name turns gray if the weapon type cannot use the skill, or the skill
		// is off for AI or flagged AINotUse.
		if (m_SkillListType == 1) {
			color=SetColorLabel.COLOR_TXT_BASE;

			if (!db.Arms[(int)equip.EquipType-1]) {
				color=SetColorLabel.COLOR_TXT_GRAY;
			}

			if (!skill_info.AISetting || db.AINotUse) {
				color=SetColorLabel.COLOR_TXT_GRAY;
			}
		}

		//名前設定
		WrappingText.SetLanguageText(e.txtName,GlobalParam.I.GetSkillName(skill_id),color);

		//アイコン左に表示するもの
		if (skill_level >= 0) {
			// Level is shown 1-based until it reaches Master: with Master 5, stored level 3 shows
			// 4 and level 4 shows a star; negative levels show nothing.
			if ((skill_level+1)<db.Master) {
				WrappingText.SetNum(e.iconNum,(skill_level+1),SetColorLabel.COLOR_TXT_WHITE);
			}

			if ((skill_level+1)>=db.Master) {
				WrappingText.SetTextEx(e.iconNum,("★"),SetColorLabel.COLOR_TXT_YELLOW);
			}
		}
		//属性アイコン
		string icon_name=db.IconName;
		// Skills of element WEPON take their icon from the character instead of the skill data.
		if (db.ElementType == ElementTypeLabel.WEPON) {
			icon_name=m_StatusChara.GetElementIconName();
		}

		if (m_SkillListType == 1) {
			if (!skill_info.AISetting || db.AINotUse) {
				icon_name="icon_0142";
			}
		}

		WrappingImage.SetIcon(e.iconImage,icon_name);

		//POW設定
		if (db.Power[skill_info.GetLv()] <= 0) {
			// Power is read at the skill's level; zero or below shows the gray none text.
			WrappingText.SetLanguageText(e.object02TxtNum,SystemTextLabel.TXT_COMMON_NONE_ONE,SetColorLabel.COLOR_TXT_GRAY);
		}
		else {
			WrappingText.SetNum(e.object02TxtNum,db.Power[skill_info.GetLv()],color);
		}
		//スキル使用属性なしチェック
		if (db.Arms[(int)equip.EquipType-1]) {
			//消費MP表示
			if (db.SpecialSkill <= 0) {
				//MP設定
				WrappingText.SetNum(e.object01TxtNum,mp,color);
			}
			else {
				// SpecialSkill values 1 to 5 each pick a BP icon, shown at full alpha.
				if (db.SpecialSkill == 1) {
					WrappingImage.SetIcon(e.object01Icon,BaseIconLabel.USE_BP1);
				}
				if (db.SpecialSkill == 2) {
					WrappingImage.SetIcon(e.object01Icon,BaseIconLabel.USE_BP2);
				}
				if (db.SpecialSkill == 3) {
					WrappingImage.SetIcon(e.object01Icon,BaseIconLabel.USE_BP3);
				}
				if (db.SpecialSkill == 4) {
					WrappingImage.SetIcon(e.object01Icon,BaseIconLabel.USE_BP4);
				}
				if (db.SpecialSkill == 5) {
					WrappingImage.SetIcon(e.object01Icon,BaseIconLabel.USE_BP5);
				}
				e.object01Icon.SetAlpha(1.0f);
			}
		}
		else {
			//武器アイコンを使用不可に
			WrappingImage.SetIcon(e.object01Icon,equip.IconName[0]);
			// When the weapon type cannot use the skill, the weapon's first icon is shown at half
			// alpha in place of the cost.
			e.object01Icon.SetAlpha(0.5f);
		}
	}

	void CreateStatusSkillList() {
		// The list is rebuilt from scratch, and the ALL bucket is created first so each job loop
		// can also feed it.
		m_StatusSkillCategoryList.Clear();

		//全スキル取得
		SkillCategoryInfo all_info=new SkillCategoryInfo(eSkillCategory.ALL,JobLabel.NONE);
		m_StatusSkillCategoryList.AddEx(all_info);

		//メインジョブ
		JobLabel job_label=m_StatusMainJob;
		// A job bucket is added only when that job is set; a skill is listed when the character
		// has info for it, level is 0 or more, DebugGet is false and its type is not PASSIVE.
		if (job_label != JobLabel.NONE) {
			SkillCategoryInfo info=new SkillCategoryInfo(eSkillCategory.MAIN,job_label);

			Job job_info=ExcelDBController.GetData(job_label);

			for (int i=0;i < job_info.Skill.Length;i++) {
				if (job_info.Skill[i] != SkillLabel.NONE) {
					CharaSkillInfo skill_info=m_StatusChara.GetCharaSkillInfo(job_info.Skill[i]);
					if (skill_info != null) {
						if (skill_info.GetLv() >= 0) {
							if (skill_info.DebugGet == false) {
								if (GlobalParam.I.GetSkillFunc(skill_info.SkillLabel).GetDB().SkillType != SkillTypeLabel.PASSIVE) {
									info.list.AddEx(skill_info);
									// A skill found under two jobs is added to ALL once per job.
									all_info.list.AddEx(skill_info);
								}
							}
						}
					}
				}
			}

			m_StatusSkillCategoryList.AddEx(info);
		}

		//サブジョブ
		job_label=m_StatusSubJob;
		if (job_label != JobLabel.NONE) {
			SkillCategoryInfo info=new SkillCategoryInfo(eSkillCategory.SUB,job_label);

			Job job_info=ExcelDBController.GetData(job_label);

			for (int i=0;i < job_info.Skill.Length;i++) {
				if (job_info.Skill[i] != SkillLabel.NONE) {
					CharaSkillInfo skill_info=m_StatusChara.GetCharaSkillInfo(job_info.Skill[i]);
					if (skill_info != null) {
						if (skill_info.GetLv() >= 0) {
							if (skill_info.DebugGet == false) {
								if (GlobalParam.I.GetSkillFunc(skill_info.SkillLabel).GetDB().SkillType != SkillTypeLabel.PASSIVE) {
									info.list.AddEx(skill_info);
									all_info.list.AddEx(skill_info);
								}
							}
						}
					}
				}
			}

			m_StatusSkillCategoryList.AddEx(info);
		}

		//固有ジョブ
		job_label=m_StatusUniqueJob;
		if (job_label != JobLabel.NONE) {
			SkillCategoryInfo info=new SkillCategoryInfo(eSkillCategory.UNIQUE,job_label);

			Job job_info=ExcelDBController.GetData(job_label);

			for (int i=0;i < job_info.Skill.Length;i++) {
				if (job_info.Skill[i] != SkillLabel.NONE) {
					CharaSkillInfo skill_info=m_StatusChara.GetCharaSkillInfo(job_info.Skill[i]);
					if (skill_info != null) {
						if (skill_info.GetLv() >= 0) {
							if (skill_info.DebugGet == false) {
								if (GlobalParam.I.GetSkillFunc(skill_info.SkillLabel).GetDB().SkillType != SkillTypeLabel.PASSIVE) {
									info.list.AddEx(skill_info);
									all_info.list.AddEx(skill_info);
								}
							}
						}
					}
				}
			}

			m_StatusSkillCategoryList.AddEx(info);
		}
	}

	/// <summary>
	/// Registers the skill list's key-announce and update callbacks, leaving the other two slots
	/// null.
	/// </summary>
	void SceneAwake_StatusSkill() {
		RegistPhase(null,PhaseKeyAnnounceUpdate_SkillList,PhaseUpdate_StatusSkill,null);
	}

	void PhaseKeyAnnounceUpdate_SkillList() {
		if (GetPhase()==(int)ePhase.STATUS_SKILL) {
			// In list type 0 the Y hint is enabled only when the selected skill has active skill
			// info, and the P hint only for a PLAYE character with active skills.
			if (m_SkillListType == 0) {
				bool func_info=true;
				SkillLabel skill_id=GetStatusSkillListSelect();

				if (m_StatusChara.GetActiveSkillInfo(skill_id) == null) {
					func_info=false;
				}

				UIKeyAnnounce.I.AddInfo(eKeyConfig.B,KeyTextLabel.KEY_BACK);
				UIKeyAnnounce.I.AddInfo(eKeyConfig.Y,KeyTextLabel.KEY_INFO_CHANGE,func_info);
				UIKeyAnnounce.I.AddInfo(KeyIconLabel.P,KeyTextLabel.KEY_AI_SKILL,m_StatusChara.s.UType == eUType.PLAYE && m_StatusChara.ActiveSkillList.Count > 0);
				UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_SKILL);
			}
			else {
				// In list type 1 the A hint additionally needs the skill not to be flagged
				// AINotUse.
				bool func_info=true;
				SkillLabel skill_id=GetStatusSkillListSelect();

				if (m_StatusChara.GetActiveSkillInfo(skill_id) == null) {
					func_info=false;
				}

				if (ExcelDBController.GetData(skill_id).AINotUse) {
					func_info=false;
				}

				UIKeyAnnounce.I.AddInfo(eKeyConfig.A,KeyTextLabel.KEY_MODIFY,func_info);
				UIKeyAnnounce.I.AddInfo(eKeyConfig.B,KeyTextLabel.KEY_BACK);
				UIKeyAnnounce.I.AddInfo(eKeyConfig.Y,KeyTextLabel.KEY_INFO_CHANGE);
				UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SKILL_ONOFF);
			}

			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	void PhaseStart_StatusSkill() {
		m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_COMMAND_CHECK_SKILL);
		m_UIMenu.commandChara.EndMainAnimation(3);
		m_UIMenu.commandChara.EndSubAnimation(2);

		// The phase is set before the list is built so KeyAnnounceUpdate reads STATUS_SKILL.
		SetPhase((int)ePhase.STATUS_SKILL);

		// The skill view always opens on the ALL tab.
		InitializeStatusSkillList(eSkillCategory.ALL,-1);
		KeyAnnounceUpdate();
	}
	//*******************************************
}
