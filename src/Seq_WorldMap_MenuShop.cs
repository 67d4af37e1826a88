/*
 * Runs the world-map shop menu as a phase machine on SeqBase. Five update groups are registered
 * (top, buy, sell, try-on, equipment change), and each acts only on its own ePhase values. Each
 * group moves between phases with SetPhase and refreshes the key hints through KeyAnnounceUpdate
 * after each move. Buy and sell share one filtered, sorted list, m_ItemInfoList, which scroll-list
 * row callbacks draw; tab, sub-filter and sort state sit in arrays indexed by eCategoryType.
 * Try-on and equipment change edit characters' equipment directly and keep copies in TmpEquipInfo
 * (plus TmpEquipInfo2 during try-on auto-equip) so that backing out can copy the old state back.
 * Seq_IStart must run before any phase work, because it fetches the UI panels that almost every
 * method dereferences.
 */
using lorriMex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shop menu sequence on the world map. Its phases are the ePhase values below: TOP top menu,
/// BUY* buy, SELL* sell, TRY* try-on, EQUIP* equipment change, END end.
/// </summary>
public class Seq_WorldMap_MenuShop : lorriMex.SeqBase
{
	//顔グラ
	private GameObject m_BustupObject = null;
	/// <summary>
	/// Face index passed to SetFaceNo on the rented bust; BustupCreate resets it to 0 each time a
	/// new bust is shown.
	/// </summary>
	private int m_BustupFace = 0;
	/// <summary>
	/// CharaBustupController of the rented bust object; BustupDestroy sets it back to null.
	/// </summary>
	private CharaBustupController m_BustupCon = null;
	/// <summary>
	/// Label of the bust now on screen. BustupCreate compares it with the character's label to skip
	/// re-renting the same portrait, and NONE means no bust is shown.
	/// </summary>
	private BustupLabel m_BustupLabel = BustupLabel.NONE;
	/// <summary>
	/// Slide-in animation for the bust parent. BustupEndAnimation reads the parent's current
	/// animation type and plays the slide-out only when it equals this value.
	/// </summary>
	private lorriMex.eUIAnimation m_BustupAnimationStart = lorriMex.eUIAnimation.MOVE_RIGHT_IN;
	/// <summary>
	/// Slide-out animation; BustupEndAnimation registers BustupDestroy as its finish callback, so
	/// the object is returned to the pool once it is off screen.
	/// </summary>
	private lorriMex.eUIAnimation m_BustupAnimationEnd = lorriMex.eUIAnimation.MOVE_RIGHT_OUT;

	/// <summary>
	/// Sort choices for the weapon tab. In all four sort enums the numeric value is what m_SortType
	/// and the saved Sort_Shop* fields hold: SetSortType maps 0 and 1 to ID order and its reverse,
	/// 2 and 3 to name order and its reverse, 4 and 5 to owned-count order and its reverse. MAX
	/// bounds the loops in InitializeSortList.
	/// </summary>
	public enum eSortTypeEquip1
	{
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,

		MAX,
	};
	/// <summary>
	/// Sort choices for the armor tab, numbered the same way as the weapon tab's.
	/// </summary>
	public enum eSortTypeEquip2
	{
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,

		MAX,
	};
	/// <summary>
	/// Sort choices for the item tab, numbered the same way; SetSortType sorts with the item
	/// comparers for it.
	/// </summary>
	public enum eSortTypeItem
	{
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,

		MAX,
	}
	/// <summary>
	/// Sort choices for the rune tab, numbered the same way; SetSortType sorts with the rune
	/// comparers for it.
	/// </summary>
	public enum eSortTypeRune
	{
		ID_1,
		ID_2,
		NAME_1,
		NAME_2,
		HAVE_1,
		HAVE_2,

		MAX,
	}

	/// <summary>
	/// Auto-equip helper. Both auto-equip phases call Initialize with a character and a candidate
	/// list, then SetAutoEquip with the chosen mode each time the mode changes.
	/// </summary>
	WorldMap_AutoEquip m_AutoEquip = new WorldMap_AutoEquip();
	/// <summary>
	/// Candidates for try-on auto-equip, rebuilt by CreateTryAutoEquipList: owned pieces first with
	/// money 0, then shop pieces not already present, with money set to the buy price.
	/// </summary>
	List<ItemInfo> m_AutoEquipList = new List<ItemInfo>(256);
	/// <summary>
	/// Rows of the equipList scroll view. The equipment-change list and the try-on list both fill
	/// it, and each rebuild clears it first.
	/// </summary>
	List<ItemInfo> m_EquipList = new List<ItemInfo>(256);

	/// <summary>
	/// Auto-equip mode cursor, 0 to eAutoEquip.MAX - 1, wrapping; the code casts it to eAutoEquip
	/// for SetAutoEquip.
	/// </summary>
	int m_SelectEquipMenu = 0;

	/// <summary>
	/// Top menu cursor, 0 to 3 (buy, sell, try-on, equipment change), wrapping at both ends.
	/// </summary>
	int m_SelectMenu = 0;
	/// <summary>
	/// Index into m_Chara1's order list, shared by the try-on and equipment-change phases; L1/R1
	/// wrap it over GetOrderListNum.
	/// </summary>
	int m_SelectChara = 0;

	/// <summary>
	/// Try-on menu cursor: 0 opens manual try-on, 1 asks to buy the pieces being tried.
	/// </summary>
	int m_Equip_SelectMenu = 0;
	/// <summary>
	/// Selected slot as an int of eEquipSlot; it also indexes EquipInfo, TmpEquipInfo and the slot
	/// filter of the equipment lists.
	/// </summary>
	int m_Equip_SelectSlot = 0;
	/// <summary>
	/// Detail page (0 or 1) of equipInfo in the try-on and equipment-change phases, flipped by Y
	/// with 1 - value.
	/// </summary>
	int m_Equip_SelectPage = 0;
	/// <summary>
	/// Top-level menu panels; Seq_IStart sets this from the scene's menu root and Seq_IEnd clears
	/// it.
	/// </summary>
	WorldMap_Menu_Top m_Top = null;
	/// <summary>
	/// Character and shop panels used by every phase; set in Seq_IStart and cleared in Seq_IEnd
	/// after BustupDestroy has used it.
	/// </summary>
	WorldMap_Menu_Chara1 m_Chara1 = null;

	/// <summary>
	/// Story type read in Seq_IStart. It picks the puzzle currency icon and the puzzle-tab announce
	/// messages, and UIDialogShop receives it for puzzle-tab trades only.
	/// </summary>
	eStoryType m_Story = eStoryType.DS;

	/// <summary>
	/// Sort popup opened by X in the buy and sell lists; hidden in Seq_IStart and set up by
	/// InitializeSortList.
	/// </summary>
	private UIScrollSortList m_SortList = null;

	/// <summary>
	/// Current sort index per tab. Buy and sell init load it from the saved fields, except PUZZLE,
	/// which is forced to 0 and never sorted.
	/// </summary>
	private int[] m_SortType = new int[(int)eCategoryType.MAX];
	/// <summary>
	/// Sub-filter per tab: 0 shows everything, and n above 0 keeps only the type of the n-th icon
	/// added in SetBuyListCategory. It keeps its value across tab switches until buy or sell init
	/// resets it.
	/// </summary>
	private int[] m_ListCategory = new int[(int)eCategoryType.MAX];
	/// <summary>
	/// Number of sub-filters per tab, counting the show-all entry; 0 for ITEM and PUZZLE, which
	/// have no filter strip. The L2/R2 handlers wrap m_ListCategory within it.
	/// </summary>
	private int[] m_ListCategoryMax = new int[(int)eCategoryType.MAX];
	/// <summary>
	/// Page (0 or 1) of the shop equipment detail panel, flipped by Y and reset to 0 when buy or
	/// sell starts.
	/// </summary>
	private int m_EquipPage = 0;
	/// <summary>
	/// Per tab, whether some buyable shop entry has new_flag set; InitializeBuyList fills it and
	/// passes it to the tab buttons as a badge.
	/// </summary>
	private bool[] m_CategoryNewIcon = new bool[(int)eCategoryType.MAX];

	/// <summary>
	/// Tab order. Each value indexes the shopCategory buttons and the per-tab arrays above; L1/R1
	/// step through it and wrap within 0 to MAX - 1.
	/// </summary>
	public enum eCategoryType
	{
		ITEM,
		EQUIP_1,
		EQUIP_2,
		RUNE,
		PUZZLE,

		MAX
	}

	/// <summary>
	/// Current tab. CheckBuy, CheckSell, SetSortType, GetPrice, the row callbacks and the key hints
	/// all branch on it.
	/// </summary>
	private eCategoryType m_Category = eCategoryType.ITEM;

	/// <summary>
	/// Entries shown in the shop list, shared by buy and sell; row index n in the scroll view is
	/// element n after filtering and sorting.
	/// </summary>
	private List<ItemInfo> m_ItemInfoList = new List<ItemInfo>(256);

