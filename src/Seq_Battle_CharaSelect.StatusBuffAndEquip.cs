/*
 * Builds and draws three scroll lists for a battle character screen: a character's usable skills
 * grouped by job category, the visible status effects on a character, and the owned equipment that
 * fits a chosen slot. Builder methods fill the member lists m_SkillCategoryList, m_BuffList and
 * m_EquipList, and the scroll widgets then call per-row update callbacks that read those lists by
 * index, so a list must be rebuilt before its widget's Setup or Redraw. The highlighted row also
 * feeds side panels: skill info and map range chips, buff details, or equipment comparisons. Phase
 * handlers registered in the SceneAwake methods read pad input and key announcements for the
 * status-buff and equipment screens and move between phases with SetPhase.
 */
using lorriMex;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Seq_Battle_CharaSelect : SeqBase
{
	/// <summary>
	/// Maps each of the eight sort types to the label shown on the sort key; any other value gives
	/// NONE.
	/// </summary>
	public SystemTextLabel GetSortTextLabel(eSkillSortType sort_type)
	{
		if (sort_type == eSkillSortType.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == eSkillSortType.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == eSkillSortType.POWER_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_POW01;
		}
		if (sort_type == eSkillSortType.POWER_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_POW02;
		}
		if (sort_type == eSkillSortType.MP_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_MP01;
		}
		if (sort_type == eSkillSortType.MP_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_MP02;
		}
		if (sort_type == eSkillSortType.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == eSkillSortType.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		return SystemTextLabel.NONE;
	}

	/// <summary>
	/// Stores the sort type, relabels the X sort key and sorts the current category's list in
	/// place. Each "_2" variant sorts with the same comparison as its "_1" partner and then
	/// reverses it, giving the opposite order. List.Sort is not stable, so skills with equal keys
	/// can come out in either order.
	/// </summary>
	public void SetSortType(eSkillSortType sort_type)
	{
		this.m_SkillSortType = sort_type;
		this.m_UIMain.scrollList1.SetSortKey(eKeyConfig.X, this.GetSortTextLabel(this.m_SkillSortType));
		// Only the current category's list is reordered. Each category owns its own List, so the
		// others keep their order until they are sorted themselves.
		List<CharaSkillInfo> list = this.m_SkillCategoryList[this.m_SkillCategory].list;
		if (this.m_SkillSortType == eSkillSortType.ID_1)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillID));
		}
		if (this.m_SkillSortType == eSkillSortType.ID_2)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillID));
			list.Reverse();
		}
		if (this.m_SkillSortType == eSkillSortType.POWER_1)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillPower));
		}
		if (this.m_SkillSortType == eSkillSortType.POWER_2)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillPower));
			list.Reverse();
		}
		if (this.m_SkillSortType == eSkillSortType.MP_1)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillMp));
		}
		if (this.m_SkillSortType == eSkillSortType.MP_2)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillMp));
			list.Reverse();
		}
		if (this.m_SkillSortType == eSkillSortType.NAME_1)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillName));
		}
		if (this.m_SkillSortType == eSkillSortType.NAME_2)
		{
			list.Sort(new Comparison<CharaSkillInfo>(MCompare.SkillName));
			list.Reverse();
		}
		// Redraw comes after the sort so that the rows read the reordered list.
		this.m_UIMain.scrollList1.Redraw();
	}

	/// <summary>
	/// Gives the label of the highlighted skill. It returns NONE when the position falls outside
	/// the current category's list, which is every position when the list is empty.
	/// </summary>
	private SkillLabel GetSkillListSelect()
	{
		int selectPosition = this.m_UIMain.scrollList1.GetSelectPosition();
		if (selectPosition < 0 || selectPosition >= this.m_SkillCategoryList[this.m_SkillCategory].list.Count)
		{
			return SkillLabel.NONE;
		}
		return this.m_SkillCategoryList[this.m_SkillCategory].list[selectPosition].SkillLabel;
	}

	/// <summary>
	/// Row callback for the skill list. The row is cleared first, so indexes past the list stay
	/// blank. The highlighted row also fills the skill info panel and marks the skill's reach and
	/// range on the map. Text colour follows m_SkillListType: in type 0 it shows whether the skill
	/// can be used now, and in type 1 it shows weapon fit and AI settings.
	/// </summary>
	private void OnSkillListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase uiscrollList_ChildBase = _item as UIScrollList_ChildBase;
		uiscrollList_ChildBase.AllDisable();
		if (this.m_SkillCategoryList[this.m_SkillCategory].list.Count <= 0 || _index < 0 || _index >= this.m_SkillCategoryList[this.m_SkillCategory].list.Count)
		{
			return;
		}
		CharaSkillInfo charaSkillInfo = this.m_SkillCategoryList[this.m_SkillCategory].list[_index];
		SkillLabel skillLabel = charaSkillInfo.SkillLabel;
		Skill data = ExcelDBController.GetData(skillLabel);
		int lv = charaSkillInfo.GetLv();
		uiscrollList_ChildBase.selectImage.SetActive(_selectPos == _index);
		// Checked after the DB lookup. A NONE label closes the info panel and leaves the rest of
		// the row blank.
		if (skillLabel == SkillLabel.NONE)
		{
			this.m_UIMain.skillInfoSub.EndAnimation();
			return;
		}
		Equip equipDB = this.m_Active.GetEquipDB(eEquipSlot.WEAPON);
		if (_selectPos == _index)
		{
			this.m_UIMain.skillInfoSub.StartAnimation();
			this.m_UIMain.skillInfoSub.SetParam(this.m_Active, skillLabel, this.m_SkillPage, -1);
			this.m_Active.InitLenSkill();
			this.m_Active.SetLenSkill(charaSkillInfo, -99999, -99999);
			this.m_Active.SetRangeSkill(charaSkillInfo, this.m_Active.s.PosX, this.m_Active.s.PosY);
			// The map chips are initialised, the reach and range lists are registered with their
			// colours, and only then does UpdateParam apply them. This runs only for the
			// highlighted row.
			Scene_Battle_Behaviour.R.mapChip.InitializeParam();
			Scene_Battle_Behaviour.R.mapChip.RegistChip(this.m_Active.GetLenSkillList(), MapChipColorLabel.ATTACK);
			Scene_Battle_Behaviour.R.mapChip.RegistChip(this.m_Active.GetRangeSkillList(), MapChipColorLabel.RANGE);
			Scene_Battle_Behaviour.R.mapChip.UpdateParam();
			this.m_Battle.SetCharaCanvasFont(this.m_Active, skillLabel, ItemLabel.NONE);
		}
		int useMP = this.m_Active.GetUseMP(skillLabel, -1);
		// Base colour: normal when UseSkillCheck passes, gray otherwise.
		SetColorLabel setColorLabel = this.m_Active.UseSkillCheck(skillLabel, false) ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_GRAY;
		// List type 1 discards the UseSkillCheck result. The row turns gray if the equipped
		// weapon's type is not allowed, if the character's AISetting is off, or if the skill is
		// marked AINotUse.
		if (this.m_SkillListType == 1)
		{
			setColorLabel = SetColorLabel.COLOR_TXT_BASE;
			// Arms is indexed by EquipType minus one, so weapon types count from 1. For example,
			// EquipType 3 reads Arms[2].
			if (!data.Arms[(int)equipDB.EquipType - 1])
			{
				setColorLabel = SetColorLabel.COLOR_TXT_GRAY;
			}
			if (!charaSkillInfo.AISetting || data.AINotUse)
			{
				setColorLabel = SetColorLabel.COLOR_TXT_GRAY;
			}
		}
		WrappingText.SetLanguageText(uiscrollList_ChildBase.txtName, SingletonMonoBehaviour<GlobalParam>.I.GetSkillName(skillLabel), setColorLabel, true);
		// The level is shown 1-based, so lv 0 displays 1. Once lv+1 reaches Master, a yellow star
		// replaces the number. With Master 5, lv 3 shows 4 and lv 4 shows the star. A negative lv
		// shows nothing.
		if (lv >= 0)
		{
			if (lv + 1 < data.Master)
			{
				WrappingText.SetNum(uiscrollList_ChildBase.iconNum, lv + 1, SetColorLabel.COLOR_TXT_WHITE, true);
			}
			if (lv + 1 >= data.Master)
			{
				WrappingText.SetTextEx(uiscrollList_ChildBase.iconNum, "★", SetColorLabel.COLOR_TXT_YELLOW, true);
			}
		}
		string iconName = data.IconName;
		// Skills of the WEPON element take their icon from the character's own element icon and
		// not from the skill's DB entry.
		if (data.ElementType == ElementTypeLabel.WEPON)
		{
			iconName = this.m_Active.GetElementIconName();
		}
		// In list type 1, AI-disabled skills have their icon replaced by a fixed one, overriding
		// both choices above.
		if (this.m_SkillListType == 1 && (!charaSkillInfo.AISetting || data.AINotUse))
		{
			iconName = "icon_0142";
		}
		WrappingImage.SetIcon(uiscrollList_ChildBase.iconImage, iconName, true);
		// Power is indexed by the skill's current level. A power of zero or less shows the gray
		// "none" text in place of a number.
		if (data.Power[charaSkillInfo.GetLv()] <= 0)
		{
			WrappingText.SetLanguageText(uiscrollList_ChildBase.object02TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY, true);
		}
		else
		{
			WrappingText.SetNum(uiscrollList_ChildBase.object02TxtNum, data.Power[charaSkillInfo.GetLv()], setColorLabel, true);
		}
		// When the weapon type is not allowed, the cost column shows the weapon icon at half
		// alpha, and the method returns before any MP or BP cost is drawn.
		if (!data.Arms[(int)equipDB.EquipType - 1])
		{
			WrappingImage.SetIcon(uiscrollList_ChildBase.object01Icon, equipDB.IconName[0], true);
			RLib.SetAlpha(uiscrollList_ChildBase.object01Icon, 0.5f);
			return;
		}
		// Special skills show a BP icon for values 1 to 5. In type 0 the icon is opaque only when
		// BeastPower is at least SpecialSkill × 100; SpecialSkill 3 needs 300, and 299 dims it to
		// 0.5. Values above 5 set no icon but still set alpha.
		if (data.SpecialSkill > 0)
		{
			if (data.SpecialSkill == 1)
			{
				WrappingImage.SetIcon(uiscrollList_ChildBase.object01Icon, BaseIconLabel.USE_BP1, true);
			}
			if (data.SpecialSkill == 2)
			{
				WrappingImage.SetIcon(uiscrollList_ChildBase.object01Icon, BaseIconLabel.USE_BP2, true);
			}
			if (data.SpecialSkill == 3)
			{
				WrappingImage.SetIcon(uiscrollList_ChildBase.object01Icon, BaseIconLabel.USE_BP3, true);
			}
			if (data.SpecialSkill == 4)
			{
				WrappingImage.SetIcon(uiscrollList_ChildBase.object01Icon, BaseIconLabel.USE_BP4, true);
			}
			if (data.SpecialSkill == 5)
			{
				WrappingImage.SetIcon(uiscrollList_ChildBase.object01Icon, BaseIconLabel.USE_BP5, true);
			}
			if (this.m_SkillListType == 0)
			{
				RLib.SetAlpha(uiscrollList_ChildBase.object01Icon, (SingletonMonoBehaviour<GlobalParam>.I.s.BeastPower >= data.SpecialSkill * 100) ? 1f : 0.5f);
			}
			if (this.m_SkillListType == 1)
			{
				RLib.SetAlpha(uiscrollList_ChildBase.object01Icon, 1f);
				return;
			}
		}
		else
		{
			// Ordinary skills show their MP cost. In type 0 the number turns red when the current
			// MP is below the cost, and type 1 uses the row colour.
			if (this.m_SkillListType == 0)
			{
				WrappingText.SetNum(uiscrollList_ChildBase.object01TxtNum, useMP, (this.m_Active.s.MpNow >= useMP) ? setColorLabel : SetColorLabel.COLOR_TXT_RED, true);
			}
			if (this.m_SkillListType == 1)
			{
				WrappingText.SetNum(uiscrollList_ChildBase.object01TxtNum, useMP, setColorLabel, true);
			}
		}
	}

	/// <summary>
	/// Rebuilds the categories from scratch. ALL always comes first, followed by MAIN, SUB and
	/// UNIQUE for each job that is not NONE, so category indexes shift when a job is missing: with
	/// no main job, SUB sits at index 1. A skill is kept when it is learned (lv ≥ 0), not DebugGet
	/// and not passive. When option OPTION_NOT_SKILL_VIEW is 1, it must also be usable with the
	/// current equipment.
	/// </summary>
	private void CreateSkillList(CharaInfo pChara)
	{
		this.m_SkillCategoryList.Clear();
		SkillCategoryInfo item = new SkillCategoryInfo(eSkillCategory.ALL, JobLabel.NONE);
		// ALL is added before the job loops, which fill it through the item reference. It ends up
		// holding every kept skill in MAIN, SUB, UNIQUE order.
		this.m_SkillCategoryList.AddEx(item);
		JobLabel job = this.m_MainJob;
		if (job != JobLabel.NONE)
		{
			SkillCategoryInfo skillCategoryInfo = new SkillCategoryInfo(eSkillCategory.MAIN, job);
			Job data = ExcelDBController.GetData(job);
			for (int i = 0; i < data.Skill.Length; i++)
			{
				if (data.Skill[i] != SkillLabel.NONE)
				{
					CharaSkillInfo charaSkillInfo = pChara.GetCharaSkillInfo(data.Skill[i]);
					if (charaSkillInfo != null && charaSkillInfo.GetLv() >= 0 && !charaSkillInfo.DebugGet)
					{
						SkillTypeLabel skillType = SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(charaSkillInfo.SkillLabel).GetDB().SkillType;
						if (skillType != SkillTypeLabel.PASSIVE)
						{
							if (StaticParam.GetOption(OptionLabel.OPTION_NOT_SKILL_VIEW) != 1 || pChara.UseSkillCheckEquip(charaSkillInfo.SkillLabel))
							{
								skillCategoryInfo.list.AddEx(charaSkillInfo);
								item.list.AddEx(charaSkillInfo);
							}
						}
					}
				}
			}
			// The category is appended even when it has no skills, so each present job still gets
			// its own entry.
			this.m_SkillCategoryList.AddEx(skillCategoryInfo);
		}
		job = this.m_SubJob;
		if (job != JobLabel.NONE)
		{
			SkillCategoryInfo subCategoryInfo = new SkillCategoryInfo(eSkillCategory.SUB, job);
			Job subJobData = ExcelDBController.GetData(job);
			for (int j = 0; j < subJobData.Skill.Length; j++)
			{
				if (subJobData.Skill[j] != SkillLabel.NONE)
				{
					CharaSkillInfo subSkillInfo = pChara.GetCharaSkillInfo(subJobData.Skill[j]);
					if (subSkillInfo != null && subSkillInfo.GetLv() >= 0 && !subSkillInfo.DebugGet)
					{
						SkillTypeLabel subSkillType = SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(subSkillInfo.SkillLabel).GetDB().SkillType;
						if (subSkillType != SkillTypeLabel.PASSIVE)
						{
							if (StaticParam.GetOption(OptionLabel.OPTION_NOT_SKILL_VIEW) != 1 || pChara.UseSkillCheckEquip(subSkillInfo.SkillLabel))
							{
								subCategoryInfo.list.AddEx(subSkillInfo);
								item.list.AddEx(subSkillInfo);
							}
						}
					}
				}
			}
			this.m_SkillCategoryList.AddEx(subCategoryInfo);
		}
		job = this.m_UniqueJob;
		if (job != JobLabel.NONE)
		{
			SkillCategoryInfo uniqueCategoryInfo = new SkillCategoryInfo(eSkillCategory.UNIQUE, job);
			Job uniqueJobData = ExcelDBController.GetData(job);
			for (int k = 0; k < uniqueJobData.Skill.Length; k++)
			{
				if (uniqueJobData.Skill[k] != SkillLabel.NONE)
				{
					CharaSkillInfo uniqueSkillInfo = pChara.GetCharaSkillInfo(uniqueJobData.Skill[k]);
					if (uniqueSkillInfo != null && uniqueSkillInfo.GetLv() >= 0 && !uniqueSkillInfo.DebugGet)
					{
						SkillTypeLabel uniqueSkillType = SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(uniqueSkillInfo.SkillLabel).GetDB().SkillType;
						if (uniqueSkillType != SkillTypeLabel.PASSIVE)
						{
							if (StaticParam.GetOption(OptionLabel.OPTION_NOT_SKILL_VIEW) != 1 || pChara.UseSkillCheckEquip(uniqueSkillInfo.SkillLabel))
							{
								uniqueCategoryInfo.list.AddEx(uniqueSkillInfo);
								item.list.AddEx(uniqueSkillInfo);
							}
						}
					}
				}
			}
			this.m_SkillCategoryList.AddEx(uniqueCategoryInfo);
		}
	}

	/// <summary>
	/// The list is rebuilt first because Setup takes its count. With no buffs, no row can be
	/// selected to open the detail panel, so that panel is closed here.
	/// </summary>
	private void InitializeStatusBuffList()
	{
		this._CreateStatusBuffList();
		this.m_UIMenu.statusList.Setup(this.m_BuffList.Count, new ScrollListBase_Behaviour.UpdateItemDelegate(this.OnStatusBuffListUpdate), true);
		this.m_UIMenu.statusList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		this.m_UIMenu.statusList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_TURN, SystemTextLabel.NONE, SystemTextLabel.NONE);
		this.m_UIMenu.statusList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_STATUS);
		if (this.m_BuffList.Count <= 0)
		{
			this.m_UIMenu.operationInfo.EndAnimation();
		}
		this.m_UIMenu.statusList.StartAnimation(false);
	}

	/// <summary>
	/// Row callback for the buff list. The name is built into the shared m_BuffNameLanguageText
	/// from the DB name and ParamA/ParamB, and that buffer is reused for every row. States the
	/// character does not have active draw gray with a half-alpha icon.
	/// </summary>
	private void OnStatusBuffListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase uiscrollList_ChildBase = _item as UIScrollList_ChildBase;
		uiscrollList_ChildBase.AllDisable();
		if (this.m_BuffList.Count <= 0 || _index < 0 || _index >= this.m_BuffList.Count)
		{
			return;
		}
		CharaStatusInfo charaStatusInfo = this.m_BuffList[_index];
		State data = ExcelDBController.GetData(charaStatusInfo.label);
		if (_selectPos == _index)
		{
			this.m_UIMenu.operationInfo.StartAnimation();
			this.m_UIMenu.operationInfo.SetParam(charaStatusInfo);
		}
		bool isActive = this.m_StatusChara.IsActiveState(charaStatusInfo);
		uiscrollList_ChildBase.selectImage.SetActive(_selectPos == _index);
		SingletonMonoBehaviour<GameSystem>.I.ParamReplace(this.m_BuffNameLanguageText, data.StatusName, charaStatusInfo.ParamA, charaStatusInfo.ParamB);
		WrappingText.SetLanguageText(uiscrollList_ChildBase.txtName, this.m_BuffNameLanguageText, isActive ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_GRAY, true);
		WrappingImage.SetIcon(uiscrollList_ChildBase.iconImage, data.IconName, true);
		RLib.SetAlpha(uiscrollList_ChildBase.iconImage, isActive ? 1f : 0.5f);
		// Only TURN and FUNC types have a turn count to show. Every other type gets the gray
		// "none" text.
		if (charaStatusInfo.TType == eTurnType.TURN || charaStatusInfo.TType == eTurnType.FUNC)
		{
			WrappingText.SetNum(uiscrollList_ChildBase.object01TxtNum, charaStatusInfo.Turn, SetColorLabel.COLOR_TXT_BASE, true);
			return;
		}
		WrappingText.SetLanguageText(uiscrollList_ChildBase.object01TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY, true);
	}

	/// <summary>
	/// Copies only the states whose DB entry has view set, then sorts the copy by turn. The
	/// character's own Status order is left untouched.
	/// </summary>
	private void _CreateStatusBuffList()
	{
		this.m_BuffList.Clear();
		int i = 0;
		while (i < this.m_StatusChara.s.Status.Count)
		{
			State data = ExcelDBController.GetData(this.m_StatusChara.s.Status[i].label);
			if (data.view)
			{
				this.m_BuffList.AddEx(this.m_StatusChara.s.Status[i]);
			}
			i++;
		}
		this.m_BuffList.Sort(new Comparison<CharaStatusInfo>(MCompare.CharaStatusInfoTurn));
	}

	private void SceneAwake_StatusBuff()
	{
		// Registers the key-announce and update handlers for the buff screen. Each handler checks
		// the phase itself, because the same pair can be called in other phases.
		base.RegistPhase(null, new Action(this.PhaseKeyAnnounceUpdate_StatusBuff), new SeqBase.Delegate_Update(this.PhaseUpdate_StatusBuff), null);
	}

	private void PhaseKeyAnnounceUpdate_StatusBuff()
	{
		if (this.GetPhase() == (int)ePhase.STATUS_BUFF)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_STATUS);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// The phase is set before the list is built and before the key announcement, because
	/// PhaseKeyAnnounceUpdate_StatusBuff acts only in STATUS_BUFF.
	/// </summary>
	private void PhaseStart_StatusBuff()
	{
		this.m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_COMMAND_CHECK_STATUS);
		this.m_UIMenu.commandChara.EndMainAnimation(3);
		this.SetPhase((int)ePhase.STATUS_BUFF);
		this.InitializeStatusBuffList();
		this.KeyAnnounceUpdate();
	}

	/// <summary>
	/// Returns false outside STATUS_BUFF and true in every other case, including when the list is
	/// not ready for input. Inputs are checked in a fixed priority: language change, up/down,
	/// left/right, L1/R1, then B. Each one ends the frame when it is handled.
	/// </summary>
	private bool PhaseUpdate_StatusBuff()
	{
		if (this.GetPhase() == (int)ePhase.STATUS_BUFF)
		{
			if (!this.m_UIMenu.statusList.GetUpdateEnable())
			{
				return true;
			}
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}
			// Press opens the branch and Repeat sets the step. If both U and D repeat, D wins
			// because it is checked second.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int selectMove = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					selectMove = -1;
				}
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					selectMove = 1;
				}
				if (selectMove != 0 && this.m_UIMenu.statusList.AddSelectPos(selectMove, true))
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL, false, 0f, 1f);
					this.KeyAnnounceUpdate();
				}
				return true;
			}
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				int pageMove = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
				{
					pageMove = -1;
				}
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
				{
					pageMove = 1;
				}
				if (pageMove != 0 && this.m_UIMenu.statusList.AddPagePos(pageMove, 6, true))
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE, false, 0f, 1f);
					this.KeyAnnounceUpdate();
				}
				return true;
			}
			// L1/R1 cycle through the battle order list with wraparound. With orderNum 4, L1 at 0
			// gives -1 and wraps to 3, and R1 at 3 gives 4 and wraps to 0. Pressing both cancels
			// out, so nothing changes.
			int battleOrderListSelect = SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect;
			int prevSelect = battleOrderListSelect;
			int orderNum = this.m_UIMenu.GetOrderNum();
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(eKeyConfig.L1))
			{
				battleOrderListSelect--;
			}
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(eKeyConfig.R1))
			{
				battleOrderListSelect++;
			}
			if (battleOrderListSelect < 0)
			{
				battleOrderListSelect = orderNum - 1;
			}
			if (battleOrderListSelect > orderNum - 1)
			{
				battleOrderListSelect = 0;
			}
			if (prevSelect != battleOrderListSelect)
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CATEGORY, false, 0f, 1f);
				SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect = battleOrderListSelect;
				this.m_UIMenu.SelectOrderList(SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect);
				// The new character is applied first, and then the header and the buff list are
				// rebuilt for it.
				this.SetCharaInfo(this.m_UIMenu.GetCharaInfo(SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect));
				this.m_UIMenu.UpdateChara(this.m_StatusChara);
				this.InitializeStatusBuffList();
				return true;
			}
			// Both list panels are closed before the phase goes back, so nothing from this screen
			// stays open on the main status menu.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL, false, 0f, 1f);
				this.m_UIMenu.statusList.EndAnimation();
				this.m_UIMenu.operationInfo.EndAnimation();
				// B returns to phase STATUS, the status main menu.
				this.SetPhase((int)ePhase.STATUS);
				this.m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_SCENE_STATUS);
				this.UpdateMainMenu_Status(false);
				this.KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Collects the owned items that can go into m_Equip_SelectSlot. An item qualifies by matching
	/// slot, or, for slot 1, as a second weapon when the character has either double-weapon
	/// passive, the current weapon allows double wielding, and the candidate is a double-weapon
	/// that is not a shield. It must also pass CheckEquip, differ from the item already in that
	/// slot, and have a GetSubEquipHave count above zero.
	/// </summary>
	private void InitializeEquipList()
	{
		CharaInfo charaInfo = this.m_StatusChara;
		this.m_EquipList.Clear();
		Equip equipDB = charaInfo.GetEquipDB(eEquipSlot.WEAPON);
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			if (SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip != EquipLabel.NONE)
			{
				Equip data = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip);
				// The slot is compared as an int, so m_Equip_SelectSlot follows eEquipSlot
				// numbering.
				bool isTarget = (int)data.EquipSlot == this.m_Equip_SelectSlot;
				if (this.m_Equip_SelectSlot == 1 && (charaInfo.IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON) || charaInfo.IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID)) && equipDB.DoubleWeapon && data.EquipType != EquipTypeLabel.SILD && data.DoubleWeapon)
				{
					isTarget = true;
				}
				if (isTarget && charaInfo.CheckEquip(data) && !SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].Equals(charaInfo.s.EquipInfo[this.m_Equip_SelectSlot]))
				{
					// SetEqipNum runs before GetSubEquipHave is read, so the count check sees
					// values set for this item.
					SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum(SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
					if (SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].GetSubEquipHave() > 0)
					{
						this.m_EquipList.AddEx(SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
					}
				}
			}
		}
		this.m_UIMenu.equipList.Setup(this.m_EquipList.Count, new ScrollListBase_Behaviour.UpdateItemDelegate(this.OnEquipListUpdate), true);
		this.m_UIMenu.equipList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		this.m_UIMenu.equipList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_EQUIP);
		this.m_UIMenu.equipList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE);
		// With no candidates, the equipment info panel is closed, because no row can open it.
		if (this.m_EquipList.Count <= 0)
		{
			this.m_UIMenu.equipInfo.EndAnimation();
		}
		this.m_UIMenu.equipList.StartAnimation(false);
	}

	/// <summary>
	/// Returns null when nothing valid is highlighted. The key announcement uses that null to
	/// disable confirm.
	/// </summary>
	private ItemInfo GetEquipListSelect()
	{
		int selectPosition = this.m_UIMenu.equipList.GetSelectPosition();
		if (selectPosition < 0 || selectPosition >= this.m_EquipList.Count)
		{
			return null;
		}
		return this.m_EquipList[selectPosition];
	}

	/// <summary>
	/// Row callback for the equipment list. The highlighted row fills the item info panel and the
	/// unit panels with the candidate for the current slot, so they can show it against the current
	/// equipment.
	/// </summary>
	private void OnEquipListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase uiscrollList_ChildBase = _item as UIScrollList_ChildBase;
		uiscrollList_ChildBase.AllDisable();
		if (this.m_EquipList.Count <= 0 || _index < 0 || _index >= this.m_EquipList.Count)
		{
			return;
		}
		ItemInfo itemInfo = this.m_EquipList[_index];
		CharaInfo statusChara = this.m_StatusChara;
		uiscrollList_ChildBase.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			this.m_UIMenu.equipInfo.StartAnimation();
			this.m_UIMenu.equipInfo.SetParam(itemInfo, this.m_Equip_SelectPage);
			this.m_UIMenu.unitInfo1.SetParam(statusChara, (eEquipSlot)this.m_Equip_SelectSlot, itemInfo);
			this.m_UIMenu.unitInfo2.SetParam(statusChara, (eEquipSlot)this.m_Equip_SelectSlot, itemInfo);
			this.m_UIMenu.unitInfo3.SetParam(statusChara, (eEquipSlot)this.m_Equip_SelectSlot, itemInfo);
			this.m_UIMenu.unitInfo5.SetParam(statusChara, (eEquipSlot)this.m_Equip_SelectSlot, itemInfo, -1, false);
		}
		Equip data = ExcelDBController.GetData(itemInfo.equip);
		WrappingText.SetLanguageText(uiscrollList_ChildBase.txtName, data.EquipName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(itemInfo, SetColorLabel.COLOR_TXT_BASE), true);
		WrappingImage.SetIcon(uiscrollList_ChildBase.iconImage, data.IconName[0], true);
		WrappingText.SetNum(uiscrollList_ChildBase.object02TxtNum, itemInfo.equip_num4, SetColorLabel.COLOR_TXT_BASE, itemInfo.equip_num4 > 0);
		WrappingText.SetNum(uiscrollList_ChildBase.object01TxtNum, itemInfo.num6, SetColorLabel.COLOR_TXT_BASE, true);
	}

	private void SceneAwake_Equip()
	{
		base.RegistPhase(null, new Action(this.PhaseKeyAnnounceUpdate_Equip), new SeqBase.Delegate_Update(this.PhaseUpdate_Equip), null);
	}

	/// <summary>
	/// In STATUS_EQUIP, Y is active only when the current slot holds equipment, meaning the data is
	/// non-null and Label4 is not NONE. In STATUS_EQUIP_LIST, A needs a highlighted item and Y
	/// needs a non-empty list.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Equip()
	{
		if (this.GetPhase() == (int)ePhase.STATUS_EQUIP)
		{
			CharaEquipInfo equipData = this.m_StatusChara.GetEquipData((eEquipSlot)this.m_Equip_SelectSlot);
			bool keyActive = true;
			if (equipData == null || equipData.Label4 == EquipLabel.NONE)
			{
				keyActive = false;
			}
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, keyActive);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_EQUIP);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (this.GetPhase() == (int)ePhase.STATUS_EQUIP_LIST)
		{
			ItemInfo equipListSelect = this.GetEquipListSelect();
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, equipListSelect != null);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, this.m_EquipList.Count > 0);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_CHANGE02);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// Each time the equipment screen opens, slot and page are reset to 0 before the panels are
	/// filled. The phase is set before KeyAnnounceUpdate so that the STATUS_EQUIP branch applies.
	/// </summary>
	private void PhaseStart_Equip()
	{
		this.m_Equip_SelectSlot = 0;
		this.m_Equip_SelectPage = 0;
		this.m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_COMMAND_CHECK_EQUIP);
		this.m_UIMenu.commandChara.EndMainAnimation(3);
		this.m_UIMenu.unitInfo5.SetParam(this.m_StatusChara, this.m_Equip_SelectSlot, false);
		this.UpdateSelectEquipInfo();
		this.SetPhase((int)ePhase.STATUS_EQUIP);
		this.KeyAnnounceUpdate();
	}
}
