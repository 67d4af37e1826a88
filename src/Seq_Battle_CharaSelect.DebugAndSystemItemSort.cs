/*
 * Handles the battle system menu's unit list, debug menu and item list with its sort options, all
 * driven by one phase value. Per-frame handlers check the current phase and return false when it
 * is not theirs, so other handlers can run. Leaving a sub-screen means resetting the UI, setting
 * the next phase (SYSTEM_COMMAND or MAIN) and calling KeyAnnounceUpdate so the button hints match
 * that phase. For the item list, the call chain is: tab, then sub-category, then rebuilding the
 * list, then sorting it, then redrawing it. Each tab keeps its own sub-category and sort index in
 * the m_SystemItem arrays, and sort choices are also written back to the GlobalParam save fields.
 */
using System;
using UnityEngine;
using lorriMex;

public partial class Seq_Battle_CharaSelect : SeqBase
{
	/// <summary>
	/// Closes the unit list and rebuilds the system command screen: main menu, win/lose windows for
	/// the current stage, scene name, money and operation info. It then pauses game time and
	/// switches to phase SYSTEM_COMMAND. The cancel key path calls this.
	/// </summary>
	private void EndCharaList()
	{
		// GetMainMenuMax is passed so the command menu animates with the current number of main
		// menu entries.
		this.m_UIMain.commandMenu.StartMainAnimation(this.GetMainMenuMax());
		// The win and lose messages are recomputed from the current stage before the two windows
		// below read winMessage and loseMessage.
		SingletonMonoBehaviour<GlobalParam>.I.SetWinLoseMessage(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
		this.m_UIMain.winLose.SetWindowParam(0, eUIAnimation.MOVE_RIGHT_IN, SystemTextLabel.TXT_DIALOG_NAME_WIN, SingletonMonoBehaviour<GlobalParam>.I.winMessage);
		this.m_UIMain.winLose.SetWindowParam(1, eUIAnimation.MOVE_LEFT_IN, SystemTextLabel.TXT_DIALOG_NAME_LOSE, SingletonMonoBehaviour<GlobalParam>.I.loseMessage);
		this.m_UIMain.winLose.StartAnimation(false);
		this.m_UIMain.sceneName.StartAnimation(false);
		this.m_UIMain.moneyWindow.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.Mony);
		this.m_UIMain.moneyWindow.StartAnimation();
		this.m_UIMain.operationInfoFront.StartAnimation();
		this.m_UIMain.operationInfoFront.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.operation);
		Scene_System_Behaviour r = Scene_System_Behaviour.R;
		// The blur is reset to 0 before StartBlur(1f), so it always rises from no blur rather than
		// continuing from a previous value.
		r.SetBlur(0f);
		r.StartBlur(1f);
		Scene_Battle_Behaviour.R.Set3DCameraEnabled(false, true);
		// A timeScale of 0 freezes time-scaled updates while the system menu is open. The confirm
		// path in PhaseUpdate_CharaList does not reach this line.
		Time.timeScale = 0f;
		this.m_UIMain.scrollList1.EndAnimation();
		// KeyAnnounceUpdate must run after SetPhase so the key hints are built for SYSTEM_COMMAND
		// and not for the unit list.
		base.SetPhase((int)ePhase.SYSTEM_COMMAND);
		base.KeyAnnounceUpdate();
	}
	/// <summary>
	/// Input handler for phase SYSTEM_CHARA_LIST (unit list). It returns false outside this phase so that other
	/// handlers can run. Inside the phase it always returns true, so input is consumed even when no
	/// key matches.
	/// </summary>
	private bool PhaseUpdate_CharaList()
	{
		if (base.GetPhase() != (int)ePhase.SYSTEM_CHARA_LIST)
		{
			return false;
		}
		// While the scroll list is not ready for input, the frame's input is swallowed so nothing
		// else reacts.
		if (!this.m_UIMain.scrollList1.GetUpdateEnable())
		{
			return true;
		}
		// A language switch takes priority and uses up the frame.
		if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
		{
			return true;
		}
		// Holding up or down consumes the frame even on frames where the repeat has not fired. In
		// that case num stays 0 and nothing moves.
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
		{
			int num = 0;
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
			{
				num = -1;
			}
			// If both keys repeat in the same frame, down is checked last and wins, giving num =
			// 1.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
			{
				num = 1;
			}
			// The cursor sound plays only when AddSelectPos reports that the selection actually
			// moved, so there is no sound at the list ends.
			if (num != 0 && this.m_UIMain.scrollList1.AddSelectPos(num, true))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL, false, 0f, 1f);
			}
			// Returning here means category, cancel and confirm keys are ignored for as long as up
			// or down is held.
			return true;
		}
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
		{
			int num2 = 0;
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
			{
				num2 = -1;
			}
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
			{
				num2 = 1;
			}
			// Left and right jump by pages of 6 rows. The page sound plays only if the page
			// actually changed.
			if (num2 != 0 && this.m_UIMain.scrollList1.AddPagePos(num2, 6, true))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE, false, 0f, 1f);
			}
			return true;
		}
		// L2 and R2 are applied to a copy of the category. Pressing both in one frame cancels out
		// and leaves num3 equal to m_CharaCategory, so nothing happens.
		int num3 = this.m_CharaCategory;
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
		{
			num3--;
		}
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2))
		{
			num3++;
		}
		if (num3 != this.m_CharaCategory)
		{
			// The category index wraps around. With 3 categories, 0 minus 1 becomes 2, and 2 plus
			// 1 reaches 3 and becomes 0.
			if (num3 < 0)
			{
				num3 = this.m_CharaCategoryList.Count - 1;
			}
			if (num3 >= this.m_CharaCategoryList.Count)
			{
				num3 = 0;
			}
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CATEGORY, false, 0f, 1f);
			this.SetCharaListCategory(num3);
			// The key hints are refreshed because the new category may change which keys are
			// shown.
			base.KeyAnnounceUpdate();
			return true;
		}
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL, false, 0f, 1f);
			// The order-list left/right control is re-enabled on both exit paths, cancel and
			// confirm.
			this.m_UIMain.SetOrderListLRActive(true);
			this.EndCharaList();
			return true;
		}
		// Y cycles the detail sub-panel page. It does nothing, though it still consumes the frame,
		// when no unit is selected.
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
		{
			CharaInfo charaListSelect = this.GetCharaListSelect();
			if (charaListSelect != null)
			{
				// CharaInfoPage steps through -1, 0, 1, 2 and wraps back to -1. For example, at 2
				// it becomes 3, which is reset to -1. The page is stored in GlobalParam, so it
				// stays the same across selections.
				SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
				if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3)
				{
					SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1;
				}
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0f, 1f);
				this.m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, charaListSelect, true);
			}
			return true;
		}
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
		{
			CharaInfo charaListSelect2 = this.GetCharaListSelect();
			// With no selected unit, A is swallowed without a sound and the phase is unchanged.
			if (charaListSelect2 == null)
			{
				return true;
			}
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0f, 1f);
			// Confirm jumps to the selected unit's map cell and returns to phase MAIN. Unlike cancel,
			// it does not unpause time or restore the win/lose windows.
			this.m_Battle.GetMapData(charaListSelect2.s.PosX, charaListSelect2.s.PosY);
			this.m_UIMain.SetOrderListLRActive(true);
			this.m_UIMain.scrollList1.EndAnimation();
			this.m_UIMain.aiButton.StartAnimation();
			base.SetPhase((int)ePhase.MAIN);
			base.KeyAnnounceUpdate();
			return true;
		}
		// Keys that match no branch still return true, so input is consumed for the whole phase.
		return true;
	}
	/// <summary>
	/// Registers the debug phase handlers with the sequence base. Both handlers check the phase
	/// themselves, so they are safe to call in any phase.
	/// </summary>
	private void SceneAwake_Debug()
	{
		base.RegistPhase(null, new Action(this.PhaseKeyAnnounceUpdate_Debug), new SeqBase.Delegate_Update(this.PhaseUpdate_Debug), null);
	}
	/// <summary>
	/// Updates the key hints only while phase SYSTEM_DEBUG is active. In any other phase this does
	/// nothing.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Debug()
	{
		if (base.GetPhase() != (int)ePhase.SYSTEM_DEBUG)
		{
			return;
		}
		this.m_UIMain.debugMenu.SetKeyAnnounce();
	}
	private void StartDebug()
	{
		this.m_UIMain.debugMenu.StartAnimation();
		// The menu is initialised after its animation starts and before the phase switch, so the
		// key announcement in phase SYSTEM_DEBUG sees a ready menu.
		this.m_UIMain.debugMenu.Initialize(true);
		base.SetPhase((int)ePhase.SYSTEM_DEBUG);
		base.KeyAnnounceUpdate();
	}
	/// <summary>
	/// The debug menu runs in two phases. Phase SYSTEM_DEBUG drives the menu; its close callback moves to
	/// phase SYSTEM_DEBUG_SAVE. Phase SYSTEM_DEBUG_SAVE then waits for any save in progress to finish before closing the menu and
	/// returning to phase SYSTEM_COMMAND.
	/// </summary>
	private bool PhaseUpdate_Debug()
	{
		if (base.GetPhase() == (int)ePhase.SYSTEM_DEBUG)
		{
			// UpdateFunc receives KeyAnnounceUpdate to refresh key hints and a close callback. The
			// close callback only switches the phase; closing the menu happens in phase
			// SYSTEM_DEBUG_SAVE.
			this.m_UIMain.debugMenu.UpdateFunc(new Action(base.KeyAnnounceUpdate), delegate
			{
				base.SetPhase((int)ePhase.SYSTEM_DEBUG_SAVE);
			});
			return true;
		}
		if (base.GetPhase() == (int)ePhase.SYSTEM_DEBUG_SAVE)
		{
			// While UISave reports busy, this returns true every frame and keeps the menu open, so
			// the next phase does not start in the middle of a save.
			if (SingletonMonoBehaviour<UISave>.I.IsBusy())
			{
				return true;
			}
			// Once any save has finished, the debug menu animates out and control goes back to
			// phase SYSTEM_COMMAND with refreshed key hints.
			this.m_UIMain.debugMenu.EndAnimation();
			base.SetPhase((int)ePhase.SYSTEM_COMMAND);
			base.KeyAnnounceUpdate();
			return true;
		}
		else
		{
			return false;
		}
	}
	/// <summary>
	/// Builds the item list screen from scratch: it loads the saved sort choices, resets every
	/// tab's sub-category and sets up the list and the tab bar. It finishes by selecting the first
	/// tab, which builds, sorts and draws the list.
	/// </summary>
	private void InitializeSystemItemList()
	{
		this.m_SystemItemCategory = Seq_Battle_CharaSelect.eCategoryType.ITEM;
		// Slots 0 to 3 of m_SystemItemSortType hold the sort index for each tab and are indexed by
		// (int)m_SystemItemCategory throughout.
		this.m_SystemItemSortType[0] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemItem;
		this.m_SystemItemSortType[1] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemEquip1;
		this.m_SystemItemSortType[2] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemEquip2;
		this.m_SystemItemSortType[3] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemRune;
		// Every tab starts on sub-category 0, which later code treats as showing all entries with
		// the generic window title.
		for (int i = 0; i < this.m_SystemItemListCategory.Length; i++)
		{
			this.m_SystemItemListCategory[i] = 0;
		}
		for (int j = 0; j < this.m_SystemItemListCategoryMax.Length; j++)
		{
			this.m_SystemItemListCategoryMax[j] = 0;
		}
		// The values 10, 8 and 7 equal the number of AddCategory calls SetSystemItemListCategory
		// makes for the weapon, armor and rune tabs (All plus 9, 7 and 6 entries). Slot 0 stays 0
		// because the item tab has no sub-categories.
		this.m_SystemItemListCategoryMax[1] = 10;
		this.m_SystemItemListCategoryMax[2] = 8;
		this.m_SystemItemListCategoryMax[3] = 7;
		// Equip counts are refreshed for every owned equipment entry before the list is built, so
		// that the count column shows current numbers. Entries whose equip is NONE are
		// skipped.
		for (int k = 0; k < SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; k++)
		{
			if (SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[k].equip != EquipLabel.NONE)
			{
				SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum(SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[k]);
			}
		}
		// The list starts with 0 rows. OnSystemItemListUpdate is the row callback used when the
		// list draws entries.
		this.m_Item.itemList.Setup(0, new ScrollListBase_Behaviour.UpdateItemDelegate(this.OnSystemItemListUpdate), true);
		this.m_Item.itemList.SetAnimation(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		this.m_Item.itemList.StartAnimation(false);
		// The tab bar is created with 4 buttons, and the SetButtonText calls fill them in order:
		// item, weapon, armor, rune.
		this.m_Item.category.Initialize(4);
		this.m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ITEM, false);
		this.m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_WEAPON, false);
		this.m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ARMOR, false);
		this.m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_RUNE, false);
		this.m_Item.category.StartAnimation();
		// This must come last, because it fills and sorts the list using the state set above.
		this.SetSystemItemCategory(Seq_Battle_CharaSelect.eCategoryType.ITEM);
	}
	/// <summary>
	/// Rebuilds the sort popup for the current tab. It adds one text per sort type from ID_1 up to
	/// MAX, then opens the popup at the item list's position with the tab's saved sort index
	/// preselected.
	/// </summary>
	private void InitializeSystemItemSortList()
	{
		this.m_SortList.Initialize();
		// Only one of these four blocks runs, chosen by the current tab. If the category matches
		// none of them, no texts are added, but Setup still runs.
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.ITEM)
		{
			for (Seq_Battle_CharaSelect.eSortTypeItem eSortTypeItem = Seq_Battle_CharaSelect.eSortTypeItem.ID_1; eSortTypeItem < Seq_Battle_CharaSelect.eSortTypeItem.MAX; eSortTypeItem++)
			{
				this.m_SortList.AddSortText(this.GetSystemItemSortTextLabel(eSortTypeItem));
			}
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_1)
		{
			for (Seq_Battle_CharaSelect.eSortTypeEquip1 eSortTypeEquip = Seq_Battle_CharaSelect.eSortTypeEquip1.ID_1; eSortTypeEquip < Seq_Battle_CharaSelect.eSortTypeEquip1.MAX; eSortTypeEquip++)
			{
				this.m_SortList.AddSortText(this.GetSystemItemSortTextLabel(eSortTypeEquip));
			}
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_2)
		{
			for (Seq_Battle_CharaSelect.eSortTypeEquip2 eSortTypeEquip2 = Seq_Battle_CharaSelect.eSortTypeEquip2.ID_1; eSortTypeEquip2 < Seq_Battle_CharaSelect.eSortTypeEquip2.MAX; eSortTypeEquip2++)
			{
				this.m_SortList.AddSortText(this.GetSystemItemSortTextLabel(eSortTypeEquip2));
			}
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.RUNE)
		{
			for (Seq_Battle_CharaSelect.eSortTypeRune eSortTypeRune = Seq_Battle_CharaSelect.eSortTypeRune.ID_1; eSortTypeRune < Seq_Battle_CharaSelect.eSortTypeRune.MAX; eSortTypeRune++)
			{
				this.m_SortList.AddSortText(this.GetSystemItemSortTextLabel(eSortTypeRune));
			}
		}
		Vector2 parentPosition = this.m_Item.itemList.GetParentPosition();
		this.m_SortList.Setup(this.m_SystemItemSortType[(int)this.m_SystemItemCategory], parentPosition);
	}
	/// <summary>
	/// Runs the sort popup for one frame. The caller's confirm callback is stored and
	/// SystemItemSortListUpdateOK is put in its place, so the sort is applied before the caller
	/// hears about it.
	/// </summary>
	public void SystemItemSortListUpdate(Action OnKeyAnnounceUpdate, Action OnSortOK, Action OnBack)
	{
		this.m_OnSortOK = OnSortOK;
		this.m_SortList.UpdateFunc(OnKeyAnnounceUpdate, new Action(this.SystemItemSortListUpdateOK), OnBack);
	}
	/// <summary>
	/// Confirm handler for the sort popup. It takes the popup's cursor position as the tab's sort
	/// index, saves it to the matching GlobalParam field, re-sorts the list and finally calls the
	/// caller's callback, if one was given.
	/// </summary>
	public void SystemItemSortListUpdateOK()
	{
		// The popup's select position is used directly as the sort index. This works because the
		// popup rows were added in sort-type order starting at ID_1.
		this.m_SystemItemSortType[(int)this.m_SystemItemCategory] = this.m_SortList.GetSelectPosition();
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.ITEM)
		{
			SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemItem = this.m_SystemItemSortType[(int)this.m_SystemItemCategory];
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_1)
		{
			SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemEquip1 = this.m_SystemItemSortType[(int)this.m_SystemItemCategory];
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_2)
		{
			SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemEquip2 = this.m_SystemItemSortType[(int)this.m_SystemItemCategory];
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.RUNE)
		{
			SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemRune = this.m_SystemItemSortType[(int)this.m_SystemItemCategory];
		}
		// The sort is applied after saving, so the persisted value and the shown order stay the
		// same.
		this.SetSystemItemSortType(this.m_SystemItemSortType[(int)this.m_SystemItemCategory]);
		if (this.m_OnSortOK != null)
		{
			this.m_OnSortOK();
		}
	}
	/// <summary>
	/// Maps an item sort type to its display label. The three overloads below are identical in
	/// shape, one per tab enum.
	/// </summary>
	public SystemTextLabel GetSystemItemSortTextLabel(Seq_Battle_CharaSelect.eSortTypeItem sort_type)
	{
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeItem.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeItem.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeItem.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeItem.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeItem.HAVE_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN01;
		}
		// Any value other than the six listed sort types, such as MAX, yields
		// SystemTextLabel.NONE.
		if (sort_type != Seq_Battle_CharaSelect.eSortTypeItem.HAVE_2)
		{
			return SystemTextLabel.NONE;
		}
		return SystemTextLabel.TXT_COMMON_SORT_OWN02;
	}
	public SystemTextLabel GetSystemItemSortTextLabel(Seq_Battle_CharaSelect.eSortTypeEquip1 sort_type)
	{
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip1.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip1.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip1.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip1.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip1.HAVE_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN01;
		}
		if (sort_type != Seq_Battle_CharaSelect.eSortTypeEquip1.HAVE_2)
		{
			return SystemTextLabel.NONE;
		}
		return SystemTextLabel.TXT_COMMON_SORT_OWN02;
	}
	public SystemTextLabel GetSystemItemSortTextLabel(Seq_Battle_CharaSelect.eSortTypeEquip2 sort_type)
	{
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip2.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip2.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip2.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip2.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeEquip2.HAVE_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN01;
		}
		if (sort_type != Seq_Battle_CharaSelect.eSortTypeEquip2.HAVE_2)
		{
			return SystemTextLabel.NONE;
		}
		return SystemTextLabel.TXT_COMMON_SORT_OWN02;
	}
	public SystemTextLabel GetSystemItemSortTextLabel(Seq_Battle_CharaSelect.eSortTypeRune sort_type)
	{
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeRune.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeRune.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeRune.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeRune.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		if (sort_type == Seq_Battle_CharaSelect.eSortTypeRune.HAVE_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN01;
		}
		if (sort_type != Seq_Battle_CharaSelect.eSortTypeRune.HAVE_2)
		{
			return SystemTextLabel.NONE;
		}
		return SystemTextLabel.TXT_COMMON_SORT_OWN02;
	}
	/// <summary>
	/// Stores the sort index for the current tab, sets the X-key sort label in the list header,
	/// sorts m_SystemItemInfoList and redraws. Indexes 0 to 5 pair up as ID, name and owned count.
	/// The odd index in each pair sorts ascending and then reverses. For example, index 3 sorts by
	/// name and then reverses the list. Any other index leaves the order unchanged.
	/// </summary>
	public void SetSystemItemSortType(int sort_type)
	{
		this.m_SystemItemSortType[(int)this.m_SystemItemCategory] = sort_type;
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.ITEM)
		{
			// The int index is cast to the tab's own sort enum only to pick the label text. The
			// sorting below compares the raw integer.
			this.m_Item.itemList.SetSortKey(eKeyConfig.X, this.GetSystemItemSortTextLabel((Seq_Battle_CharaSelect.eSortTypeItem)this.m_SystemItemSortType[(int)this.m_SystemItemCategory]));
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 0)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoItemID));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 1)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoItemID));
				// Reverse runs after the full sort, so the result is the ascending order turned
				// around, not a separate descending comparator.
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 2)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoItemName));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 3)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoItemName));
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 4)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoItemOwned));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 5)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoItemOwned));
				this.m_SystemItemInfoList.Reverse();
			}
		}
		// Both equip tabs use the same equip comparators. Only the label enum differs.
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_1)
		{
			this.m_Item.itemList.SetSortKey(eKeyConfig.X, this.GetSystemItemSortTextLabel((Seq_Battle_CharaSelect.eSortTypeEquip1)this.m_SystemItemSortType[(int)this.m_SystemItemCategory]));
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 0)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipID));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 1)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipID));
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 2)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipName));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 3)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipName));
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 4)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipOwned));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 5)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipOwned));
				this.m_SystemItemInfoList.Reverse();
			}
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_2)
		{
			this.m_Item.itemList.SetSortKey(eKeyConfig.X, this.GetSystemItemSortTextLabel((Seq_Battle_CharaSelect.eSortTypeEquip2)this.m_SystemItemSortType[(int)this.m_SystemItemCategory]));
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 0)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipID));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 1)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipID));
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 2)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipName));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 3)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipName));
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 4)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipOwned));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 5)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoEquipOwned));
				this.m_SystemItemInfoList.Reverse();
			}
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.RUNE)
		{
			this.m_Item.itemList.SetSortKey(eKeyConfig.X, this.GetSystemItemSortTextLabel((Seq_Battle_CharaSelect.eSortTypeRune)this.m_SystemItemSortType[(int)this.m_SystemItemCategory]));
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 0)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoRuneID));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 1)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoRuneID));
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 2)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoRuneName));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 3)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoRuneName));
				this.m_SystemItemInfoList.Reverse();
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 4)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoRuneOwned));
			}
			if (this.m_SystemItemSortType[(int)this.m_SystemItemCategory] == 5)
			{
				this.m_SystemItemInfoList.Sort(new Comparison<ItemInfo>(MCompare.ItemInfoRuneOwned));
				this.m_SystemItemInfoList.Reverse();
			}
		}
		// Redraw runs once after whichever sort ran, so the list shows the new order and the new
		// sort label together.
		this.m_Item.itemList.Redraw();
	}
	/// <summary>
	/// Switches the item screen to a tab. It sets the column headers and highlights the tab button,
	/// then restores that tab's last sub-category, which rebuilds and re-sorts the list.
	/// </summary>
	private void SetSystemItemCategory(Seq_Battle_CharaSelect.eCategoryType categoty)
	{
		this.m_SystemItemCategory = categoty;
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.ITEM)
		{
			this.m_Item.itemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.NONE);
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_1 || this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_2)
		{
			// Only the equip tabs show a second column, the equipped-count label.
			this.m_Item.itemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE);
		}
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.RUNE)
		{
			this.m_Item.itemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.NONE);
		}
		// The tab bar is indexed by the same integer as the per-tab arrays.
		this.m_Item.category.SetButtonActive((int)this.m_SystemItemCategory);
		this.SetSystemItemListCategory(this.m_SystemItemListCategory[(int)this.m_SystemItemCategory]);
	}
	/// <summary>
	/// Applies a sub-category to the current tab. Tabs with sub-categories get their filter bar
	/// rebuilt and a window title. The item tab gets a fixed title and no bar. The list is then
	/// recreated and sorted.
	/// </summary>
	private void SetSystemItemListCategory(int list_categoty)
	{
		this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] = list_categoty;
		if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_1 || this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_2 || this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.RUNE)
		{
			// The category bar is cleared before refilling, so switching tabs never mixes icons
			// from two tabs.
			this.m_Item.itemList.InitCategory();
			if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_1)
			{
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_ALL);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_KNIFE);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_ONESWORD);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_TWOSWORD);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_STAFF);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_MACE);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_GLOVE);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_SPEAR);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_BOW);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_GUN);
				// Sub-category 0 is the All entry and uses a fixed title. Any other index is cast
				// to a type label to look up its title in the database.
				if (this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] == 0)
				{
					this.m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_WEAPON);
				}
				if (this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] != 0)
				{
					EquipType data = ExcelDBController.GetData((EquipTypeLabel)this.m_SystemItemListCategory[(int)this.m_SystemItemCategory]);
					this.m_Item.itemList.SetWindowText(data.ListLabelName);
				}
			}
			if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.EQUIP_2)
			{
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_ALL);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_SHIELD);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_CLOTH);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_LIGHTARMOR);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_HEAVYARMOR);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_HELM);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_RING);
				this.m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_SHOES);
				if (this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] == 0)
				{
					this.m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ARMOR);
				}
				if (this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] != 0)
				{
					// For the armor tab, the index is shifted by 9 before the cast. For example,
					// sub-category 1 looks up EquipTypeLabel value 10, whereas the weapon tab
					// casts the index unchanged.
					EquipType data2 = ExcelDBController.GetData((EquipTypeLabel)(this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] + 9));
					this.m_Item.itemList.SetWindowText(data2.ListLabelName);
				}
			}
			if (this.m_SystemItemCategory == Seq_Battle_CharaSelect.eCategoryType.RUNE)
			{
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_ALL);
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY01);
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY02);
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY03);
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY04);
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY05);
				this.m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY06);
				if (this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] == 0)
				{
					this.m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RUNE);
				}
				if (this.m_SystemItemListCategory[(int)this.m_SystemItemCategory] != 0)
				{
					RuneType data3 = ExcelDBController.GetData((RuneTypeLabel)this.m_SystemItemListCategory[(int)this.m_SystemItemCategory]);
					this.m_Item.itemList.SetWindowText(data3.ListLabelName);
				}
			}
			// SetCategory builds the bar after all AddCategory calls, and the select index is
			// applied only after the bar exists.
			this.m_Item.itemList.SetCategory();
			this.m_Item.itemList.SetCategorySelect(this.m_SystemItemListCategory[(int)this.m_SystemItemCategory]);
		}
		else
		{
			// The item tab hides the category bar entirely, since it has no sub-categories.
			this.m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ITEM);
			this.m_Item.itemList.SetCategoryActive(false);
		}
		// The list is rebuilt before sorting, because SetSystemItemSortType sorts and redraws
		// whatever m_SystemItemInfoList currently holds.
		this.CreateSystemItemList();
		this.SetSystemItemSortType(this.m_SystemItemSortType[(int)this.m_SystemItemCategory]);
	}
}