	/// <summary>
	/// Sets up the buy screen. It loads the saved sort per tab, clears the sub-filters and sets
	/// their counts, refreshes every shop entry's num6, and binds OnBuyListUpdate as the row
	/// callback. It then builds the ITEM list, computes the tab badges, builds the tab buttons and
	/// selects ITEM.
	/// </summary>
	private void InitializeBuyList()
	{
		m_Category = eCategoryType.ITEM;
		m_SortType[(int)eCategoryType.ITEM] = GlobalParam.I.s.Sort_ShopItem;
		m_SortType[(int)eCategoryType.EQUIP_1] = GlobalParam.I.s.Sort_ShopEquip1;
		m_SortType[(int)eCategoryType.EQUIP_2] = GlobalParam.I.s.Sort_ShopEquip2;
		m_SortType[(int)eCategoryType.RUNE] = GlobalParam.I.s.Sort_ShopRune;
		// The puzzle tab has no saved sort; SetSortType only disables the sort key for it.
		m_SortType[(int)eCategoryType.PUZZLE] = 0;
		for (int i = 0; i < m_ListCategory.Length; i++)
		{
			m_ListCategory[i] = 0;
		}
		for (int i = 0; i < m_ListCategoryMax.Length; i++)
		{
			m_ListCategoryMax[i] = 0;
		}
		// These counts match the icons that SetBuyListCategory adds: show-all plus nine weapon
		// types gives 10, show-all plus seven armor types gives 8, show-all plus six rune types
		// gives 7.
		m_ListCategoryMax[(int)eCategoryType.EQUIP_1] = 10;
		m_ListCategoryMax[(int)eCategoryType.EQUIP_2] = 8;
		m_ListCategoryMax[(int)eCategoryType.RUNE] = 7;
		for (int i = 0; i < GlobalParam.I.s.ShopList.Count; i++)
		{
			// num6 takes GetHaveNum's count, so the owned column and the buy cap test in the hints
			// and in the A handler read the current value.
			GlobalParam.I.SetEqipNum(GlobalParam.I.s.ShopList[i]);
			GlobalParam.I.s.ShopList[i].num6 = GlobalParam.I.GetHaveNum(GlobalParam.I.s.ShopList[i]);
		}
		m_Chara1.shopItemList.Setup(0, OnBuyListUpdate);
		m_Chara1.shopItemList.SetAnimation(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		m_Chara1.shopItemList.StartAnimation(false);
		// m_Category is ITEM and all sub-filters are 0 here, so this is the unfiltered item list.
		CreateBuyList(true);

		// Badges use the overload that takes the tab and ignores the sub-filter, so a new entry
		// marks its tab whatever filter is later picked; the inner loop stops at the first match.
		for (int i = 0; i < m_CategoryNewIcon.Length; i++)
		{
			m_CategoryNewIcon[i] = false;
			for (int j = 0; j < GlobalParam.I.s.ShopList.Count; j++)
			{
				var item = GlobalParam.I.s.ShopList[j];
				if (item != null
					&& CheckBuy((eCategoryType)i, item) == true
					&& item.new_flag == true
					)
				{
					m_CategoryNewIcon[i] = true;
					break;
				}
			}
		}


		// Buttons are added in eCategoryType order, so button i, badge m_CategoryNewIcon[i] and
		// tab i line up.
		m_Chara1.shopCategory.Initialize((int)eCategoryType.MAX);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ITEM, m_CategoryNewIcon[0]);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_WEAPON, m_CategoryNewIcon[1]);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ARMOR, m_CategoryNewIcon[2]);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_RUNE, m_CategoryNewIcon[3]);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_SHOP_RARE, m_CategoryNewIcon[4]);
		m_Chara1.shopCategory.StartAnimation();
		// Applies labels, button highlight and the ITEM window title; the list itself was already
		// built above for ITEM.
		SetBuyCategory(eCategoryType.ITEM);
	}
	/// <summary>
	/// Switches the shop to another tab: sets the list's column headers, highlights the tab button
	/// and re-applies the tab's remembered sub-filter. It does not rebuild the list, so callers
	/// follow it with CreateBuyList or CreateSellList. Sell reuses it unchanged.
	/// </summary>
	private void SetBuyCategory(eCategoryType categoty)
	{
		m_Category = categoty;
		if (m_Category == eCategoryType.ITEM)
		{
			// Item and rune tabs show no middle column; the weapon and armor tabs show the equip
			// count there.
			m_Chara1.shopItemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.TXT_LIST_LABEL_SHOP_PRICE);
		}
		if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2)
		{
			m_Chara1.shopItemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.TXT_LIST_LABEL_SHOP_PRICE);
		}
		if (m_Category == eCategoryType.RUNE)
		{
			m_Chara1.shopItemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.TXT_LIST_LABEL_SHOP_PRICE);
		}
		if (m_Category == eCategoryType.PUZZLE)
		{
			// The puzzle tab shows no price column label but an icon chosen by story type; any
			// other story type leaves the icon as it was.
			m_Chara1.shopItemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE);
			if (m_Story == eStoryType.DS) m_Chara1.shopItemList.SetLabelIcon(BaseIconLabel.COMMON_GOLD_BONE);
			if (m_Story == eStoryType.CS) m_Chara1.shopItemList.SetLabelIcon(BaseIconLabel.COMMON_GOLD_FISH);
		}
		m_Chara1.shopCategory.SetButtonActive((int)m_Category);

		// Restores the sub-filter this tab had last time, so switching tabs and back keeps the
		// filter.
		SetBuyListCategory(m_ListCategory[(int)m_Category]);
	}
	/// <summary>
	/// Stores the sub-filter for the current tab and rebuilds the filter icon strip. The window
	/// title is the tab's generic name for 0, or the database type's ListLabelName for a specific
	/// type.
	/// </summary>
	private void SetBuyListCategory(int list_categoty)
	{
		m_ListCategory[(int)m_Category] = list_categoty;
		if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2 || m_Category == eCategoryType.RUNE)
		{
			m_Chara1.shopItemList.InitCategory();
			if (m_Category == eCategoryType.EQUIP_1)
			{
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_ALL);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_KNIFE);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_ONESWORD);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_TWOSWORD);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_STAFF);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_MACE);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_GLOVE);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_SPEAR);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_BOW);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_GUN);
				if (m_ListCategory[(int)m_Category] == 0)
				{
					m_Chara1.shopItemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_WEAPON);
				}
				if (m_ListCategory[(int)m_Category] != 0)
				{
					// The weapon sub-filter value is cast directly to EquipTypeLabel, so filter 2
					// looks up label value 2.
					EquipType typedb = ExcelDBController.GetData((EquipTypeLabel)(m_ListCategory[(int)m_Category]));
					m_Chara1.shopItemList.SetWindowText(typedb.ListLabelName);
				}
			}
			if (m_Category == eCategoryType.EQUIP_2)
			{
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_ALL);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_SHIELD);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_CLOTH);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_LIGHTARMOR);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_HEAVYARMOR);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_HELM);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_RING);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.EQUIP_SHOES);
				if (m_ListCategory[(int)m_Category] == 0)
				{
					m_Chara1.shopItemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ARMOR);
				}
				if (m_ListCategory[(int)m_Category] != 0)
				{
					// Armor sub-filters are offset by 9 before the cast: filter 1 looks up label
					// value 10 and filter 7 looks up 16.
					EquipType typedb = ExcelDBController.GetData((EquipTypeLabel)(m_ListCategory[(int)m_Category] + 9));
					m_Chara1.shopItemList.SetWindowText(typedb.ListLabelName);
				}
			}
			if (m_Category == eCategoryType.RUNE)
			{
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_ALL);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY01);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY02);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY03);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY04);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY05);
				m_Chara1.shopItemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY06);
				if (m_ListCategory[(int)m_Category] == 0)
				{
					m_Chara1.shopItemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RUNE);
				}
				if (m_ListCategory[(int)m_Category] != 0)
				{
					// The rune sub-filter value is cast directly to RuneTypeLabel.
					RuneType typedb = ExcelDBController.GetData((RuneTypeLabel)(m_ListCategory[(int)m_Category]));
					m_Chara1.shopItemList.SetWindowText(typedb.ListLabelName);
				}
			}
			// Icons must all be added before SetCategory, and the selection is applied after it.
			m_Chara1.shopItemList.SetCategory();
			m_Chara1.shopItemList.SetCategorySelect(m_ListCategory[(int)m_Category]);
		}
		// Item and puzzle tabs have no sub-filters, so the strip is hidden and only the window
		// title changes.
		if (m_Category == eCategoryType.ITEM)
		{
			m_Chara1.shopItemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ITEM);
			m_Chara1.shopItemList.SetCategoryActive(false);
		}
		if (m_Category == eCategoryType.PUZZLE)
		{
			m_Chara1.shopItemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RERA);
			m_Chara1.shopItemList.SetCategoryActive(false);
		}
	}
	/// <summary>
	/// Rebuilds m_ItemInfoList from the shop stock, keeping entries that pass CheckBuy for the
	/// current tab and sub-filter, then sorts and sets the list length. redraw is passed through to
	/// SetListMax.
	/// </summary>
	private void CreateBuyList(bool redraw)
	{
		m_ItemInfoList.Clear();
		ItemInfo info = null;
		for (int i = 0; i < GlobalParam.I.s.ShopList.Count; i++)
		{
			info = GlobalParam.I.s.ShopList[i];
			if (info != null && CheckBuy(info) == true)
			{
				m_ItemInfoList.AddEx(info);
			}
		}
		// Sorting also calls Redraw on the list, and SetListMax then sets the new length.
		SetSortType(m_SortType[(int)m_Category]);
		// With no rows no row is selected, so OnBuyListUpdate never calls UpdateBuyInfo to close
		// the detail panels; they are closed here.
		if (m_ItemInfoList.Count <= 0)
		{
			m_Chara1.shopItemInfo.EndAnimation();
			m_Chara1.shopOperationInfo.EndAnimation();
			m_Chara1.shopEquipInfo.EndAnimation();
			m_Chara1.shopRuneInfo.EndAnimation();
		}
		m_Chara1.shopItemList.SetListMax(m_ItemInfoList.Count, redraw);
	}
	/// <summary>
	/// Filter for the current tab and sub-filter. Item, weapon and armor entries need their own
	/// label, a positive buy price and no puzzle cost; runes need a rune label and a positive price
	/// only. PUZZLE keeps any entry with a positive puzzle cost, whatever its kind, so a rune with
	/// both a price and a puzzle cost passes RUNE and PUZZLE alike.
	/// </summary>
	private bool CheckBuy(ItemInfo pItemInfo)
	{
		if (pItemInfo == null) return false;
		if (m_Category == eCategoryType.EQUIP_1)
		{
			if (pItemInfo.equip == EquipLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, false) > 0) return false;
			Equip equipdb = ExcelDBController.GetData(pItemInfo.equip);
			// Weapon tab means the WEAPON slot; the armor tab takes every other slot.
			if (equipdb.EquipSlot != eEquipSlot.WEAPON) return false;
			// Sub-filter n matches the n-th icon added in SetBuyListCategory: 1 keeps NIFE, 2
			// keeps SOWD and so on through 9 for BOWGUN; 0 skips all of these tests.
			if (m_ListCategory[(int)m_Category] == 1 && equipdb.EquipType != EquipTypeLabel.NIFE) return false;
			if (m_ListCategory[(int)m_Category] == 2 && equipdb.EquipType != EquipTypeLabel.SOWD) return false;
			if (m_ListCategory[(int)m_Category] == 3 && equipdb.EquipType != EquipTypeLabel.WSWD) return false;
			if (m_ListCategory[(int)m_Category] == 4 && equipdb.EquipType != EquipTypeLabel.ROD) return false;
			if (m_ListCategory[(int)m_Category] == 5 && equipdb.EquipType != EquipTypeLabel.CLUB) return false;
			if (m_ListCategory[(int)m_Category] == 6 && equipdb.EquipType != EquipTypeLabel.FIST) return false;
			if (m_ListCategory[(int)m_Category] == 7 && equipdb.EquipType != EquipTypeLabel.SPEA) return false;
			if (m_ListCategory[(int)m_Category] == 8 && equipdb.EquipType != EquipTypeLabel.BOW) return false;
			if (m_ListCategory[(int)m_Category] == 9 && equipdb.EquipType != EquipTypeLabel.BOWGUN) return false;
		}
		if (m_Category == eCategoryType.EQUIP_2)
		{
			if (pItemInfo.equip == EquipLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, false) > 0) return false;
			Equip equipdb = ExcelDBController.GetData(pItemInfo.equip);
			if (equipdb.EquipSlot == eEquipSlot.WEAPON) return false;
			// Armor sub-filters 1 to 7 follow the same order as the armor icons, from SILD to
			// ACCE_SHOES.
			if (m_ListCategory[(int)m_Category] == 1 && equipdb.EquipType != EquipTypeLabel.SILD) return false;
			if (m_ListCategory[(int)m_Category] == 2 && equipdb.EquipType != EquipTypeLabel.BODY_CLOTH) return false;
			if (m_ListCategory[(int)m_Category] == 3 && equipdb.EquipType != EquipTypeLabel.BODY_LIGHT) return false;
			if (m_ListCategory[(int)m_Category] == 4 && equipdb.EquipType != EquipTypeLabel.BODY_HEAVY) return false;
			if (m_ListCategory[(int)m_Category] == 5 && equipdb.EquipType != EquipTypeLabel.ACCE_HELM) return false;
			if (m_ListCategory[(int)m_Category] == 6 && equipdb.EquipType != EquipTypeLabel.ACCE_RING) return false;
			if (m_ListCategory[(int)m_Category] == 7 && equipdb.EquipType != EquipTypeLabel.ACCE_SHOES) return false;
		}
		if (m_Category == eCategoryType.RUNE)
		{
			if (pItemInfo.rune == RuneLabel.NONE) return false;
			Rune runedb = ExcelDBController.GetData(pItemInfo.rune);
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
			// Rune sub-filters 1 to 6 follow the order of the six rune category icons.
			if (m_ListCategory[(int)m_Category] == 1 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_PARAM) return false;
			if (m_ListCategory[(int)m_Category] == 2 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_SPEC) return false;
			if (m_ListCategory[(int)m_Category] == 3 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_RESIST) return false;
			if (m_ListCategory[(int)m_Category] == 4 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_ADD) return false;
			if (m_ListCategory[(int)m_Category] == 5 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_CASE) return false;
			if (m_ListCategory[(int)m_Category] == 6 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_OTHER) return false;
		}
		if (m_Category == eCategoryType.ITEM)
		{
			if (pItemInfo.item == ItemLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, false) > 0) return false;
		}
		// The puzzle tab checks only the puzzle cost, so entries of every kind with a cost above 0
		// appear there.
		if (m_Category == eCategoryType.PUZZLE && GlobalParam.I.GetPuzzle(pItemInfo, false) <= 0) return false;
		return true;
	}

	/// <summary>
	/// Tab-level filter only: the same rules as the other overload without the sub-filter tests,
	/// for a tab given by the caller. InitializeBuyList uses it to decide the new badges.
	/// </summary>
	private bool CheckBuy(eCategoryType category_type, ItemInfo pItemInfo)
	{
		if (pItemInfo == null) return false;
		if (category_type == eCategoryType.EQUIP_1)
		{
			if (pItemInfo.equip == EquipLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, false) > 0) return false;
			Equip equipdb = ExcelDBController.GetData(pItemInfo.equip);
			if (equipdb.EquipSlot != eEquipSlot.WEAPON) return false;
		}
		if (category_type == eCategoryType.EQUIP_2)
		{
			if (pItemInfo.equip == EquipLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, false) > 0) return false;
			Equip equipdb = ExcelDBController.GetData(pItemInfo.equip);
			if (equipdb.EquipSlot == eEquipSlot.WEAPON) return false;
		}
		if (category_type == eCategoryType.RUNE)
		{
			if (pItemInfo.rune == RuneLabel.NONE) return false;
			Rune runedb = ExcelDBController.GetData(pItemInfo.rune);
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
		}
		if (category_type == eCategoryType.ITEM)
		{
			if (pItemInfo.item == ItemLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, false) <= 0) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, false) > 0) return false;
		}
		if (category_type == eCategoryType.PUZZLE && GlobalParam.I.GetPuzzle(pItemInfo, false) <= 0) return false;
		return true;
	}
	/// <summary>
	/// Returns the entry under the cursor, or null when the list is empty or the position lies
	/// outside m_ItemInfoList.
	/// </summary>
	private ItemInfo GetBuyListSelect()
	{
		int pos = m_Chara1.shopItemList.GetSelectPosition();
		if (pos < 0 || pos >= m_ItemInfoList.Count) return null;
		return m_ItemInfoList[pos];
	}
	/// <summary>
	/// Row callback for the buy list, called with the data index of a visible row, the selected
	/// position and the row component. It clears the row, then fills name, icon and columns for the
	/// entry's kind. For the selected row it also refreshes the detail panels, so every redraw
	/// after a cursor move updates them.
	/// </summary>
	private void OnBuyListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
		item.AllDisable();
		// Rows beyond the list (for example on an empty list) stay cleared.
		if (m_ItemInfoList.Count <= 0 || _index < 0 || _index >= m_ItemInfoList.Count) return;
		ItemInfo info = m_ItemInfoList[_index];
		if (info == null) return;
		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index) UpdateBuyInfo(info);

		// false asks for buy-side values; the sell callback passes true.
		int price = GlobalParam.I.GetPrice(info, false);
		int puzzle = GlobalParam.I.GetPuzzle(info, false);
		int max = GlobalParam.I.GetHaveMax(info);

		if (info.item != ItemLabel.NONE)
		{
			Item itemdb = ExcelDBController.GetData(info.item);
			WrappingText.SetLanguageText(item.txtName, itemdb.ItemName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
			WrappingImage.SetIcon(item.iconImage, itemdb.IconName);
			if (m_Category != eCategoryType.PUZZLE)
			{
				// Price with the money suffix, red when unaffordable: price 500 with Mony 300 is
				// red, price 300 is not.
				WrappingText.SetTextEx(item.object03TxtNum, price.ToString("N0") + DF.LIST_MONEY_G);
				if (price > GlobalParam.I.s.Mony) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
				if (price <= GlobalParam.I.s.Mony) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);
			}
			else
			{
				// On the puzzle tab the cost is compared with the puzzle count held instead of
				// money.
				if (puzzle > GlobalParam.I.GetHavePuzzle()) WrappingText.SetNum(item.object03TxtNum, puzzle, SetColorLabel.COLOR_TXT_RED);
				if (puzzle <= GlobalParam.I.GetHavePuzzle()) WrappingText.SetNum(item.object03TxtNum, puzzle, SetColorLabel.COLOR_TXT_BASE);
			}

			item.objectItemTxtS.enabled = true;
			// Owned count over its cap, red once the cap is reached: num6 5 with max 5 is red, and
			// the A handler refuses it too.
			WrappingText.SetNum(
				item.objectItemTxtNum, info.num6, info.num6 >= max ? SetColorLabel.COLOR_TXT_RED : SetColorLabel.COLOR_TXT_BASE);
			WrappingText.SetNum(item.objectItemTxtMax, max);
		}
		if (info.equip != EquipLabel.NONE)
		{
			Equip equipdb = ExcelDBController.GetData(info.equip);
			WrappingText.SetLanguageText(item.txtName, equipdb.EquipName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
			WrappingImage.SetIcon(item.iconImage, equipdb.IconName[0]);
			// equip_num4 is drawn only when above 0.
			WrappingText.SetNum(item.object02TxtNum, info.equip_num4, SetColorLabel.COLOR_TXT_BASE, info.equip_num4 > 0);
			if (m_Category != eCategoryType.PUZZLE)
			{
				WrappingText.SetTextEx(item.object03TxtNum, price.ToString("N0") + DF.LIST_MONEY_G);
				if (price > GlobalParam.I.s.Mony) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
				if (price <= GlobalParam.I.s.Mony) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);
			}
			else
			{
				if (puzzle > GlobalParam.I.GetHavePuzzle()) WrappingText.SetNum(item.object03TxtNum, puzzle, SetColorLabel.COLOR_TXT_RED);
				if (puzzle <= GlobalParam.I.GetHavePuzzle()) WrappingText.SetNum(item.object03TxtNum, puzzle, SetColorLabel.COLOR_TXT_BASE);
			}

			// Same cap colouring as for items, in the equipment row's own column.
			if (info.num6 >= max) WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_RED);
			if (info.num6 < max) WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_BASE);
		}
		if (info.rune != RuneLabel.NONE)
		{
			Rune runedb = ExcelDBController.GetData(info.rune);
			WrappingText.SetLanguageText(item.txtName, runedb.RuneName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
			WrappingImage.SetIcon(item.iconImage, runedb.IconName);
			// Runes always show a money price, because CheckBuy requires one for the rune tab.
			WrappingText.SetTextEx(item.object03TxtNum, price.ToString("N0") + DF.LIST_MONEY_G);
			if (price > GlobalParam.I.s.Mony) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
			if (price <= GlobalParam.I.s.Mony) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);

			if (info.num6 >= max) WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_RED);
			if (info.num6 < max) WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_BASE);

		}
		// The new marker follows the entry's new_flag on every row.
		item.newImage.enabled = info.new_flag;
	}

	/// <summary>
	/// Registers the buy group without a start coroutine; the top menu's A enters it by calling
	/// PhaseStart_Buy.
	/// </summary>
	private void SceneAwake_Buy()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Buy, PhaseUpdate_Buy);
	}
	/// <summary>
	/// Enters buying: closes the top menu panels, disables the shop detail panels at once, builds
	/// the buy list and moves to BUY. m_EquipPage starts at 0 each time.
	/// </summary>
	private void PhaseStart_Buy()
	{
		m_EquipPage = 0;
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP_BUY);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
		m_Chara1.shopItemInfo.SetDisable();
		m_Chara1.shopRuneInfo.SetDisable();
		m_Chara1.shopEquipInfo.SetDisable();
		InitializeBuyList();
		SetPhase((int)ePhase.BUY);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Leaves buying: brings back the top menu panels, closes every shop panel and returns to TOP.
	/// </summary>
	private void PhaseEnd_Buy()
	{
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP);
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
		m_Top.operationInfo.StartAnimation();
		m_Chara1.shopItemList.EndAnimation();
		m_Chara1.shopCategory.EndAnimation();
		m_Chara1.shopItemInfo.EndAnimation();
		m_Chara1.shopOperationInfo.EndAnimation();
		m_Chara1.shopRuneInfo.EndAnimation();
		m_Chara1.shopEquipInfo.EndAnimation();
		SetPhase((int)ePhase.TOP);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Key hints for the buy phases. In BUY, A is greyed out with the same tests the A handler
	/// applies: nothing selected, owned count at cap, or too little money (puzzle count on the
	/// puzzle tab).
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Buy()
	{
		if (GetPhase() == (int)ePhase.BUY)
		{
			bool buyenable = true;
			ItemInfo info = GetBuyListSelect();
			if (info == null)
			{
				buyenable = false;
			}
			else
			{
				int max = GlobalParam.I.GetHaveMax(info);
				if (info.num6 >= max) buyenable = false;
				if (m_Category != eCategoryType.PUZZLE)
				{
					if (GlobalParam.I.GetPrice(info, false) > GlobalParam.I.s.Mony) buyenable = false;
				}
				else
				{
					if (GlobalParam.I.GetPuzzle(info, false) > GlobalParam.I.GetHavePuzzle()) buyenable = false;
				}
			}
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, buyenable);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			// Sort is offered on every tab but PUZZLE, matching the X handler.
			if (m_Category != eCategoryType.PUZZLE) UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT, true);
			// Y flips the equipment detail page: always on the weapon and armor tabs, and on the
			// puzzle tab only when the selected entry is equipment.
			if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2) UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);
			if (m_Category == eCategoryType.PUZZLE) UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, info != null && info.equip != EquipLabel.NONE);
			if (m_Category == eCategoryType.ITEM) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_BUY_ITEM);
			if (m_Category == eCategoryType.EQUIP_1) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_BUY_WEAPON);
			if (m_Category == eCategoryType.EQUIP_2) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_BUY_ARMOR);
			if (m_Category == eCategoryType.RUNE) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_BUY_RUNE);
			if (m_Category == eCategoryType.PUZZLE && m_Story == eStoryType.DS) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_BUY_RERA_DOG);
			if (m_Category == eCategoryType.PUZZLE && m_Story == eStoryType.CS) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_BUY_RERA_CAT);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.BUY_SORT)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.BUY_DIALOG)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			// The count keys are enabled or greyed as UIDialogShop.NumKeyEnable reports.
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_LEFTRIGHT, KeyTextLabel.KEY_ADD_SUB_ONE, UIDialogShop.I.NumKeyEnable());
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_UPDOWN, KeyTextLabel.KEY_ADD_SUB_TEN, UIDialogShop.I.NumKeyEnable());
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}
	/// <summary>
	/// Per-frame input for the buy phases; returns false when the phase is none of them. In BUY, a
	/// busy list or a language change ends the frame first. Up/down and left/right return as long
	/// as they are held, even on frames where no repeat fires, so no other button is read while a
	/// direction is held.
	/// </summary>
	private bool PhaseUpdate_Buy()
	{
		if (GetPhase() == (int)ePhase.BUY)
		{
			if (m_Chara1.shopItemList.GetUpdateEnable() == false) return true;
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			// Press gates the branch; Repeat decides on which frames the cursor moves.
			if ((GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.U)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.D)) move = 1;
				if (move != 0)
				{
					if (m_Chara1.shopItemList.AddSelectPos(move, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if ((GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.L)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.R)) move = 1;
				if (move != 0)
				{
					// Paging moves 11 rows at a time; the equipment lists page by 6.
					if (m_Chara1.shopItemList.AddPagePos(move, 11, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			// L2/R2 cycle the sub-filter and wrap: on the weapon tab, L2 at 0 gives -1, which
			// becomes 9; on the rune tab, R2 at 6 gives 7, which becomes 0. Both pressed on one
			// frame cancel out.
			if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2 || m_Category == eCategoryType.RUNE)
			{
				int move = m_ListCategory[(int)m_Category];
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.L2)) move--;
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.R2)) move++;
				if (move != m_ListCategory[(int)m_Category])
				{
					if (move < 0) move = m_ListCategoryMax[(int)m_Category] - 1;
					if (move >= m_ListCategoryMax[(int)m_Category]) move = 0;
					SoundManager.I.PlaySE((int)DF.SE_LIST_CATE);
					SetBuyListCategory(move);
					CreateBuyList(true);
					KeyAnnounceUpdate();
				}
			}
			// L1/R1 cycle tabs over 0 to 4 with wrapping. There is no return afterwards, so A, Y,
			// X or B pressed on the same frame act on the new tab's list.
			int tab_move = (int)m_Category;
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.L1)) tab_move--;
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.R1)) tab_move++;
			if (tab_move != (int)m_Category)
			{
				if (tab_move < 0) tab_move = (int)eCategoryType.MAX - 1;
				if (tab_move >= (int)eCategoryType.MAX) tab_move = 0;
				SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
				SetBuyCategory((eCategoryType)tab_move);
				CreateBuyList(true);
				KeyAnnounceUpdate();
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				// A re-runs the hint's tests and does nothing when any fails, so a greyed-out A
				// has no effect.
				ItemInfo info = GetBuyListSelect();
				if (info == null) return true;
				int max = GlobalParam.I.GetHaveMax(info);
				if (info.num6 >= max) return true;
				if (m_Category != eCategoryType.PUZZLE)
				{
					if (GlobalParam.I.GetPrice(info, false) > GlobalParam.I.s.Mony) return true;
				}
				else
				{
					if (GlobalParam.I.GetPuzzle(info, false) > GlobalParam.I.GetHavePuzzle()) return true;
				}
				SetPhase((int)ePhase.BUY_DIALOG);
				// The story type goes to the dialog only on the puzzle tab, NONE otherwise; the
				// last argument false marks a purchase, while sell passes true.
				UIDialogShop.I.Initialize(m_Category != eCategoryType.PUZZLE ? eStoryType.NONE : m_Story, info, false);
				UIDialogShop.I.StartDialog(KeyAnnounceUpdate);
				KeyAnnounceUpdate();
				return true;
			}
			if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2 || m_Category == eCategoryType.PUZZLE)
			{
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
				{
					// On the puzzle tab, Y is ignored when the selected entry is not equipment.
					if (m_Category == eCategoryType.PUZZLE)
					{
						ItemInfo info = GetBuyListSelect();
						if (info != null && info.equip == EquipLabel.NONE) return true;
					}
					SoundManager.I.PlaySE((int)DF.SE_OK);
					// Flips between pages 0 and 1, and UpdateBuyInfo redraws the equipment panel
					// on the new page.
					m_EquipPage = 1 - m_EquipPage;
					UpdateBuyInfo(GetBuyListSelect());
					return true;
				}
			}
			if (m_Category != eCategoryType.PUZZLE)
			{
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.X))
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					// The sort popup is built for the current tab before the phase changes to
					// BUY_SORT.
					InitializeSortList();
					SetPhase((int)ePhase.BUY_SORT);
					KeyAnnounceUpdate();
					return true;
				}
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				PhaseEnd_Buy();
				return true;
			}
		}
		if (GetPhase() == (int)ePhase.BUY_SORT)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			// Both OK and back return to BUY; on OK, SortListUpdateOK first saves the choice and
			// re-sorts the list.
			SortListUpdate(KeyAnnounceUpdate, delegate() { SetPhase((int)ePhase.BUY); }, delegate () { SetPhase((int)ePhase.BUY); });
			return true;
		}
		if (GetPhase() == (int)ePhase.BUY_DIALOG)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			// Waits until the shop dialog closes, then reads the chosen count once.
			if (UIDialogShop.I.GetActive()) return true;
			int ret = UIDialogShop.I.GetSelectNum();
			// A count above 0 means a purchase; 0 or less means the dialog was cancelled.
			if (ret > 0)
			{
				SetPhase((int)ePhase.BUY);
				ItemInfo info = GetBuyListSelect();
				if (m_Category != eCategoryType.PUZZLE)
				{
					int price = GlobalParam.I.GetPrice(info, false);
					// Cost is unit price times count: price 120 and count 3 take 360 from money.
					GlobalParam.I.AddMony(-price * ret);
				}
				else
				{
					int puzzle = GlobalParam.I.GetPuzzle(info, false);
					GlobalParam.I.AddPuzzle(-puzzle * ret);
					// The trophy counter goes up by 1 per purchase, whatever the count.
					GlobalParam.I.Trophy_AddPuzzleUse(1);//称号
				}
				// Adds to the inventory, then re-reads num6 so the owned column and the cap test
				// see the new total.
				GlobalParam.I.AddHave(info, ret);
				info.num6 = GlobalParam.I.GetHaveNum(info);
				m_Top.moneyWindow.SetParam(GlobalParam.I.s.Mony);
				m_Top.customNumWindow.SetParam();
				m_Top.puzzleWindow.SetParam();
				// A redraw is enough here, because which shop entries are listed does not depend
				// on the owned count.
				m_Chara1.shopItemList.Redraw();
				KeyAnnounceUpdate();
			}
			else
			{
				SetPhase((int)ePhase.BUY);
				KeyAnnounceUpdate();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the detail panel for one shop entry and closes the others: items open the item and
	/// operation panels, equipment opens the equipment panel on m_EquipPage, runes open the rune
	/// panel, and null closes them all. Kinds are tried in that order and the first match returns.
	/// The sell list uses it as well.
	/// </summary>
	private void UpdateBuyInfo(ItemInfo pIteminfo)
	{
		if (pIteminfo == null)
		{
			m_Chara1.shopItemInfo.EndAnimation();
			m_Chara1.shopOperationInfo.EndAnimation();
			m_Chara1.shopRuneInfo.EndAnimation();
			m_Chara1.shopEquipInfo.EndAnimation();
			return;
		}
		if (pIteminfo.item != ItemLabel.NONE)
		{
			m_Chara1.shopRuneInfo.EndAnimation();
			m_Chara1.shopEquipInfo.EndAnimation();
			m_Chara1.shopItemInfo.StartAnimation();
			m_Chara1.shopItemInfo.SetParam(pIteminfo.item);
			m_Chara1.shopOperationInfo.SetParam(pIteminfo.item);
			return;
		}
		if (pIteminfo.equip != EquipLabel.NONE)
		{
			m_Chara1.shopItemInfo.EndAnimation();
			m_Chara1.shopOperationInfo.EndAnimation();
			m_Chara1.shopRuneInfo.EndAnimation();
			m_Chara1.shopEquipInfo.StartAnimation();
			m_Chara1.shopEquipInfo.SetParam(pIteminfo, m_EquipPage);
			return;
		}
		if (pIteminfo.rune != RuneLabel.NONE)
		{
			m_Chara1.shopItemInfo.EndAnimation();
			m_Chara1.shopOperationInfo.EndAnimation();
			m_Chara1.shopEquipInfo.EndAnimation();
			m_Chara1.shopRuneInfo.StartAnimation();
			m_Chara1.shopRuneInfo.SetParam(pIteminfo.rune);
			return;
		}
	}

	//顔グラ関連。
	private void BustupCreate(CharaInfo pChara)
	{
		// Shows the character's bust. If the database has no bust, any shown bust slides out; if
		// the same bust is already shown, nothing changes. Otherwise the old one is returned to
		// the pool and a new one is rented under bustupParent, set to face 0 and white, and slid
		// in. With an empty file name the parent is disabled and no label is kept.
		BustupLabel label = pChara.GetBustupLabel();
		Bustup data = ExcelDBController.GetData(label);
		if (data.BustupLabel == BustupLabel.NONE)
		{
			BustupEndAnimation();
			return;
		}
		// Same portrait already on screen, so the rental is skipped.
		if (m_BustupLabel == data.BustupLabel) return;
		BustupDestroy();
		if (string.IsNullOrEmpty(data.BustupFileName) != true)
		{
			//顔グラ
			m_BustupObject = PrefabPoolManager.I.Rental_Bustup(label, m_Chara1.bustupParent.transform);
			//ローカル座標０
			m_BustupObject.transform.localPosition = Vector3.zero;
			//スケール等倍
			m_BustupObject.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// The rented prefab must carry CharaBustupController, because SetFaceNo and SetColor
			// are called on it straight away.
			m_BustupCon = m_BustupObject.GetComponent<CharaBustupController>();

			m_BustupFace = 0;
			m_BustupCon.SetFaceNo(m_BustupFace);
			m_BustupCon.SetColor(Color.white);

			// Starting the slide-in sets the parent's animation type, which BustupEndAnimation
			// later checks.
			m_Chara1.bustupParent.StartAnimation(m_BustupAnimationStart, 1.0f, 1.0f, 1.0f);
			m_BustupLabel = data.BustupLabel;
		}
		else
		{
			m_Chara1.bustupParent.SetDisable();
			m_BustupLabel = BustupLabel.NONE;
		}
	}

	/// <summary>
	/// Slides the bust out only when the parent's current animation is the slide-in, so a bust that
	/// is hidden or already leaving is left alone. The object is freed by BustupDestroy when the
	/// slide-out finishes.
	/// </summary>
	private void BustupEndAnimation()
	{
		if (m_Chara1.bustupParent.GetAnimationType() == m_BustupAnimationStart)
		{
			m_Chara1.bustupParent.SetCallback(BustupDestroy);
			m_Chara1.bustupParent.StartAnimation(m_BustupAnimationEnd, 1.0f, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Disables the bust parent and drops every bust reference. The object goes back to the pool
	/// only while PrefabPoolManager.IsActive() is true; the label becomes NONE either way, so the
	/// next BustupCreate rents again.
	/// </summary>
	private void BustupDestroy()
	{
		m_Chara1.bustupParent.SetDisable();
		if (PrefabPoolManager.IsActive()) PrefabPoolManager.I.Return_Bustup(m_BustupObject);
		m_BustupObject = null;
		m_BustupCon = null;
		m_BustupLabel = BustupLabel.NONE;
	}

	/// <summary>
	/// Selects a character in the order list and refreshes the bust and unit panels 1 to 5 for it.
	/// check_try is passed to unitInfo5; try-on passes true and equipment change passes false.
	/// unitInfo6 is not touched.
	/// </summary>
	private void UpdateChara(int select_no, bool check_try)
	{
		m_Chara1.SetOrderListSelect(select_no);
		CharaInfo chara = m_Chara1.GetOrderListChara(select_no);
		BustupCreate(chara);
		m_Chara1.unitInfo1.SetParam(chara, false);
		m_Chara1.unitInfo2.SetParam(chara);
		m_Chara1.unitInfo3.SetParam(chara);
		m_Chara1.unitInfo4.SetParam(chara);
		m_Chara1.unitInfo5.SetParam(chara, -1, check_try);
		m_Chara1.unitInfo1.JobSelect(-1);
	}
	/// <summary>
	/// Auto-equip variant of UpdateChara: panels 1 and 2 use SetParamTmpCheck, unitInfo5 always
	/// gets true, and unitInfo6 is filled as well.
	/// </summary>
	private void UpdateCharaTmpCheck(int select_no)
	{
		m_Chara1.SetOrderListSelect(select_no);
		CharaInfo chara = m_Chara1.GetOrderListChara(select_no);
		BustupCreate(chara);
		m_Chara1.unitInfo1.SetParamTmpCheck(chara);
		m_Chara1.unitInfo2.SetParamTmpCheck(chara);
		m_Chara1.unitInfo3.SetParam(chara);
		m_Chara1.unitInfo4.SetParam(chara);
		m_Chara1.unitInfo5.SetParam(chara, -1, true);
		m_Chara1.unitInfo6.SetParam(chara);
		m_Chara1.unitInfo1.JobSelect(-1);
	}
	/// <summary>
	/// Starts unit panels 1 to 5; unitInfo6 is left to the auto-equip phases.
	/// </summary>
	private void EnableCharaInfo()
	{
		m_Chara1.unitInfo1.StartAnimation();
		m_Chara1.unitInfo2.StartAnimation();
		m_Chara1.unitInfo3.StartAnimation();
		m_Chara1.unitInfo4.StartAnimation();
		m_Chara1.unitInfo5.StartAnimation();
	}
	/// <summary>
	/// Closes the character list and all six unit panels, including unitInfo6 from auto-equip.
	/// </summary>
	private void DisableCharaInfo()
	{
		m_Chara1.charaList.EndAnimation();
		m_Chara1.unitInfo1.EndAnimation();
		m_Chara1.unitInfo2.EndAnimation();
		m_Chara1.unitInfo3.EndAnimation();
		m_Chara1.unitInfo4.EndAnimation();
		m_Chara1.unitInfo5.EndAnimation();
		m_Chara1.unitInfo6.EndAnimation();
	}
	/// <summary>
	/// Builds the equipment-change list for the selected character and slot from the inventory,
	/// then sorts it by equip ID and opens equipList with OnEquipListUpdate as its row callback.
	/// </summary>
	private void InitializeEquipList()
	{
		CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
		m_EquipList.Clear();
		Equip data_last = chara.GetEquipDB(eEquipSlot.WEAPON);
		for (int i = 0; i < GlobalParam.I.s.HaveList.Count; i++)
		{
			if (GlobalParam.I.s.HaveList[i].equip != EquipLabel.NONE)
			{
				Equip data_now = ExcelDBController.GetData(GlobalParam.I.s.HaveList[i].equip);
				// Base rule: a piece qualifies only for its own slot.
				bool check = (int)data_now.EquipSlot == m_Equip_SelectSlot;

				// Shield-slot exception: if the character has either passive skill and the current
				// weapon has DoubleWeapon, a non-shield piece with DoubleWeapon also qualifies for
				// the shield slot.
				if (m_Equip_SelectSlot == (int)eEquipSlot.SHIELD)
				{
					if (
					chara.IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON)
					|| chara.IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID)
					)
					{
						if (
						data_last.DoubleWeapon == true
						&& data_now.EquipType != EquipTypeLabel.SILD
						&& data_now.DoubleWeapon == true
						)
						{
							check = true;
						}
					}
				}

				// It must also be equippable by the character, differ from what the slot already
				// holds, and have GetSubEquipHave above 0 after SetEqipNum.
				if (check == true
				&& chara.CheckEquip(data_now) == true
				&& GlobalParam.I.s.HaveList[i].Equals(
				chara.s.EquipInfo[m_Equip_SelectSlot]) == false)
				{
					GlobalParam.I.SetEqipNum(GlobalParam.I.s.HaveList[i]);
					if (GlobalParam.I.s.HaveList[i].GetSubEquipHave() > 0)
					{
						m_EquipList.AddEx(GlobalParam.I.s.HaveList[i]);
					}
				}
			}
		}
		m_EquipList.Sort(MCompare.ItemInfoEquipID);
		m_Chara1.equipList.Setup(m_EquipList.Count, OnEquipListUpdate, true);
		m_Chara1.equipList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_Chara1.equipList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_EQUIP);
		m_Chara1.equipList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE);
		// With no rows no row is selected and the callback never opens equipInfo, so it is closed
		// here.
		if (m_EquipList.Count <= 0) m_Chara1.equipInfo.EndAnimation();
		m_Chara1.equipList.StartAnimation(false);
	}
	/// <summary>
	/// Returns the highlighted equipment, or null when the list is empty or the position is out of
	/// range.
	/// </summary>
	private ItemInfo GetEquipListSelect()
	{
		int pos = m_Chara1.equipList.GetSelectPosition();
		if (pos < 0 || pos >= m_EquipList.Count) return null;
		return m_EquipList[pos];
	}
	/// <summary>
	/// Row callback for the equipment-change list. For the selected row it opens equipInfo on the
	/// current page and previews the character's unit panels with that piece in the selected slot;
	/// every row shows name, icon, equip_num4 when above 0, and num6.
	/// </summary>
	private void OnEquipListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
		item.AllDisable();

		if (m_EquipList.Count <= 0 || _index < 0 || _index >= m_EquipList.Count) return;
		ItemInfo info = m_EquipList[_index];
		CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			m_Chara1.equipInfo.StartAnimation();
			m_Chara1.equipInfo.SetParam(info, m_Equip_SelectPage);
			m_Chara1.unitInfo1.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info);
			m_Chara1.unitInfo2.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info);
			m_Chara1.unitInfo3.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info);

			m_Chara1.unitInfo5.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info, -1, false);

		}
		Equip equipdb = ExcelDBController.GetData(info.equip);
		WrappingText.SetLanguageText(item.txtName, equipdb.EquipName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
		WrappingImage.SetIcon(item.iconImage, equipdb.IconName[0]);
		WrappingText.SetNum(item.object02TxtNum, info.equip_num4, SetColorLabel.COLOR_TXT_BASE, info.equip_num4 > 0);
		WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_BASE, true);
	}

	/// <summary>
	/// Registers the equipment-change group without a start coroutine; the top menu enters it
	/// through PhaseStart_Equip.
	/// </summary>
	private void SceneAwake_Equip()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Equip, PhaseUpdate_Equip);
	}
	/// <summary>
	/// Key hints for equipment change. In EQUIP_SLOT, remove is greyed for an empty slot or
	/// EQUIP_NOWEAPON, and the page flip for an empty slot; in EQUIP_LIST, A needs a selected piece
	/// and Y a non-empty list.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Equip()
	{
		if (GetPhase() == (int)ePhase.EQUIP_SLOT)
		{
			CharaEquipInfo ce_info = m_Chara1.GetOrderListChara(m_SelectChara).GetEquipData((eEquipSlot)m_Equip_SelectSlot);
			bool equip = true;
			if (ce_info == null || ce_info.Label4 == EquipLabel.NONE) equip = false;
			bool remove = true;
			if (ce_info == null || ce_info.Label4 == EquipLabel.NONE || ce_info.Label4 == EquipLabel.EQUIP_NOWEAPON) remove = false;
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_REMOVE, remove);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, equip);
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.P, KeyTextLabel.KEY_EQUIP_AUTO, true);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_CHANGE01);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.EQUIP_LIST)
		{
			ItemInfo info = GetEquipListSelect();
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, info != null);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, m_EquipList.Count > 0);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_CHANGE02);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.EQUIP_AUTO)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_AUTO_SELECT);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}
	/// <summary>
	/// Fills the four auto-equip mode rows (attack, defence, magic attack, magic defence text) and
	/// highlights m_SelectEquipMenu.
	/// </summary>
	private void UpdateMenu_AutoEquip()
	{
		m_Chara1.commandEquip.SetMainParam(m_SelectEquipMenu, 0, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_ATK, true, true, false, false);
		m_Chara1.commandEquip.SetMainParam(m_SelectEquipMenu, 1, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_DEF, true, true, false, false);
		m_Chara1.commandEquip.SetMainParam(m_SelectEquipMenu, 2, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_MAT, true, true, false, false);
		m_Chara1.commandEquip.SetMainParam(m_SelectEquipMenu, 3, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_MDF, true, true, false, false);
	}

	/// <summary>
	/// Per-frame input for the equipment-change phases; returns false when the phase is none of
	/// them. In EQUIP_SLOT, a slot move or character switch handles the frame and returns before
	/// any button is read.
	/// </summary>
	private bool PhaseUpdate_Equip()
	{
		if (GetPhase() == (int)ePhase.EQUIP_SLOT)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			int select = m_Equip_SelectSlot;
			// Slot cursor wraps over all eEquipSlot.Num slots.
			int max = (int)eEquipSlot.Num;
			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_Equip_SelectSlot--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_Equip_SelectSlot++;
			if (m_Equip_SelectSlot < 0) m_Equip_SelectSlot = max - 1;
			if (m_Equip_SelectSlot > max - 1) m_Equip_SelectSlot = 0;
			if (select != m_Equip_SelectSlot)
			{
				SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}
			select = m_SelectChara;
			max = m_Chara1.GetOrderListNum();
			// L1/R1 switch characters with wrapping: with 4 in the order list, L1 at 0 gives 3.
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1)) m_SelectChara--;
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1)) m_SelectChara++;
			if (m_SelectChara < 0) m_SelectChara = max - 1;
			if (m_SelectChara > max - 1) m_SelectChara = 0;
			if (select != m_SelectChara)
			{
				SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
				UpdateChara(m_SelectChara, false);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}
			// Y flips the detail page only when the slot holds something.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
			{
				CharaEquipInfo ce_info = m_Chara1.GetOrderListChara(m_SelectChara).GetEquipData((eEquipSlot)m_Equip_SelectSlot);
				if (ce_info == null || ce_info.Label4 == EquipLabel.NONE) return true;
				SoundManager.I.PlaySE((int)DF.SE_OK);
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;
				UpdateSelectEquipInfo();
				return true;
			}
			// Start opens auto-equip for this character; the copy below lets B there undo it.
			if (GameSystem.I.GetPad_Trigger(rPad.Start))
			{
				SoundManager.I.PlaySE((int)DF.SE_OK);
				SetPhase((int)ePhase.EQUIP_AUTO);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				for (int i = 0; i < (int)eEquipSlot.Num; i++)
				{
					// Snapshot for cancelling auto-equip. B in phase EQUIP_AUTO copies it back; A keeps
					// the new equipment.
					chara.TmpEquipInfo[i] = new CharaEquipInfo();
					chara.TmpEquipInfo[i].Copy(chara.s.EquipInfo[i]);
				}
				// The list given to the auto-equip helper is the whole inventory with every money
				// set to 0.
				for (int i = 0; i < GlobalParam.I.s.HaveList.Count; i++)
				{
					GlobalParam.I.s.HaveList[i].money = 0;//お金を算出に使用
				}
				m_AutoEquip.Initialize(chara, GlobalParam.I.s.HaveList);
				m_Chara1.charaList.SetLRActive(false);
				m_Chara1.equipInfo.EndAnimation();
				m_SelectEquipMenu = 0;
				UpdateMenu_AutoEquip();
				// Mode 0 is applied at once, so the preview already shows a result when the menu
				// appears.
				m_AutoEquip.SetAutoEquip((eAutoEquip)m_SelectEquipMenu);
				m_Chara1.commandEquip.StartMainAnimation(4);
				m_Chara1.unitInfo5.SetParam(chara, -1, false);
				UpdateCharaTmpCheck(m_SelectChara);
				KeyAnnounceUpdate();
				return true;
			}
			// X takes off the piece in the selected slot, unless the slot is empty or holds
			// EQUIP_NOWEAPON.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.X))
			{
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				CharaEquipInfo ce_info = chara.GetEquipData((eEquipSlot)m_Equip_SelectSlot);
				if (ce_info == null || ce_info.Label4 == EquipLabel.NONE || ce_info.Label4 == EquipLabel.EQUIP_NOWEAPON) return true;
				SoundManager.I.PlaySE(24);
				chara.s.EquipInfo[m_Equip_SelectSlot].Initialize();
				// Taking off the weapon also clears the shield slot when it holds a non-shield
				// piece, so no second weapon is left without a main one.
				if (m_Equip_SelectSlot == (int)eEquipSlot.WEAPON)
				{
					Equip equipdb = chara.GetEquipDB(eEquipSlot.SHIELD);
					if (equipdb != null && equipdb.EquipLabel != EquipLabel.NONE && equipdb.EquipType != EquipTypeLabel.SILD)
					{
						chara.s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
					}
				}
				// The rune list is rebuilt after every change to equipment in this file.
				chara.SetEquipRuneList();
				UpdateChara(m_SelectChara, false);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}
			// A opens the piece list for the slot; character switching is blocked while the list
			// is open.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				SoundManager.I.PlaySE((int)DF.SE_OK);
				SetPhase((int)ePhase.EQUIP_LIST);
				InitializeEquipList();
				m_Chara1.charaList.SetLRActive(false);
				KeyAnnounceUpdate();
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.TOP);
				PhaseEnd_Equip();
				return true;
			}
			return true;
		}
		// In EQUIP_LIST a busy list ignores input; paging moves 6 rows.
		if (GetPhase() == (int)ePhase.EQUIP_LIST)
		{
			if (m_Chara1.equipList.GetUpdateEnable() == false) return true;
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			if ((GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.U)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.D)) move = 1;
				if (move != 0)
				{
					if (m_Chara1.equipList.AddSelectPos(move, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if ((GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.L)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.R)) move = 1;
				if (move != 0)
				{
					if (m_Chara1.equipList.AddPagePos(move, 6, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				ItemInfo info = GetEquipListSelect();
				if (info == null) return true;
				SoundManager.I.PlaySE(22);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				// Equips the chosen piece with false as the last argument (the try-on list passes
				// a computed value), then returns to the slot view and refreshes panels.
				chara.ChangeEqipItem((eEquipSlot)m_Equip_SelectSlot, info, false);
				chara.SetEquipRuneList();
				SetPhase((int)ePhase.EQUIP_SLOT);
				m_Chara1.equipList.EndAnimation();
				UpdateChara(m_SelectChara, false);
				m_Chara1.charaList.SetLRActive(true);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}
			// Y flips the page of equipInfo for the highlighted piece, only when the list has
			// rows.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
			{
				if (m_EquipList.Count <= 0) return true;
				SoundManager.I.PlaySE((int)DF.SE_OK);
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;
				ItemInfo pItemInfo = GetEquipListSelect();
				if (m_EquipList.Count > 0) m_Chara1.equipInfo.SetParam(pItemInfo, m_Equip_SelectPage);
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.EQUIP_SLOT);
				m_Chara1.equipList.EndAnimation();
				UpdateChara(m_SelectChara, false);
				m_Chara1.charaList.SetLRActive(true);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		// In EQUIP_AUTO the mode cursor wraps over eAutoEquip.MAX; each change re-applies
		// auto-equip and refreshes the preview.
		if (GetPhase() == (int)ePhase.EQUIP_AUTO)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			int select = m_SelectEquipMenu;
			int max = (int)eAutoEquip.MAX;
			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_SelectEquipMenu--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_SelectEquipMenu++;
			if (m_SelectEquipMenu < 0) m_SelectEquipMenu = max - 1;
			if (m_SelectEquipMenu > max - 1) m_SelectEquipMenu = 0;
			if (select != m_SelectEquipMenu)
			{
				SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
				UpdateMenu_AutoEquip();
				m_AutoEquip.SetAutoEquip((eAutoEquip)m_SelectEquipMenu);
				UpdateCharaTmpCheck(m_SelectChara);
				KeyAnnounceUpdate();
				return true;
			}
			// A keeps what auto-equip put on; the copy in TmpEquipInfo is simply not used.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				SoundManager.I.PlaySE(22);
				SetPhase((int)ePhase.EQUIP_SLOT);
				m_Chara1.commandEquip.EndMainAnimation(4);
				UpdateSelectEquipInfo();
				m_Chara1.charaList.SetLRActive(true);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				UpdateChara(m_SelectChara, false);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
				KeyAnnounceUpdate();
				return true;
			}
			// B copies the pre-auto copy back into every slot and rebuilds the rune list.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.EQUIP_SLOT);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				for (int i = 0; i < (int)eEquipSlot.Num; i++)
				{
					chara.s.EquipInfo[i].Copy(chara.TmpEquipInfo[i]);
				}
				chara.SetEquipRuneList();
				m_Chara1.commandEquip.EndMainAnimation(4);
				UpdateSelectEquipInfo();
				m_Chara1.charaList.SetLRActive(true);
				UpdateChara(m_SelectChara, false);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Enters equipment change: closes the top panels, rebuilds the order list, selects the first
	/// character and slot 0, and opens the unit panels without unitInfo6. UpdateSelectEquipInfo
	/// runs after SetPhase, because it only acts in EQUIP_SLOT.
	/// </summary>
	private void PhaseStart_Equip()
	{
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CHARA_EQUIP);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
		m_Top.puzzleWindow.EndAnimation();
		m_Top.customNumWindow.EndAnimation();
		m_Chara1.InitializeOrderList();
		m_SelectChara = 0;
		UpdateChara(m_SelectChara, false);
		EnableCharaInfo();
		m_Equip_SelectSlot = 0;
		CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
		m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, false);
		m_Chara1.unitInfo6.EndAnimation();
		SetPhase((int)ePhase.EQUIP_SLOT);
		UpdateSelectEquipInfo();
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Leaves equipment change: brings back the top panels, closes the character panels and the
	/// equipment panel, and slides the bust out.
	/// </summary>
	private void PhaseEnd_Equip()
	{
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP);
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
		m_Top.operationInfo.StartAnimation();
		m_Top.puzzleWindow.StartAnimation();
		m_Top.customNumWindow.StartAnimation();
		SetPhase((int)ePhase.TOP);
		DisableCharaInfo();
		m_Chara1.equipInfo.EndAnimation();
		BustupEndAnimation();
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Shows or closes equipInfo for the selected slot, only while the phase is EQUIP_SLOT. Callers
	/// that leave a list or auto phase set EQUIP_SLOT first for this reason.
	/// </summary>
	private void UpdateSelectEquipInfo()
	{
		if (GetPhase() == (int)ePhase.EQUIP_SLOT)
		{
			CharaEquipInfo ce_info = m_Chara1.GetOrderListChara(m_SelectChara).GetEquipData((eEquipSlot)m_Equip_SelectSlot);
			if (ce_info == null || ce_info.Label4 == EquipLabel.NONE)
			{
				m_Chara1.equipInfo.EndAnimation();
				return;
			}
			m_Chara1.equipInfo.StartAnimation();
			m_Chara1.equipInfo.SetParam(ce_info, m_Equip_SelectPage);
		}
	}
	/// <summary>
	/// Returns the selected slot's CharaEquipInfo straight from the character's equipment array,
	/// without the null and label checks used elsewhere.
	/// </summary>
	private CharaEquipInfo GetSelectEquipInfo()
	{
		return m_Chara1.GetOrderListChara(m_SelectChara).s.EquipInfo[m_Equip_SelectSlot];
	}

	/// <summary>
	/// Sets up the sell screen like InitializeBuyList, with these differences: it runs SetEqipNum
	/// over the inventory instead of the shop, shows no badges, binds OnSellListUpdate, and builds
	/// the list with CreateSellList after choosing the ITEM tab.
	/// </summary>
	private void InitializeSellList()
	{
		m_Category = eCategoryType.ITEM;
		m_SortType[(int)eCategoryType.ITEM] = GlobalParam.I.s.Sort_ShopItem;
		m_SortType[(int)eCategoryType.EQUIP_1] = GlobalParam.I.s.Sort_ShopEquip1;
		m_SortType[(int)eCategoryType.EQUIP_2] = GlobalParam.I.s.Sort_ShopEquip2;
		m_SortType[(int)eCategoryType.RUNE] = GlobalParam.I.s.Sort_ShopRune;
		m_SortType[(int)eCategoryType.PUZZLE] = 0;
		for (int i = 0; i < m_ListCategory.Length; i++)
		{
			m_ListCategory[i] = 0;
		}
		for (int i = 0; i < m_ListCategoryMax.Length; i++)
		{
			m_ListCategoryMax[i] = 0;
		}
		m_ListCategoryMax[(int)eCategoryType.EQUIP_1] = 10;
		m_ListCategoryMax[(int)eCategoryType.EQUIP_2] = 8;
		m_ListCategoryMax[(int)eCategoryType.RUNE] = 7;
		for (int i = 0; i < GlobalParam.I.s.HaveList.Count; i++)
		{
			GlobalParam.I.SetEqipNum(GlobalParam.I.s.HaveList[i]);
		}
		m_Chara1.shopItemList.Setup(0, OnSellListUpdate);
		m_Chara1.shopItemList.SetAnimation(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		m_Chara1.shopItemList.StartAnimation(false);

		m_Chara1.shopCategory.Initialize((int)eCategoryType.MAX);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ITEM);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_WEAPON);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ARMOR);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_RUNE);
		m_Chara1.shopCategory.SetButtonText(SystemTextLabel.TXT_TAB_SHOP_RARE);
		m_Chara1.shopCategory.StartAnimation();
		// Tab labels and the filter strip are shared with buying, so the buy method serves here
		// too.
		SetBuyCategory(eCategoryType.ITEM);
		CreateSellList(true);
	}
	/// <summary>
	/// Rebuilds m_ItemInfoList from the inventory, keeping entries that pass CheckSell, then sorts,
	/// closes the detail panels when empty, and sets the list length.
	/// </summary>
	private void CreateSellList(bool redraw)
	{
		m_ItemInfoList.Clear();
		ItemInfo info = null;
		for (int i = 0; i < GlobalParam.I.s.HaveList.Count; i++)
		{
			info = GlobalParam.I.s.HaveList[i];
			if (info != null && CheckSell(info) == true)
			{
				m_ItemInfoList.AddEx(info);
			}
		}
		SetSortType(m_SortType[(int)m_Category]);
		if (m_ItemInfoList.Count <= 0)
		{
			m_Chara1.shopItemInfo.EndAnimation();
			m_Chara1.shopOperationInfo.EndAnimation();
			m_Chara1.shopEquipInfo.EndAnimation();
			m_Chara1.shopRuneInfo.EndAnimation();
		}
		m_Chara1.shopItemList.SetListMax(m_ItemInfoList.Count, redraw);
	}
	/// <summary>
	/// Filter for selling from the current tab and sub-filter, using sell-side prices (true). Every
	/// tab drops entries with num6 at 0 or below. Equipment tabs also need GetSubEquipHave above 0,
	/// a positive sell price and no sell puzzle value; items and runes need only a positive sell
	/// price; the puzzle tab needs a positive sell puzzle value, and equipment there also needs
	/// GetSubEquipHave above 0.
	/// </summary>
	private bool CheckSell(ItemInfo pItemInfo)
	{
		if (pItemInfo == null) return false;
		if (pItemInfo.num6 <= 0) return false;
		if (m_Category == eCategoryType.EQUIP_1)
		{
			if (pItemInfo.equip == EquipLabel.NONE) return false;
			if (pItemInfo.GetSubEquipHave() <= 0) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, true) <= 0) return false;
			Equip equipdb = ExcelDBController.GetData(pItemInfo.equip);
			if (equipdb.EquipSlot != eEquipSlot.WEAPON) return false;
			if (m_ListCategory[(int)m_Category] == 1 && equipdb.EquipType != EquipTypeLabel.NIFE) return false;
			if (m_ListCategory[(int)m_Category] == 2 && equipdb.EquipType != EquipTypeLabel.SOWD) return false;
			if (m_ListCategory[(int)m_Category] == 3 && equipdb.EquipType != EquipTypeLabel.WSWD) return false;
			if (m_ListCategory[(int)m_Category] == 4 && equipdb.EquipType != EquipTypeLabel.ROD) return false;
			if (m_ListCategory[(int)m_Category] == 5 && equipdb.EquipType != EquipTypeLabel.CLUB) return false;
			if (m_ListCategory[(int)m_Category] == 6 && equipdb.EquipType != EquipTypeLabel.FIST) return false;
			if (m_ListCategory[(int)m_Category] == 7 && equipdb.EquipType != EquipTypeLabel.SPEA) return false;
			if (m_ListCategory[(int)m_Category] == 8 && equipdb.EquipType != EquipTypeLabel.BOW) return false;
			if (m_ListCategory[(int)m_Category] == 9 && equipdb.EquipType != EquipTypeLabel.BOWGUN) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, true) > 0) return false;
		}
		if (m_Category == eCategoryType.EQUIP_2)
		{
			if (pItemInfo.equip == EquipLabel.NONE) return false;
			if (pItemInfo.GetSubEquipHave() <= 0) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, true) <= 0) return false;
			Equip equipdb = ExcelDBController.GetData(pItemInfo.equip);
			if (equipdb.EquipSlot == eEquipSlot.WEAPON) return false;
			if (m_ListCategory[(int)m_Category] == 1 && equipdb.EquipType != EquipTypeLabel.SILD) return false;
			if (m_ListCategory[(int)m_Category] == 2 && equipdb.EquipType != EquipTypeLabel.BODY_CLOTH) return false;
			if (m_ListCategory[(int)m_Category] == 3 && equipdb.EquipType != EquipTypeLabel.BODY_LIGHT) return false;
			if (m_ListCategory[(int)m_Category] == 4 && equipdb.EquipType != EquipTypeLabel.BODY_HEAVY) return false;
			if (m_ListCategory[(int)m_Category] == 5 && equipdb.EquipType != EquipTypeLabel.ACCE_HELM) return false;
			if (m_ListCategory[(int)m_Category] == 6 && equipdb.EquipType != EquipTypeLabel.ACCE_RING) return false;
			if (m_ListCategory[(int)m_Category] == 7 && equipdb.EquipType != EquipTypeLabel.ACCE_SHOES) return false;
			if (GlobalParam.I.GetPuzzle(pItemInfo, true) > 0) return false;
		}
		if (m_Category == eCategoryType.RUNE)
		{
			if (pItemInfo.rune == RuneLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, true) <= 0) return false;
			Rune runedb = ExcelDBController.GetData(pItemInfo.rune);
			if (m_ListCategory[(int)m_Category] == 1 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_PARAM) return false;
			if (m_ListCategory[(int)m_Category] == 2 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_SPEC) return false;
			if (m_ListCategory[(int)m_Category] == 3 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_RESIST) return false;
			if (m_ListCategory[(int)m_Category] == 4 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_ADD) return false;
			if (m_ListCategory[(int)m_Category] == 5 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_CASE) return false;
			if (m_ListCategory[(int)m_Category] == 6 && runedb.RuneType != RuneTypeLabel.RUNE_TYPE_OTHER) return false;
		}
		if (m_Category == eCategoryType.ITEM)
		{
			if (pItemInfo.item == ItemLabel.NONE) return false;
			if (GlobalParam.I.GetPrice(pItemInfo, true) <= 0) return false;
		}
		if (m_Category == eCategoryType.PUZZLE)
		{
			if (GlobalParam.I.GetPuzzle(pItemInfo, true) <= 0) return false;
			if (pItemInfo.equip != EquipLabel.NONE)
			{
				if (pItemInfo.GetSubEquipHave() <= 0) return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Row callback for the sell list, like OnBuyListUpdate but with sell-side values. A value
	/// turns red when selling one unit would pass a cap: money above DF.MAX_MONY, or puzzle count
	/// above GetPuzzleMax.
	/// </summary>
	private void OnSellListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
		item.AllDisable();
		if (m_ItemInfoList.Count <= 0 || _index < 0 || _index >= m_ItemInfoList.Count) return;
		ItemInfo info = m_ItemInfoList[_index];
		if (info == null) return;
		item.selectImage.SetActive(_selectPos == _index);

		if (_selectPos == _index) UpdateBuyInfo(info);

		int price = GlobalParam.I.GetPrice(info, true);
		int puzzle = GlobalParam.I.GetPuzzle(info, true);
		int max = GlobalParam.I.GetHaveMax(info);

		if (info.item != ItemLabel.NONE)
		{
			Item itemdb = ExcelDBController.GetData(info.item);
			WrappingText.SetLanguageText(item.txtName, itemdb.ItemName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
			WrappingImage.SetIcon(item.iconImage, itemdb.IconName);
			if (m_Category != eCategoryType.PUZZLE)
			{
				WrappingText.SetTextEx(item.object03TxtNum, price.ToString("N0") + DF.LIST_MONEY_G);
				// Example: Mony 950 plus price 80 gives 1030, and that sum is compared with
				// DF.MAX_MONY.
				if (price + GlobalParam.I.s.Mony > DF.MAX_MONY) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
				if (price + GlobalParam.I.s.Mony <= DF.MAX_MONY) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);
			}
			else
			{
				WrappingText.SetNum(item.object03TxtNum, puzzle);
				// Puzzle example: holding 40 and earning 15 gives 55, compared with GetPuzzleMax.
				if (puzzle + GlobalParam.I.GetHavePuzzle() > GlobalParam.I.GetPuzzleMax())
					WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
				if (puzzle + GlobalParam.I.GetHavePuzzle() <= GlobalParam.I.GetPuzzleMax())
					WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);
			}
			item.objectItemTxtS.enabled = true;
			// Owned counts are never red when selling, since there is no cap to reach.
			WrappingText.SetNum(item.objectItemTxtNum, info.num6, SetColorLabel.COLOR_TXT_BASE, true);
			WrappingText.SetNum(item.objectItemTxtMax, max);
		}
		if (info.equip != EquipLabel.NONE)
		{
			Equip equipdb = ExcelDBController.GetData(info.equip);
			WrappingText.SetLanguageText(item.txtName, equipdb.EquipName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
			WrappingImage.SetIcon(item.iconImage, equipdb.IconName[0]);
			WrappingText.SetNum(item.object02TxtNum, info.equip_num4, SetColorLabel.COLOR_TXT_BASE, info.equip_num4 > 0);
			if (m_Category != eCategoryType.PUZZLE)
			{
				WrappingText.SetTextEx(item.object03TxtNum, price.ToString("N0") + DF.LIST_MONEY_G);
				if (price + GlobalParam.I.s.Mony > DF.MAX_MONY) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
				if (price + GlobalParam.I.s.Mony <= DF.MAX_MONY) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);
			}
			else
			{
				WrappingText.SetNum(item.object03TxtNum, puzzle);
				if (puzzle + GlobalParam.I.GetHavePuzzle() > GlobalParam.I.GetPuzzleMax())
					WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
				if (puzzle + GlobalParam.I.GetHavePuzzle() <= GlobalParam.I.GetPuzzleMax())
					WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);
			}
			WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_BASE, true);
		}
		if (info.rune != RuneLabel.NONE)
		{
			Rune runedb = ExcelDBController.GetData(info.rune);
			WrappingText.SetLanguageText(item.txtName, runedb.RuneName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
			WrappingImage.SetIcon(item.iconImage, runedb.IconName);
			WrappingText.SetTextEx(item.object03TxtNum, price.ToString("N0") + DF.LIST_MONEY_G);
			if (price + GlobalParam.I.s.Mony > DF.MAX_MONY) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_RED);
			if (price + GlobalParam.I.s.Mony <= DF.MAX_MONY) WrappingText.SetColor(item.object03TxtNum, SetColorLabel.COLOR_TXT_BASE);

			WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_BASE, true);
		}
	}

	/// <summary>
	/// Registers the sell group without a start coroutine; the top menu enters it through
	/// PhaseStart_Sell.
	/// </summary>
	private void SceneAwake_Sell()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Sell, PhaseUpdate_Sell);
	}
	/// <summary>
	/// Enters selling: closes the top panels, disables the detail panels, builds the sell list and
	/// moves to SELL, with the equipment page reset to 0.
	/// </summary>
	private void PhaseStart_Sell()
	{
		m_EquipPage = 0;
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP_SELL);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
		m_Chara1.shopItemInfo.SetDisable();
		m_Chara1.shopRuneInfo.SetDisable();
		m_Chara1.shopEquipInfo.SetDisable();
		InitializeSellList();
		SetPhase((int)ePhase.SELL);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Leaves selling: restores the top panels, closes every shop panel and returns to TOP.
	/// </summary>
	private void PhaseEnd_Sell()
	{
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP);
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
		m_Top.operationInfo.StartAnimation();
		m_Chara1.shopItemList.EndAnimation();
		m_Chara1.shopCategory.EndAnimation();
		m_Chara1.shopItemInfo.EndAnimation();
		m_Chara1.shopOperationInfo.EndAnimation();
		m_Chara1.shopRuneInfo.EndAnimation();
		m_Chara1.shopEquipInfo.EndAnimation();
		SetPhase((int)ePhase.TOP);
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Key hints for the sell phases. In SELL, A is greyed when nothing is selected or when selling
	/// one unit would pass the money or puzzle cap, matching the A handler.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Sell()
	{
		if (GetPhase() == (int)ePhase.SELL)
		{
			bool sellenable = true;
			ItemInfo info = GetBuyListSelect();
			if (info == null)
			{
				sellenable = false;
			}
			else
			{
				int price = GetPrice(info);
				if (m_Category != eCategoryType.PUZZLE)
				{
					if (price + GlobalParam.I.s.Mony > DF.MAX_MONY) sellenable = false;
				}
				else
				{
					if (price + GlobalParam.I.GetHavePuzzle() > GlobalParam.I.GetPuzzleMax()) sellenable = false;
				}
			}


			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, sellenable);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			if (m_Category != eCategoryType.PUZZLE) UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT, true);
			// Unlike buying, the sell page flip on equipment tabs needs a selected entry.
			if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2) UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, info != null);
			if (m_Category == eCategoryType.PUZZLE) UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, info != null && info.equip != EquipLabel.NONE);
			if (m_Category == eCategoryType.ITEM) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_SELL_ITEM);
			if (m_Category == eCategoryType.EQUIP_1) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_SELL_WEAPON);
			if (m_Category == eCategoryType.EQUIP_2) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_SELL_ARMOR);
			if (m_Category == eCategoryType.RUNE) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_SELL_RUNE);
			if (m_Category == eCategoryType.PUZZLE && m_Story == eStoryType.DS) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_SELL_RERA_DOG);
			if (m_Category == eCategoryType.PUZZLE && m_Story == eStoryType.CS) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_SELL_RERA_CAT);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.SELL_SORT)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.SELL_DIALOG)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_LEFTRIGHT, KeyTextLabel.KEY_ADD_SUB_ONE, UIDialogShop.I.NumKeyEnable());
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_UPDOWN, KeyTextLabel.KEY_ADD_SUB_TEN, UIDialogShop.I.NumKeyEnable());
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}
	/// <summary>
	/// Per-frame input for the sell phases, the same as PhaseUpdate_Buy except that the list is
	/// rebuilt from the inventory and a completed sale adds money or puzzle count.
	/// </summary>
	private bool PhaseUpdate_Sell()
	{
		if (GetPhase() == (int)ePhase.SELL)
		{
			if (m_Chara1.shopItemList.GetUpdateEnable() == false) return true;
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			if ((GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.U)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.D)) move = 1;
				if (move != 0)
				{
					if (m_Chara1.shopItemList.AddSelectPos(move, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if ((GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.L)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.R)) move = 1;
				if (move != 0)
				{
					if (m_Chara1.shopItemList.AddPagePos(move, 11, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2 || m_Category == eCategoryType.RUNE)
			{
				int move = m_ListCategory[(int)m_Category];
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.L2)) move--;
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.R2)) move++;
				if (move != m_ListCategory[(int)m_Category])
				{
					if (move < 0) move = m_ListCategoryMax[(int)m_Category] - 1;
					if (move >= m_ListCategoryMax[(int)m_Category]) move = 0;
					SoundManager.I.PlaySE((int)DF.SE_LIST_CATE);
					// The sub-filter setup is shared with buying, but the list is rebuilt from the
					// inventory.
					SetBuyListCategory(move);
					CreateSellList(true);
					KeyAnnounceUpdate();
				}
			}
			int tab_move = (int)m_Category;
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.L1)) tab_move--;
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.R1)) tab_move++;
			if (tab_move != (int)m_Category)
			{
				if (tab_move < 0) tab_move = (int)eCategoryType.MAX - 1;
				if (tab_move >= (int)eCategoryType.MAX) tab_move = 0;
				SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
				SetBuyCategory((eCategoryType)tab_move);
				CreateSellList(true);
				KeyAnnounceUpdate();
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				ItemInfo info = GetBuyListSelect();
				if (info == null) return true;
				// Only one unit is tested against the cap here; the dialog chooses the count.
				int price = GetPrice(info);
				if (m_Category != eCategoryType.PUZZLE)
				{
					if (price + GlobalParam.I.s.Mony > DF.MAX_MONY) return true;
				}
				else
				{
					if (price + GlobalParam.I.GetHavePuzzle() > GlobalParam.I.GetPuzzleMax()) return true;
				}
				SetPhase((int)ePhase.SELL_DIALOG);
				// true marks a sale for the shop dialog.
				UIDialogShop.I.Initialize(m_Category != eCategoryType.PUZZLE ? eStoryType.NONE : m_Story, info, true);
				UIDialogShop.I.StartDialog(KeyAnnounceUpdate);
				KeyAnnounceUpdate();
				return true;
			}
			if (m_Category == eCategoryType.EQUIP_1 || m_Category == eCategoryType.EQUIP_2 || m_Category == eCategoryType.PUZZLE)
			{
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
				{
					ItemInfo info = GetBuyListSelect();
					if (info == null) return true;
					if (m_Category == eCategoryType.PUZZLE && info != null && info.equip == EquipLabel.NONE) return true;
					SoundManager.I.PlaySE((int)DF.SE_OK);
					m_EquipPage = 1 - m_EquipPage;
					UpdateBuyInfo(GetBuyListSelect());
					return true;
				}
			}
			if (m_Category != eCategoryType.PUZZLE)
			{
				if (GameSystem.I.GetPad_Trigger(eKeyConfig.X))
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					InitializeSortList();
					SetPhase((int)ePhase.SELL_SORT);
					KeyAnnounceUpdate();
					return true;
				}
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				PhaseEnd_Sell();
				return true;
			}
		}
		if (GetPhase() == (int)ePhase.SELL_SORT)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			SortListUpdate(KeyAnnounceUpdate, delegate() { SetPhase((int)ePhase.SELL); }, delegate () { SetPhase((int)ePhase.SELL); });
			return true;
		}
		if (GetPhase() == (int)ePhase.SELL_DIALOG)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			if (UIDialogShop.I.GetActive()) return true;
			int ret = UIDialogShop.I.GetSelectNum();
			if (ret > 0)
			{
				SetPhase((int)ePhase.SELL);
				ItemInfo info = GetBuyListSelect();
				if (m_Category != eCategoryType.PUZZLE)
				{
					int price = GlobalParam.I.GetPrice(info, true);
					// Income is unit sell price times count: price 40 and count 5 add 200.
					GlobalParam.I.AddMony(price * ret);
				}
				else
				{
					int puzzle = GlobalParam.I.GetPuzzle(info, true);
					GlobalParam.I.AddPuzzle(puzzle * ret);
				}
				// Removes the sold count from the inventory and re-reads num6.
				GlobalParam.I.AddHave(info, -ret);
				info.num6 = GlobalParam.I.GetHaveNum(info);
				m_Top.moneyWindow.SetParam(GlobalParam.I.s.Mony);
				m_Top.customNumWindow.SetParam();
				m_Top.puzzleWindow.SetParam();
				// A full rebuild rather than a redraw, because an entry sold down to 0 must leave
				// the list through CheckSell's num6 test.
				CreateSellList(true);
				KeyAnnounceUpdate();
			}
			else
			{
				SetPhase((int)ePhase.SELL);
				KeyAnnounceUpdate();
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Sell value of an entry on the current tab: the money price, or the puzzle value on the
	/// puzzle tab.
	/// </summary>
	private int GetPrice(ItemInfo pItemInfo)
	{
		if (m_Category != eCategoryType.PUZZLE)
		{
			return GlobalParam.I.GetPrice(pItemInfo, true);
		}
		return GlobalParam.I.GetPuzzle(pItemInfo, true);
	}

	/// <summary>
	/// Registers the top group with SeqStart_Top as its start coroutine.
	/// </summary>
	private void SceneAwake_Top()
	{
		RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top);
	}

	/// <summary>
	/// Opens the shop top menu: cursor on buy, phase TOP, sub-menu rows filled and animated in, and
	/// the puzzle and custom-number windows refreshed and shown.
	/// </summary>
	private IEnumerator SeqStart_Top()
	{
		m_SelectMenu = 0;
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP);
		SetPhase((int)ePhase.TOP);
		m_Top.UpdateMainMenu(false);
		UpdateSubMenu_Top();
		m_Top.commandMenu.SetSubCommandPos(m_Top.selectCommandMenu);
		m_Top.commandMenu.StartSubAnimation(4);
		m_Top.puzzleWindow.SetParam();
		m_Top.puzzleWindow.StartAnimation();
		m_Top.customNumWindow.SetParam();
		m_Top.customNumWindow.StartAnimation();
		KeyAnnounceUpdate();
		yield break;
	}

	/// <summary>
	/// Closes the top menu panels, restores the main menu, and asks the world-map sequence to
	/// change to sequence 4.
	/// </summary>
	private void PhaseEnd_Top()
	{
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.puzzleWindow.EndAnimation();
		m_Top.customNumWindow.EndAnimation();
		m_Top.UpdateMainMenu(true);
		Scene_WorldMap_Behaviour.SEQ.ChangeSeq(4, false);
	}

	/// <summary>
	/// Key hints for TOP; the message follows the highlighted row 0 to 3.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Top()
	{
		if (GetPhase() == (int)ePhase.TOP)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			if (m_SelectMenu == 0) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_BUY);
			if (m_SelectMenu == 1) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_SELL);
			if (m_SelectMenu == 2) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_TRY);
			if (m_SelectMenu == 3) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_EQUIP_MANUAL);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// Fills the four top rows; only the buy row can carry a new badge, from IsShopBuyNew.
	/// </summary>
	private void UpdateSubMenu_Top()
	{
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 0, SystemTextLabel.TXT_COMMAND_SHOP_BUY, true, true, false, IsShopBuyNew());
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 1, SystemTextLabel.TXT_COMMAND_SHOP_SELL);
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 2, SystemTextLabel.TXT_COMMAND_SHOP_TRY);
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 3, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP);
	}

	/// <summary>
	/// Per-frame input for TOP; returns false in any other phase.
	/// </summary>
	private bool PhaseUpdate_Top()
	{
		if (GetPhase() == (int)ePhase.TOP)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			int select = m_SelectMenu;
			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_SelectMenu--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_SelectMenu++;
			// The cursor wraps over the four rows: up from 0 gives 3, down from 3 gives 0.
			if (m_SelectMenu < 0) m_SelectMenu = 3;
			if (m_SelectMenu > 3) m_SelectMenu = 0;
			if (select != m_SelectMenu)
			{
				SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
				UpdateSubMenu_Top();
				KeyAnnounceUpdate();
				return true;
			}
			// A enters the highlighted screen; each PhaseStart method sets its own phase.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				if (m_SelectMenu == 0)
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					PhaseStart_Buy();
				}
				if (m_SelectMenu == 1)
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					PhaseStart_Sell();
				}
				if (m_SelectMenu == 2)
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					PhaseStart_Try();
				}
				if (m_SelectMenu == 3)
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					PhaseStart_Equip();
				}
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				// B closes the top menu and marks the sequence END.
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				PhaseEnd_Top();
				SetPhase((int)ePhase.END);
				return true;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Reports whether the shop stock differs from ShopListOld: false when the old list is empty,
	/// true when the counts differ, otherwise true at the first position whose entries are not
	/// Equal. For example, old and new with 5 entries each, differing only at index 3, gives true.
	/// </summary>
	public bool IsShopBuyNew()
	{
		if (GlobalParam.I.s.ShopListOld.Count <= 0) return false;
		if (GlobalParam.I.s.ShopListOld.Count != GlobalParam.I.s.ShopList.Count) return true;
		for (int i = 0; i < GlobalParam.I.s.ShopListOld.Count; i++)
		{
			if (GlobalParam.I.s.ShopListOld[i].Equals(GlobalParam.I.s.ShopList[i]) == false)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the try-on list for the selected character and slot: qualifying owned pieces first,
	/// then qualifying shop pieces not already listed. The slot and shield rules are those of
	/// InitializeEquipList. The list is sorted by equip ID and opened with OnTryEquipListUpdate.
	/// </summary>
	private void InitializeTryEquipList()
	{
		CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
		m_EquipList.Clear();
		Equip data_last = chara.GetEquipDB(eEquipSlot.WEAPON);
		for (int i = 0; i < GlobalParam.I.s.HaveList.Count; i++)
		{
			ItemInfo item = GlobalParam.I.s.HaveList[i];
			if (item.equip != EquipLabel.NONE)
			{
				Equip data_now = ExcelDBController.GetData(item.equip);
				bool check = (int)data_now.EquipSlot == m_Equip_SelectSlot;

				if (m_Equip_SelectSlot == (int)eEquipSlot.SHIELD)
				{
					if (
					chara.IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON)
					|| chara.IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID)
					)
					{
						if (
						data_last.DoubleWeapon == true
						&& data_now.EquipType != EquipTypeLabel.SILD
						&& data_now.DoubleWeapon == true
						)
						{
							check = true;
						}
					}
				}

				if (check == true
				&& chara.CheckEquip(data_now) == true
				&& item.Equals(
				chara.s.EquipInfo[m_Equip_SelectSlot]) == false)
				{
					GlobalParam.I.SetEqipNum(item);
					if (item.GetSubEquipHave() > 0)
					{
						// Owned pieces cost nothing to try, so money is 0 and the row shows no
						// price.
						item.money = 0;
						m_EquipList.AddEx(item);
					}
				}
			}
		}
		// Shop pieces count only when they are equipment, have no puzzle cost and are not already
		// listed; GetTryEquipNo compares with Equals, so an owned copy wins over the shop entry.
		for (int i = 0; i < GlobalParam.I.s.ShopList.Count; i++)
		{
			ItemInfo item = GlobalParam.I.s.ShopList[i];
			if (item != null
				&& item.equip != EquipLabel.NONE
				&& GlobalParam.I.GetPuzzle(item, false) <= 0
				&& GetTryEquipNo(item) == -1
				)
			{
				Equip data_now = ExcelDBController.GetData(item.equip);
				bool check = (int)data_now.EquipSlot == m_Equip_SelectSlot;

				if (m_Equip_SelectSlot == (int)eEquipSlot.SHIELD)
				{
					if (
					chara.IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON)
					|| chara.IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID)
					)
					{
						if (
						data_last.DoubleWeapon == true
						&& data_now.EquipType != EquipTypeLabel.SILD
						&& data_now.DoubleWeapon == true
						)
						{
							check = true;
						}
					}
				}

				if (check == true
				&& chara.CheckEquip(data_now) == true
				&& item.Equals(
				chara.s.EquipInfo[m_Equip_SelectSlot]) == false)
				{
					GlobalParam.I.SetEqipNum(item);
					// Shop rows get the current owned count and carry their buy price in money,
					// which the selected row shows in shopTryInfoList.
					item.num6 = GlobalParam.I.GetHaveNum(item);
					item.money = GlobalParam.I.GetPrice(item, false);
					m_EquipList.AddEx(item);
				}
			}
		}
		m_EquipList.Sort(MCompare.ItemInfoEquipID);
		m_Chara1.equipList.Setup(m_EquipList.Count, OnTryEquipListUpdate, true);
		m_Chara1.equipList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		m_Chara1.equipList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_EQUIP);
		m_Chara1.equipList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE);
		if (m_EquipList.Count <= 0) m_Chara1.equipInfo.EndAnimation();
		m_Chara1.equipList.StartAnimation(false);
	}
	/// <summary>
	/// Linear search of m_EquipList with Equals; returns the first match's index or -1.
	/// </summary>
	private int GetTryEquipNo(ItemInfo pItemInfo)
	{
		for (int i = 0; i < m_EquipList.Count; i++)
		{
			if (m_EquipList[i].Equals(pItemInfo)) return i;
		}
		return -1;
	}

	/// <summary>
	/// Returns the highlighted try-on piece, or null when the list is empty or the position is out
	/// of range.
	/// </summary>
	private ItemInfo GetTryEquipListSelect()
	{
		int pos = m_Chara1.equipList.GetSelectPosition();
		if (pos < 0 || pos >= m_EquipList.Count) return null;
		return m_EquipList[pos];
	}

	/// <summary>
	/// Row callback for the try-on list. Like OnEquipListUpdate, but the preview passes true to
	/// unitInfo5 and the selected row's money appears as the single price in shopTryInfoList.
	/// </summary>
	private void OnTryEquipListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
		item.AllDisable();

		if (m_EquipList.Count <= 0 || _index < 0 || _index >= m_EquipList.Count) return;
		ItemInfo info = m_EquipList[_index];
		CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			m_Chara1.equipInfo.StartAnimation();
			m_Chara1.equipInfo.SetParam(info, m_Equip_SelectPage);
			m_Chara1.unitInfo1.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info);
			m_Chara1.unitInfo2.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info);
			m_Chara1.unitInfo3.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info);

			m_Chara1.unitInfo5.SetParam(chara, (eEquipSlot)m_Equip_SelectSlot, info, -1, true);

			m_Chara1.shopTryInfoList.SetParamOne(info.money);
		}
		Equip equipdb = ExcelDBController.GetData(info.equip);
		WrappingText.SetLanguageText(item.txtName, equipdb.EquipName, GlobalParam.I.GetNameColor(info, SetColorLabel.COLOR_TXT_BASE));
		WrappingImage.SetIcon(item.iconImage, equipdb.IconName[0]);
		WrappingText.SetNum(item.object02TxtNum, info.equip_num4, SetColorLabel.COLOR_TXT_BASE, info.equip_num4 > 0);
		WrappingText.SetNum(item.object01TxtNum, info.num6, SetColorLabel.COLOR_TXT_BASE, true);
	}

	/// <summary>
	/// Registers the try-on group; its start coroutine only resets the cursors, and PhaseStart_Try
	/// does the setup when the top menu's A enters it.
	/// </summary>
	private void SceneAwake_Try()
	{
		RegistPhase(SeqStart_Try, PhaseKeyAnnounceUpdate_Try, PhaseUpdate_Try);
	}
	/// <summary>
	/// Resets the character, menu, slot and page cursors to 0.
	/// </summary>
	private IEnumerator SeqStart_Try()
	{
		m_SelectChara = 0;
		m_Equip_SelectMenu = 0;
		m_Equip_SelectSlot = 0;
		m_Equip_SelectPage = 0;
		yield break;
	}

	/// <summary>
	/// Enters try-on: copies each player's equipment into TmpEquipInfo (NPCs and guests skipped),
	/// clears the shown prices, selects the first character and opens the try-on menu in phase TRY.
	/// PhaseEnd_Try restores from these copies.
	/// </summary>
	private void PhaseStart_Try()
	{
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP_TRY);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
		m_Top.puzzleWindow.EndAnimation();
		m_Top.customNumWindow.EndAnimation();
		for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
		{
			CharaInfo info = GlobalParam.I.PlayerList[i];
			if (info != null && info.s.NpcFlag == false && info.s.GuestFlag == false)
			{
				for (int j = 0; j < (int)eEquipSlot.Num; j++)
				{
					info.TmpEquipInfo[j] = new CharaEquipInfo();
					info.TmpEquipInfo[j].Copy(info.s.EquipInfo[j]);
				}
			}
		}
		m_Chara1.shopTryInfoList.SetParam(0, 0);
		m_Chara1.InitializeOrderList();
		m_SelectChara = 0;
		UpdateChara(m_SelectChara, true);
		EnableCharaInfo();
		m_Chara1.unitInfo6.EndAnimation();
		UpdateMenu_Try();
		m_Chara1.commandChara.StartMainAnimation(2);

		SetPhase((int)ePhase.TRY);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Leaves try-on: restores every player's equipment from TmpEquipInfo, so unpaid try-on changes
	/// are dropped. After a confirmed purchase those copies were refreshed, so paid pieces stay on.
	/// </summary>
	private void PhaseEnd_Try()
	{
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_SHOP);
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
		m_Top.operationInfo.StartAnimation();
		m_Top.puzzleWindow.StartAnimation();
		m_Top.customNumWindow.StartAnimation();
		m_Chara1.commandChara.EndMainAnimation(2);
		m_Chara1.shopTryInfoList.EndAnimation();
		for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
		{
			CharaInfo info = GlobalParam.I.PlayerList[i];
			if (info != null && info.s.NpcFlag == false && info.s.GuestFlag == false)
			{
				for (int j = 0; j < (int)eEquipSlot.Num; j++)
				{
					info.s.EquipInfo[j].Copy(info.TmpEquipInfo[j]);
				}
			}
		}
		SetPhase((int)ePhase.TOP);
		DisableCharaInfo();
		BustupEndAnimation();
		KeyAnnounceUpdate();
	}
	/// <summary>
	/// Key hints for the try-on phases. In TRY, with row 1 highlighted, A needs a change to some
	/// player's equipment and a total cost no larger than the money held.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Try()
	{
		if (GetPhase() == (int)ePhase.TRY)
		{
			bool buyenable = true;
			if (m_Equip_SelectMenu == 1)
			{
				buyenable = GetTryEquipChange();
				if (GetAllTryMoney() > GlobalParam.I.s.Mony) buyenable = false;
			}
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, buyenable);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			if (m_Equip_SelectMenu == 0) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_TRY_MANUAL);
			if (m_Equip_SelectMenu == 1) UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SHOP_TRY_BUY);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.TRY_EQUIP_SLOT)
		{
			CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
			CharaEquipInfo ce_info = chara.GetEquipData((eEquipSlot)m_Equip_SelectSlot);

			bool equip = true;
			if (ce_info == null || ce_info.Label4 == EquipLabel.NONE) equip = false;
			bool remove = true;
			if (ce_info == null || ce_info.Label4 == EquipLabel.NONE || ce_info.Label4 == EquipLabel.EQUIP_NOWEAPON) remove = false;
			// The revert hint (RS_P) is enabled only when this character differs from its
			// TmpEquipInfo copy.
			bool change = IsTryChange(chara);

			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_REMOVE, remove);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, equip);
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.P, KeyTextLabel.KEY_EQUIP_AUTO, true);
			UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_P, KeyTextLabel.KEY_TRY_AUTO, change);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_CHANGE01);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.TRY_EQUIP_LIST)
		{
			ItemInfo info = GetTryEquipListSelect();
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, info != null);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, m_EquipList.Count > 0);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_CHANGE02);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.TRY_EQUIP_AUTO)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_AUTO_SELECT);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.TRY_EQUIP_DIALOG)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.TRY_BACK_DIALOG)
		{
			UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// Per-frame input for the try-on phases; returns false when the phase is none of them.
	/// </summary>
	private bool PhaseUpdate_Try()
	{
		if (GetPhase() == (int)ePhase.TRY)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			int select = m_Equip_SelectMenu;
			// The try-on menu has two rows, which wrap.
			int max = 2;
			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_Equip_SelectMenu--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_Equip_SelectMenu++;
			if (m_Equip_SelectMenu < 0) m_Equip_SelectMenu = max - 1;
			if (m_Equip_SelectMenu > max - 1) m_Equip_SelectMenu = 0;
			if (select != m_Equip_SelectMenu)
			{
				SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
				UpdateMenu_Try();
				KeyAnnounceUpdate();
				return true;
			}
			select = m_SelectChara;
			max = m_Chara1.GetOrderListNum();
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1)) m_SelectChara--;
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1)) m_SelectChara++;
			if (m_SelectChara < 0) m_SelectChara = max - 1;
			if (m_SelectChara > max - 1) m_SelectChara = 0;
			// Switching characters in TRY only refreshes the character panels.
			if (select != m_SelectChara)
			{
				SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
				UpdateChara(m_SelectChara, true);
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				if (m_Equip_SelectMenu == 0)
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					m_Chara1.commandChara.EndMainAnimation(2);
					SetPhase((int)ePhase.TRY_EQUIP_SLOT);
					m_Equip_SelectSlot = 0;
					CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
					m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
					UpdateSelectTryEquipInfo();
					KeyAnnounceUpdate();
				}
				if (m_Equip_SelectMenu == 1)
				{
					// Row 1 re-runs the hint's tests, then asks for confirmation with the total
					// cost and the current money shown.
					if (GetTryEquipChange() == false) return true;
					int money = GetAllTryMoney();
					if (money > GlobalParam.I.s.Mony) return true;
					UIDialogTraining.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE);
					UIDialogTraining.I.AddText(SystemTextLabel.TXT_DIALOG_MES_TRY_BUY);
					UIDialogTraining.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					UIDialogTraining.I.SetChildParam(SystemTextLabel.TXT_INFO_LABEL_TOTAL, money, GlobalParam.I.s.Mony);
					UIDialogTraining.I.StartDialog();
					SetPhase((int)ePhase.TRY_EQUIP_DIALOG);
					KeyAnnounceUpdate();
				}
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				// B asks before leaving when anything was changed or is still priced; otherwise it
				// leaves at once, dropping nothing.
				bool flag = GetTryEquipChange();
				int money = GetAllTryMoney();
				if (flag == true || money > 0)
				{
					UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null);
					UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_TRY_RETURN);
					UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					UIDialogCommon.I.StartDialog();
					SetPhase((int)ePhase.TRY_BACK_DIALOG);
					KeyAnnounceUpdate();
				}
				else
				{
					SoundManager.I.PlaySE((int)DF.SE_CANCEL);
					SetPhase((int)ePhase.TOP);
					PhaseEnd_Try();
				}
				return true;
			}
			return true;
		}
		if (GetPhase() == (int)ePhase.TRY_EQUIP_SLOT)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			int select = m_Equip_SelectSlot;
			int max = (int)eEquipSlot.Num;
			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_Equip_SelectSlot--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_Equip_SelectSlot++;
			if (m_Equip_SelectSlot < 0) m_Equip_SelectSlot = max - 1;
			if (m_Equip_SelectSlot > max - 1) m_Equip_SelectSlot = 0;
			if (select != m_Equip_SelectSlot)
			{
				SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);

				CharaEquipInfo info = chara.GetEquipData((eEquipSlot)m_Equip_SelectSlot);
				// The single price is shown only for a slot whose piece carries the buy flag.
				if (info.buy == false)
				{
					m_Chara1.shopTryInfoList.SetParamOne(0);
				}
				else
				{
					m_Chara1.shopTryInfoList.SetParamOne(GlobalParam.I.GetPriceBuy(info.Label4));
				}

				UpdateSelectTryEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}
			select = m_SelectChara;
			max = m_Chara1.GetOrderListNum();
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1)) m_SelectChara--;
			if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1)) m_SelectChara++;
			if (m_SelectChara < 0) m_SelectChara = max - 1;
			if (m_SelectChara > max - 1) m_SelectChara = 0;
			if (select != m_SelectChara)
			{
				SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
				UpdateChara(m_SelectChara, true);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
				UpdateSelectTryEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}

			if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
			{
				CharaEquipInfo ce_info = m_Chara1.GetOrderListChara(m_SelectChara).GetEquipData((eEquipSlot)m_Equip_SelectSlot);
				if (ce_info == null || ce_info.Label4 == EquipLabel.NONE) return true;
				SoundManager.I.PlaySE((int)DF.SE_OK);
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;
				UpdateSelectTryEquipInfo();
				return true;
			}
			// Start opens try-on auto-equip. TmpEquipInfo2 keeps the copy from try-on start while
			// TmpEquipInfo holds the state before auto-equip, so both A and B there can put the
			// copy from try-on start back in place.
			if (GameSystem.I.GetPad_Trigger(rPad.Start))
			{
				SoundManager.I.PlaySE((int)DF.SE_OK);
				SetPhase((int)ePhase.TRY_EQUIP_AUTO);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				for (int i = 0; i < (int)eEquipSlot.Num; i++)
				{
					chara.TmpEquipInfo2[i] = new CharaEquipInfo();
					chara.TmpEquipInfo2[i].Copy(chara.TmpEquipInfo[i]);
					chara.TmpEquipInfo[i].Copy(chara.s.EquipInfo[i]);
				}
				// Candidates are owned pieces plus shop pieces without a puzzle cost, for every
				// slot this character can equip.
				CreateTryAutoEquipList(chara);
				m_AutoEquip.Initialize(chara, m_AutoEquipList);
				m_Chara1.charaList.SetLRActive(false);
				m_Chara1.equipInfo.EndAnimation();
				m_SelectEquipMenu = 0;
				UpdateMenu_AutoEquip();
				m_AutoEquip.SetAutoEquip((eAutoEquip)m_SelectEquipMenu);
				m_Chara1.commandEquip.StartMainAnimation(4);
				m_Chara1.unitInfo5.SetParam(chara, -1, true);
				UpdateCharaTmpCheck(m_SelectChara);
				SetAllTryMoney();
				KeyAnnounceUpdate();
				return true;
			}
			// RS_P puts this character back to its state at try-on start. For each slot whose
			// owned copy of the saved piece differs from the worn one, the saved piece is looked
			// up; if num6 is not above equip_num4, it is taken off the first player that
			// EquipRemove can free. The saved equipment is then copied back.
			if (GameSystem.I.GetPad_Trigger(rPad.RS_P))
			{
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				if (IsTryChange(chara) == false) return true;
				SoundManager.I.PlaySE((int)DF.SE_OK);
				for (int i = 0; i < (int)eEquipSlot.Num; i++)
				{
					ItemInfo item = GlobalParam.I.GetHaveInfo(chara.TmpEquipInfo[i]);
					if (item != null && item.Equals(chara.s.EquipInfo[i]) == false)
					{
						GlobalParam.I.SetEqipNum(item);
						if (item.num6 <= item.equip_num4)
						{
							for (int j = 0; j < GlobalParam.I.PlayerList.Count; j++)
							{
								if (EquipRemove(GlobalParam.I.PlayerList[j], item) == true)
								{
									break;
								}
							}
						}
					}
					chara.s.EquipInfo[i].Copy(chara.TmpEquipInfo[i]);
				}
				chara.SetEquipRuneList();
				UpdateChara(m_SelectChara, true);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
				UpdateSelectTryEquipInfo();
				SetAllTryMoney();
				KeyAnnounceUpdate();
				return true;
			}
			// X takes a piece off as in equipment change and then recomputes the total try-on
			// cost.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.X))
			{
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				CharaEquipInfo ce_info = chara.GetEquipData((eEquipSlot)m_Equip_SelectSlot);
				if (ce_info == null || ce_info.Label4 == EquipLabel.NONE || ce_info.Label4 == EquipLabel.EQUIP_NOWEAPON) return true;
				SoundManager.I.PlaySE(24);
				chara.s.EquipInfo[m_Equip_SelectSlot].Initialize();
				if (m_Equip_SelectSlot == (int)eEquipSlot.WEAPON)
				{
					Equip equipdb = chara.GetEquipDB(eEquipSlot.SHIELD);
					if (equipdb != null && equipdb.EquipLabel != EquipLabel.NONE && equipdb.EquipType != EquipTypeLabel.SILD)
					{
						chara.s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
					}
				}
				chara.SetEquipRuneList();
				UpdateChara(m_SelectChara, true);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
				UpdateSelectTryEquipInfo();
				SetAllTryMoney();
				KeyAnnounceUpdate();
				return true;
			}
			// A opens the try-on piece list for the slot and blocks character switching.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				SoundManager.I.PlaySE((int)DF.SE_OK);
				SetPhase((int)ePhase.TRY_EQUIP_LIST);
				InitializeTryEquipList();
				m_Chara1.charaList.SetLRActive(false);
				KeyAnnounceUpdate();
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.TRY);
				m_Chara1.shopTryInfoList.SetParamOne(0);
				UpdateMenu_Try();
				m_Chara1.commandChara.StartMainAnimation(2);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				m_Chara1.unitInfo5.SetParam(chara, -1, true);
				m_Chara1.equipInfo.EndAnimation();
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		if (GetPhase() == (int)ePhase.TRY_EQUIP_LIST)
		{
			if (m_Chara1.equipList.GetUpdateEnable() == false) return true;
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			if ((GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.U)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.D)) move = 1;
				if (move != 0)
				{
					if (m_Chara1.equipList.AddSelectPos(move, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if ((GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R)))
			{
				int move = 0;
				if (GameSystem.I.GetPad_Repeat(rPad.L)) move = -1;
				if (GameSystem.I.GetPad_Repeat(rPad.R)) move = 1;
				if (move != 0)
				{
					if (m_Chara1.equipList.AddPagePos(move, 6, true) == true)
					{
						SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}

			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				ItemInfo info = GetTryEquipListSelect();
				if (info == null) return true;
				SoundManager.I.PlaySE(22);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				// pass goes to ChangeEqipItem: set when num6 is 0 or below or not above
				// equip_num4; num6 3 with equip_num4 1 leaves it false, num6 2 with equip_num4 2
				// sets it.
				bool pass = false;
				if (info.num6 <= 0) pass = true;
				if (info.num6 <= info.equip_num4) pass = true;
				chara.ChangeEqipItem((eEquipSlot)m_Equip_SelectSlot, info, pass);
				chara.SetEquipRuneList();
				SetPhase((int)ePhase.TRY_EQUIP_SLOT);
				m_Chara1.equipList.EndAnimation();
				UpdateChara(m_SelectChara, true);
				m_Chara1.charaList.SetLRActive(true);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
				UpdateSelectTryEquipInfo();
				SetAllTryMoney();
				KeyAnnounceUpdate();
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
			{
				if (m_EquipList.Count <= 0) return true;
				SoundManager.I.PlaySE((int)DF.SE_OK);
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;
				ItemInfo pItemInfo = GetTryEquipListSelect();
				if (m_EquipList.Count > 0) m_Chara1.equipInfo.SetParam(pItemInfo, m_Equip_SelectPage);
				return true;
			}
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.TRY_EQUIP_SLOT);
				m_Chara1.equipList.EndAnimation();
				UpdateChara(m_SelectChara, true);
				m_Chara1.charaList.SetLRActive(true);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
				UpdateSelectTryEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		if (GetPhase() == (int)ePhase.TRY_EQUIP_AUTO)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			int select = m_SelectEquipMenu;
			int max = (int)eAutoEquip.MAX;
			if (GameSystem.I.GetPad_Repeat(rPad.U)) m_SelectEquipMenu--;
			if (GameSystem.I.GetPad_Repeat(rPad.D)) m_SelectEquipMenu++;
			if (m_SelectEquipMenu < 0) m_SelectEquipMenu = max - 1;
			if (m_SelectEquipMenu > max - 1) m_SelectEquipMenu = 0;
			if (select != m_SelectEquipMenu)
			{
				SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
				UpdateMenu_AutoEquip();
				m_AutoEquip.SetAutoEquip((eAutoEquip)m_SelectEquipMenu);
				UpdateCharaTmpCheck(m_SelectChara);
				SetAllTryMoney();
				KeyAnnounceUpdate();
				return true;
			}
			// A keeps the auto-equip result in EquipInfo and puts the copy from try-on start back
			// into TmpEquipInfo from TmpEquipInfo2.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
			{
				SoundManager.I.PlaySE(22);
				SetPhase((int)ePhase.TRY_EQUIP_SLOT);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				for (int i = 0; i < (int)eEquipSlot.Num; i++)
				{
					chara.TmpEquipInfo[i].Copy(chara.TmpEquipInfo2[i]);
				}
				m_Chara1.commandEquip.EndMainAnimation(4);
				UpdateSelectTryEquipInfo();
				m_Chara1.charaList.SetLRActive(true);
				UpdateChara(m_SelectChara, true);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
				SetAllTryMoney();
				KeyAnnounceUpdate();
				return true;
			}
			// B first restores the state before auto-equip from TmpEquipInfo, then puts the copy
			// from try-on start back from TmpEquipInfo2.
			if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
			{
				SoundManager.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.TRY_EQUIP_SLOT);
				CharaInfo chara = m_Chara1.GetOrderListChara(m_SelectChara);
				for (int i = 0; i < (int)eEquipSlot.Num; i++)
				{
					chara.s.EquipInfo[i].Copy(chara.TmpEquipInfo[i]);
					chara.TmpEquipInfo[i].Copy(chara.TmpEquipInfo2[i]);
				}
				chara.SetEquipRuneList();
				m_Chara1.commandEquip.EndMainAnimation(4);
				UpdateSelectTryEquipInfo();
				m_Chara1.charaList.SetLRActive(true);
				UpdateChara(m_SelectChara, true);
				m_Chara1.unitInfo5.SetParam(chara, m_Equip_SelectSlot, true);
				SetAllTryMoney();
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		// Waits for the purchase dialog to close. Result 0 buys and result 1 returns to TRY; any
		// other value leaves the phase unchanged for the next frame.
		if (GetPhase() == (int)ePhase.TRY_EQUIP_DIALOG)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			if (UIDialogTraining.I.GetActive()) return true;
			int ret = UIDialogTraining.I.GetSelectPos();
			if (ret == 0)
			{
				int money = GetAllTryMoney();
				if (money > 0)
				{
					SoundManager.I.PlaySE(34);
				}
				else
				{
					SoundManager.I.PlaySE(22);
				}
				// Charges the total of every flagged slot: two flagged pieces at 300 and 150 take
				// 450.
				GlobalParam.I.AddMony(-money);
				m_Top.moneyWindow.SetParam(GlobalParam.I.s.Mony);
				for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
				{
					CharaInfo info = GlobalParam.I.PlayerList[i];
					if (info != null && info.s.NpcFlag == false && info.s.GuestFlag == false)
					{
						for (int j = 0; j < (int)eEquipSlot.Num; j++)
						{
							// Each flagged slot adds one copy of its piece to the inventory, and
							// the flag is cleared so it is not charged again.
							if (info.s.EquipInfo[j].buy == true)
							{
								GlobalParam.I.AddHave(info.s.EquipInfo[j].Label4, 1, RuneLabel.NONE, RuneLabel.NONE);
								info.s.EquipInfo[j].buy = false;
							}
							// The copy is refreshed from the paid state, so leaving try-on no
							// longer reverts these pieces.
							info.TmpEquipInfo[j].Copy(info.s.EquipInfo[j]);
						}
					}
				}
				SetAllTryMoney();
				UpdateChara(m_SelectChara, true);
				UpdateMenu_Try();
				SetPhase((int)ePhase.TRY);
				KeyAnnounceUpdate();
			}
			else if (ret == 1)
			{
				SetPhase((int)ePhase.TRY);
				KeyAnnounceUpdate();
			}
			return true;
		}
		// Waits for the leave-confirmation dialog: 0 leaves try-on and restores the saved
		// equipment, 1 returns to TRY.
		if (GetPhase() == (int)ePhase.TRY_BACK_DIALOG)
		{
			if (GameSystem.I.FuncLaungageChange() == true) return true;
			if (UIDialogCommon.I.GetActive()) return true;
			int ret = UIDialogCommon.I.GetSelectPos();
			if (ret == 0)
			{
				SetPhase((int)ePhase.TOP);
				PhaseEnd_Try();
			}
			else if (ret == 1)
			{
				SetPhase((int)ePhase.TRY);
				KeyAnnounceUpdate();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears the single price, then, only in TRY_EQUIP_SLOT, shows or closes equipInfo for the
	/// selected slot and shows that slot's buy price when its buy flag is set.
	/// </summary>
	private void UpdateSelectTryEquipInfo()
	{
		m_Chara1.shopTryInfoList.SetParamOne(0);
		if (GetPhase() == (int)ePhase.TRY_EQUIP_SLOT)
		{
			CharaEquipInfo ce_info = m_Chara1.GetOrderListChara(m_SelectChara).GetEquipData((eEquipSlot)m_Equip_SelectSlot);
			if (ce_info == null || ce_info.Label4 == EquipLabel.NONE)
			{
				m_Chara1.equipInfo.EndAnimation();
			}
			else
			{
				m_Chara1.equipInfo.StartAnimation();
				m_Chara1.equipInfo.SetParam(ce_info, m_Equip_SelectPage);
			}
			if (ce_info.buy == true)
			{
				m_Chara1.shopTryInfoList.SetParamOne(GlobalParam.I.GetPriceBuy(ce_info.Label4));
			}
		}
	}
	/// <summary>
	/// True when some player slot differs from the copy in TmpEquipInfo (NPCs and guests skipped).
	/// The weapon slot treats NONE and EQUIP_NOWEAPON as the same, in either direction, so swapping
	/// between them does not count as a change.
	/// </summary>
	private bool GetTryEquipChange()
	{
		for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
		{
			CharaInfo info = GlobalParam.I.PlayerList[i];
			if (info != null && info.s.NpcFlag == false && info.s.GuestFlag == false)
			{
				for (int j = 0; j < (int)eEquipSlot.Num; j++)
				{
					if (!info.TmpEquipInfo[j].Equals(info.s.EquipInfo[j]))
					{
						if (j == (int)eEquipSlot.WEAPON
							&& info.TmpEquipInfo[j].Label4 == EquipLabel.NONE
							&& info.s.EquipInfo[j].Label4 == EquipLabel.EQUIP_NOWEAPON)
						{
						}
						else if (j == (int)eEquipSlot.WEAPON
							&& info.TmpEquipInfo[j].Label4 == EquipLabel.EQUIP_NOWEAPON
							&& info.s.EquipInfo[j].Label4 == EquipLabel.NONE)
						{
						}
						else
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Fills the two try-on rows; the buy row is enabled only while GetTryEquipChange is true.
	/// </summary>
	private void UpdateMenu_Try()
	{
		m_Chara1.commandChara.SetMainParam(m_Equip_SelectMenu, 0, SystemTextLabel.TXT_COMMAND_SHOP_TRY_MANUAL, true, true, false, false);
		m_Chara1.commandChara.SetMainParam(m_Equip_SelectMenu, 1, SystemTextLabel.TXT_COMMAND_SHOP_TRY_BUY, GetTryEquipChange());
	}
	/// <summary>
	/// Total buy price of every slot with the buy flag across all players that are neither NPC nor
	/// guest, from GetPriceBuy for each piece's label.
	/// </summary>
	private int GetAllTryMoney()
	{
		int money = 0;
		for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
		{
			CharaInfo info = GlobalParam.I.PlayerList[i];
			if (info != null && info.s.NpcFlag == false && info.s.GuestFlag == false)
			{
				for (int j = 0; j < (int)eEquipSlot.Num; j++)
				{
					if (info.s.EquipInfo[j].buy == true)
					{
						money += GlobalParam.I.GetPriceBuy(info.s.EquipInfo[j].Label4);
					}
				}
			}
		}
		return money;
	}
	/// <summary>
	/// Shows the total from GetAllTryMoney in shopTryInfoList.
	/// </summary>
	private void SetAllTryMoney()
	{
		int money = GetAllTryMoney();
		m_Chara1.shopTryInfoList.SetParamAll(money);
	}

	/// <summary>
	/// Builds the auto-equip candidates for a character with no slot filter: every owned piece it
	/// can equip (money 0), then each equippable shop piece with no puzzle cost not already listed
	/// (money = buy price).
	/// </summary>
	private void CreateTryAutoEquipList(CharaInfo pChara)
	{
		m_AutoEquipList.Clear();
		for (int i = 0; i < GlobalParam.I.s.HaveList.Count; i++)
		{
			ItemInfo item = GlobalParam.I.s.HaveList[i];
			if (item.equip != EquipLabel.NONE)
			{
				Equip data_now = ExcelDBController.GetData(item.equip);
				if (pChara.CheckEquip(data_now) == true)
				{
					item.money = 0;
					m_AutoEquipList.AddEx(item);
				}
			}
		}
		for (int i = 0; i < GlobalParam.I.s.ShopList.Count; i++)
		{
			ItemInfo item = GlobalParam.I.s.ShopList[i];
			if (item != null
				&& item.equip != EquipLabel.NONE
				&& GlobalParam.I.GetPuzzle(item, false) <= 0
				&& GetTryAutoEquipNo(item) == -1
				)
			{
				Equip data_now = ExcelDBController.GetData(item.equip);
				if (pChara.CheckEquip(data_now) == true)
				{
					item.money = GlobalParam.I.GetPrice(item, false);
					m_AutoEquipList.AddEx(item);
				}
			}
		}

	}
	/// <summary>
	/// Linear search of m_AutoEquipList with Equals; returns the first match's index or -1.
	/// </summary>
	private int GetTryAutoEquipNo(ItemInfo pItemInfo)
	{
		for (int i = 0; i < m_AutoEquipList.Count; i++)
		{
			if (m_AutoEquipList[i].Equals(pItemInfo)) return i;
		}
		return -1;
	}

	/// <summary>
	/// True when the character's equipment differs from its TmpEquipInfo copy in any slot; false
	/// for null, NPC or guest characters.
	/// </summary>
	private bool IsTryChange(CharaInfo pChara)
	{
		if (pChara == null) return false;
		if (pChara.s.NpcFlag == true) return false;
		if (pChara.s.GuestFlag == true) return false;
		for (int i = 0; i < (int)eEquipSlot.Num; i++)
		{
			if (pChara.TmpEquipInfo[i].Equals(pChara.s.EquipInfo[i]) == false) return true;
		}
		return false;
	}

	/// <summary>
	/// Takes the given piece off one character: at the first non-empty slot holding an equal piece
	/// whose saved copy does not also hold it, the slot is cleared. A cleared weapon slot also
	/// clears a non-shield piece from the shield slot, and the rune list is rebuilt. Returns true
	/// only when a slot was cleared.
	/// </summary>
	private bool EquipRemove(CharaInfo pChara, ItemInfo pItemInfo)
	{
		if (pChara == null || pItemInfo == null || pItemInfo.equip == EquipLabel.NONE) return false;
		for (int i = 0; i < (int)eEquipSlot.Num; i++)
		{
			if (pChara.s.EquipInfo[i].Label4 != EquipLabel.NONE)
			{
				if (pItemInfo.Equals(pChara.s.EquipInfo[i]))
				{
					ItemInfo item = GlobalParam.I.GetHaveInfo(pChara.TmpEquipInfo[i]);
					if (item == null || item.Equals(pChara.s.EquipInfo[i]) == false)
					{
						pChara.s.EquipInfo[i].Initialize();
						if (i == (int)eEquipSlot.WEAPON)
						{
							Equip equipdb = pChara.GetEquipDB(eEquipSlot.SHIELD);
							if (equipdb != null && equipdb.EquipLabel != EquipLabel.NONE && equipdb.EquipType != EquipTypeLabel.SILD)
							{
								pChara.s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
							}
						}
						pChara.SetEquipRuneList();
						return true;
					}
				}
				
			}
		}
		return false;
	}

	#region 基底内部機能
	/// <summary>
	/// Turns a phase number into its ePhase name for the base class.
	/// </summary>
	protected override string GetPhaseName(int no)
	{
		return ((ePhase)no).ToString();
	}

	/// <summary>
	/// Phase numbers given to SetPhase; each registered update group acts only on its own values.
	/// </summary>
	private enum ePhase
	{
		INIT,
		TOP,
		BUY,
		BUY_DIALOG,
		BUY_SORT,
		SELL,
		SELL_DIALOG,
		SELL_SORT,
		TRY,
		TRY_BACK_DIALOG,
		TRY_EQUIP_SLOT,
		TRY_EQUIP_LIST,
		TRY_EQUIP_AUTO,
		TRY_EQUIP_DIALOG,
		EQUIP_SLOT,
		EQUIP_LIST,
		EQUIP_AUTO,
		END,
	};

	#endregion [基底内部機能]

	#region 生成と破棄
	/// <summary>
	/// Registers the five update groups: top, buy, sell, try-on, equipment change.
	/// </summary>
	public override IEnumerator Senece_IAwake()
	{
		SceneAwake_Top();
		SceneAwake_Buy();
		SceneAwake_Sell();
		SceneAwake_Try();
		SceneAwake_Equip();
		yield break;
	}
	/// <summary>
	/// Fetches the menu panels and sort popup, reads the story type, starts the character panel and
	/// hides the sort popup, then waits for the base start to finish.
	/// </summary>
	public override IEnumerator Seq_IStart()
	{
		m_Top = Scene_WorldMap_Behaviour.R.MENU.top;
		m_Chara1 = Scene_WorldMap_Behaviour.R.MENU.chara;
		m_SortList = Scene_WorldMap_Behaviour.R.MENU.sortList;
		m_Story = GlobalParam.I.GetStoryType();
		m_Chara1.StartFunc();
		m_SortList.SetDisable();
		yield return Seq_Start_IEnd();
	}
	/// <summary>
	/// Waits for the base end, frees the bust, then drops the panel references; BustupDestroy needs
	/// m_Chara1, so it must run before the references are nulled.
	/// </summary>
	public override IEnumerator Seq_IEnd()
	{

		yield return Seq_End_IEnd();
		BustupDestroy();
		m_Top = null;
		m_Chara1 = null;
		m_SortList = null;
	}
	#endregion

	#region フェーズクエリ
	/// <summary>
	/// No phase input is handled while a fade is running.
	/// </summary>
	public override void Seq_Update()
	{
		if (Scene_System_Behaviour.R.isFade()) return;
		Seq_ListUpdate();
	}
	#endregion

	#region MENU用
	/// <summary>
	/// Fills the sort popup with six labels for the current tab and opens it at the shop list's
	/// position, preselecting the tab's current sort; the puzzle tab gets no labels.
	/// </summary>
	private void InitializeSortList()
	{
		m_SortList.Initialize();
		if (m_Category == eCategoryType.ITEM)
		{
			for (eSortTypeItem sort_type = eSortTypeItem.ID_1; sort_type < eSortTypeItem.MAX; sort_type++)
			{
				m_SortList.AddSortText(GetSortTextLabel(sort_type));
			}
		}
		if (m_Category == eCategoryType.EQUIP_1)
		{
			for (eSortTypeEquip1 sort_type = eSortTypeEquip1.ID_1; sort_type < eSortTypeEquip1.MAX; sort_type++)
			{
				m_SortList.AddSortText(GetSortTextLabel(sort_type));
			}
		}
		if (m_Category == eCategoryType.EQUIP_2)
		{
			for (eSortTypeEquip2 sort_type = eSortTypeEquip2.ID_1; sort_type < eSortTypeEquip2.MAX; sort_type++)
			{
				m_SortList.AddSortText(GetSortTextLabel(sort_type));
			}
		}
		if (m_Category == eCategoryType.RUNE)
		{
			for (eSortTypeRune sort_type = eSortTypeRune.ID_1; sort_type < eSortTypeRune.MAX; sort_type++)
			{
				m_SortList.AddSortText(GetSortTextLabel(sort_type));
			}
		}
		Vector2 pos = m_Chara1.shopItemList.GetParentPosition();
		m_SortList.Setup(m_SortType[(int)m_Category], pos);
	}

	/// <summary>
	/// Caller's OK action. The sort popup is given SortListUpdateOK instead, which saves and
	/// applies the sort before calling this.
	/// </summary>
	private System.Action m_OnSortOK;
	
	/// <summary>
	/// Called every frame in BUY_SORT and SELL_SORT to pass input to the sort popup with the
	/// caller's hint refresh, OK and back actions.
	/// </summary>
	public void SortListUpdate(
		System.Action OnKeyAnnounceUpdate,
		System.Action OnSortOK,
		System.Action OnBack)
	{
		m_OnSortOK = OnSortOK;
		m_SortList.UpdateFunc(
			OnKeyAnnounceUpdate,
			SortListUpdateOK,
			OnBack
			);
	}

	/// <summary>
	/// Takes the popup's position as the tab's sort, writes it to the matching saved field (none
	/// for PUZZLE), re-sorts m_ItemInfoList and then runs the caller's OK action.
	/// </summary>
	public void SortListUpdateOK()
	{
		m_SortType[(int)m_Category] = m_SortList.GetSelectPosition();
		if (m_Category == eCategoryType.ITEM)
		{
			GlobalParam.I.s.Sort_ShopItem = m_SortType[(int)m_Category];
		}
		if (m_Category == eCategoryType.EQUIP_1)
		{
			GlobalParam.I.s.Sort_ShopEquip1 = m_SortType[(int)m_Category];
		}
		if (m_Category == eCategoryType.EQUIP_2)
		{
			GlobalParam.I.s.Sort_ShopEquip2 = m_SortType[(int)m_Category];
		}
		if (m_Category == eCategoryType.RUNE)
		{
			GlobalParam.I.s.Sort_ShopRune = m_SortType[(int)m_Category];
		}
		SetSortType(m_SortType[(int)m_Category]);
		m_OnSortOK?.Invoke();
	}
	
	/// <summary>
	/// Text label for each sort choice; values outside the six give NONE. The four overloads map
	/// the same way.
	/// </summary>
	public SystemTextLabel GetSortTextLabel(eSortTypeItem sort_type)
	{
		switch (sort_type)
		{
			case eSortTypeItem.ID_1: return SystemTextLabel.TXT_COMMON_SORT_ID01;
			case eSortTypeItem.ID_2: return SystemTextLabel.TXT_COMMON_SORT_ID02;
			case eSortTypeItem.NAME_1: return SystemTextLabel.TXT_COMMON_SORT_NAME01;
			case eSortTypeItem.NAME_2: return SystemTextLabel.TXT_COMMON_SORT_NAME02;
			case eSortTypeItem.HAVE_1: return SystemTextLabel.TXT_COMMON_SORT_OWN01;
			case eSortTypeItem.HAVE_2: return SystemTextLabel.TXT_COMMON_SORT_OWN02;
			default: return SystemTextLabel.NONE;
		}
	}
	public SystemTextLabel GetSortTextLabel(eSortTypeEquip1 sort_type)
	{
		switch (sort_type)
		{
			case eSortTypeEquip1.ID_1: return SystemTextLabel.TXT_COMMON_SORT_ID01;
			case eSortTypeEquip1.ID_2: return SystemTextLabel.TXT_COMMON_SORT_ID02;
			case eSortTypeEquip1.NAME_1: return SystemTextLabel.TXT_COMMON_SORT_NAME01;
			case eSortTypeEquip1.NAME_2: return SystemTextLabel.TXT_COMMON_SORT_NAME02;
			case eSortTypeEquip1.HAVE_1: return SystemTextLabel.TXT_COMMON_SORT_OWN01;
			case eSortTypeEquip1.HAVE_2: return SystemTextLabel.TXT_COMMON_SORT_OWN02;
			default: return SystemTextLabel.NONE;
		}
	}
	public SystemTextLabel GetSortTextLabel(eSortTypeEquip2 sort_type)
	{
		switch (sort_type)
		{
			case eSortTypeEquip2.ID_1: return SystemTextLabel.TXT_COMMON_SORT_ID01;
			case eSortTypeEquip2.ID_2: return SystemTextLabel.TXT_COMMON_SORT_ID02;
			case eSortTypeEquip2.NAME_1: return SystemTextLabel.TXT_COMMON_SORT_NAME01;
			case eSortTypeEquip2.NAME_2: return SystemTextLabel.TXT_COMMON_SORT_NAME02;
			case eSortTypeEquip2.HAVE_1: return SystemTextLabel.TXT_COMMON_SORT_OWN01;
			case eSortTypeEquip2.HAVE_2: return SystemTextLabel.TXT_COMMON_SORT_OWN02;
			default: return SystemTextLabel.NONE;
		}
	}
	public SystemTextLabel GetSortTextLabel(eSortTypeRune sort_type)
	{
		switch (sort_type)
		{
			case eSortTypeRune.ID_1: return SystemTextLabel.TXT_COMMON_SORT_ID01;
			case eSortTypeRune.ID_2: return SystemTextLabel.TXT_COMMON_SORT_ID02;
			case eSortTypeRune.NAME_1: return SystemTextLabel.TXT_COMMON_SORT_NAME01;
			case eSortTypeRune.NAME_2: return SystemTextLabel.TXT_COMMON_SORT_NAME02;
			case eSortTypeRune.HAVE_1: return SystemTextLabel.TXT_COMMON_SORT_OWN01;
			case eSortTypeRune.HAVE_2: return SystemTextLabel.TXT_COMMON_SORT_OWN02;
			default: return SystemTextLabel.NONE;
		}
	}

	//すでにセットしたアイテムについて処理を切り替える。
	public void SetSortType(int sort_type)
	{
		// Saves the sort for the current tab, puts its label on the list's X key, sorts
		// m_ItemInfoList with the tab's comparers and redraws. Odd values sort ascending and then
		// Reverse: 3 on the item tab sorts by item name and reverses it.
		m_SortType[(int)m_Category] = sort_type;
		if(m_Category==eCategoryType.ITEM)
		{
			m_Chara1.shopItemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeItem)m_SortType[(int)m_Category]));
			if (m_SortType[(int)m_Category] == 0) m_ItemInfoList.Sort(MCompare.ItemInfoItemID);
			if (m_SortType[(int)m_Category] == 1) { m_ItemInfoList.Sort(MCompare.ItemInfoItemID); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 2) m_ItemInfoList.Sort(MCompare.ItemInfoItemName);
			if (m_SortType[(int)m_Category] == 3) { m_ItemInfoList.Sort(MCompare.ItemInfoItemName); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 4) m_ItemInfoList.Sort(MCompare.ItemInfoItemOwned);
			if (m_SortType[(int)m_Category] == 5) { m_ItemInfoList.Sort(MCompare.ItemInfoItemOwned); m_ItemInfoList.Reverse(); }
		}
		else
		if (m_Category == eCategoryType.EQUIP_1)
		{
			m_Chara1.shopItemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeEquip1)m_SortType[(int)m_Category]));
			if (m_SortType[(int)m_Category] == 0) m_ItemInfoList.Sort(MCompare.ItemInfoEquipID);
			if (m_SortType[(int)m_Category] == 1) { m_ItemInfoList.Sort(MCompare.ItemInfoEquipID); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 2) m_ItemInfoList.Sort(MCompare.ItemInfoEquipName);
			if (m_SortType[(int)m_Category] == 3) { m_ItemInfoList.Sort(MCompare.ItemInfoEquipName); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 4) m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned);
			if (m_SortType[(int)m_Category] == 5) { m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned); m_ItemInfoList.Reverse(); }
		}
		else
		if (m_Category == eCategoryType.EQUIP_2)
		{
			m_Chara1.shopItemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeEquip2)m_SortType[(int)m_Category]));
			if (m_SortType[(int)m_Category] == 0) m_ItemInfoList.Sort(MCompare.ItemInfoEquipID);
			if (m_SortType[(int)m_Category] == 1) { m_ItemInfoList.Sort(MCompare.ItemInfoEquipID); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 2) m_ItemInfoList.Sort(MCompare.ItemInfoEquipName);
			if (m_SortType[(int)m_Category] == 3) { m_ItemInfoList.Sort(MCompare.ItemInfoEquipName); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 4) m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned);
			if (m_SortType[(int)m_Category] == 5) { m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned); m_ItemInfoList.Reverse(); }
		}
		else
		if (m_Category == eCategoryType.RUNE)
		{
			m_Chara1.shopItemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeRune)m_SortType[(int)m_Category]));
			if (m_SortType[(int)m_Category] == 0) m_ItemInfoList.Sort(MCompare.ItemInfoRuneID);
			if (m_SortType[(int)m_Category] == 1) { m_ItemInfoList.Sort(MCompare.ItemInfoRuneID); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 2) m_ItemInfoList.Sort(MCompare.ItemInfoRuneName);
			if (m_SortType[(int)m_Category] == 3) { m_ItemInfoList.Sort(MCompare.ItemInfoRuneName); m_ItemInfoList.Reverse(); }
			if (m_SortType[(int)m_Category] == 4) m_ItemInfoList.Sort(MCompare.ItemInfoRuneOwned);
			if (m_SortType[(int)m_Category] == 5) { m_ItemInfoList.Sort(MCompare.ItemInfoRuneOwned); m_ItemInfoList.Reverse(); }
		}else
		if(m_Category==eCategoryType.PUZZLE)
		{
			// The puzzle tab hides the sort key and keeps the order in which the entries were
			// added.
			m_Chara1.shopItemList.DisableSortKey();
			//なし
		}
	    // Redraw so the rows match the new order; CreateBuyList and CreateSellList then set the
	    // length.
	    m_Chara1.shopItemList.Redraw();
	}

	#endregion
}
