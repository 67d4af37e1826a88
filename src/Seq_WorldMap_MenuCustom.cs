/*
 * Runs the world-map customise menu as a phase machine with four modes: a top command list, and
 * upgrade, dismantle and transfer screens that rebuild runed equipment in GlobalParam's have list.
 * Senece_IAwake registers an announce and update handler per mode, Seq_IStart binds the shared UI
 * objects, and Seq_Update runs the phase list unless a fade is active. Each PhaseUpdate_* acts
 * only on its own ePhase values, moving between a slot screen, a scrolling equipment or rune list,
 * a sort popup and a confirm dialog. Upgrade and transfer share the m_Upgrade_* lists, tabs, page
 * and rune arrays, so each PhaseStart_* resets them on entry.
 */
using System.Collections;
using UnityEngine;
using lorriMex;

/// <summary>
/// Every SetPhase call in this class passes an ePhase cast to int, and GetPhaseName turns that int
/// back into the enum name.
/// </summary>
public class Seq_WorldMap_MenuCustom : lorriMex.SeqBase
{
	#region List Define

	/// <summary>
	/// TOP is the command list. UPGRADE, DISMANTLE and TRANSFER are each mode's main screen, and
	/// the suffixed values are sub-states entered from that screen. END is set after the top menu
	/// hands control away.
	/// </summary>
	private enum ePhase
	{
		INIT,
		TOP,
		UPGRADE,
		UPGRADE_EQUIP_LIST,
		UPGRADE_EQUIP_SORT,
		UPGRADE_RUNE_LIST,
		UPGRADE_RUNE_SORT,
		UPGRADE_DIALOG,
		DISMANTLE,
		DISMANTLE_SORT,
		DISMANTLE_DIALOG1,
		DISMANTLE_DIALOG2,
		TRANSFER,
		TRANSFER_EQUIP_LIST,
		TRANSFER_EQUIP_SORT,
		TRANSFER_RUNE_LIST,
		TRANSFER_RUNE_SORT,
		TRANSFER_DIALOG,
		END,
	}

	#endregion List Define

	#region Param

	/// <summary>
	/// Sub-filter per tab, indexed by m_Dismantle_Category (0 weapons, 1 armour). Value 0 is the
	/// ALL icon and higher values select one equipment type, so each tab keeps its own filter while
	/// the other tab is shown.
	/// </summary>
	private int[] m_Dismantle_ListCategory = new int[2];
	/// <summary>
	/// Filter counts per tab, set to 10 and 8 in InitializeDismantleList. These match the icons
	/// added in SetDismantleListCategory (ALL plus 9 weapon types, ALL plus 7 armour types) and
	/// bound the L2/R2 wrap.
	/// </summary>
	private int[] m_Dismantle_ListCategoryMax = new int[2];
	/// <summary>
	/// Rows of the dismantle list, rebuilt by CreateDismantleList. The scroll list's row and
	/// selection indexes point straight into it, so it must be rebuilt before any redraw that
	/// follows an inventory change.
	/// </summary>
	private System.Collections.Generic.List<CustomEquipInfo> m_Dismantle_ItemInfoList = new System.Collections.Generic.List<CustomEquipInfo>(16);
	/// <summary>
	/// Active dismantle tab, 0 for weapons and 1 for armour. CheckDismantle, the filter arrays and
	/// the key help all read it.
	/// </summary>
	private int m_Dismantle_Category = 0;
	/// <summary>
	/// Current dismantle sort, held with the eSortTypeRune values and persisted as an int in
	/// GlobalParam.s.Sort_Dismantle.
	/// </summary>
	private eSortTypeRune m_Dismantle_Sort = 0;
	/// <summary>
	/// Callback saved by DismantleSortListUpdate and run after a confirmed sort. The caller passes
	/// a lambda that returns the phase to DISMANTLE.
	/// </summary>
	private System.Action m_OnDismantleSortOK = null;
	/// <summary>
	/// Info panel page for the selected dismantle row. Y toggles it between 0 and 1, and
	/// PhaseStart_Dismantle resets it to 0.
	/// </summary>
	private int m_Dismantle_EquipPage = 0;
	/// <summary>
	/// Top command index: 0 upgrade, 1 dismantle, 2 transfer. It wraps within 0..2.
	/// </summary>
	private int m_SelectMenu = 0;
	/// <summary>
	/// Sort order per equipment tab, shared by upgrade and transfer. InitializeUpgradeEquipList
	/// fills it from the upgrade fields of GlobalParam.s and InitializeTransferEquipList fills it
	/// from the transfer fields.
	/// </summary>
	private int[] m_Upgrade_EquipSortType = new int[2];
	/// <summary>
	/// Sub-filter per equipment tab for upgrade and transfer, with the same meaning as
	/// m_Dismantle_ListCategory. Both list initialisers reset it to ALL.
	/// </summary>
	private int[] m_Upgrade_EquipListCategory = new int[2];
	/// <summary>
	/// Filter counts 10 and 8 per tab, used as the L2/R2 wrap bound in both the upgrade and
	/// transfer equipment lists.
	/// </summary>
	private int[] m_Upgrade_EquipListCategoryMax = new int[2];
	/// <summary>
	/// Equipment rows for both the upgrade and transfer lists. The capacity of 256 only pre-sizes
	/// the list.
	/// </summary>
	private System.Collections.Generic.List<CustomEquipInfo> m_Upgrade_ItemInfoList = new System.Collections.Generic.List<CustomEquipInfo>(256);
	/// <summary>
	/// Active equipment tab (0 weapons, 1 armour) for upgrade and transfer. It selects which sort
	/// entry, filter and sort labels apply.
	/// </summary>
	private int m_Upgrade_EquipCategory = 0;
	/// <summary>
	/// Highlighted transfer row. Its int value indexes m_Custom.transformSlot, and EQUIP1 or EQUIP2
	/// also decides which rune rule CheckTransferEquip applies while the list is built.
	/// </summary>
	private eTransferSlot m_Transfer_SelectSlot = eTransferSlot.EQUIP1;
	/// <summary>
	/// Source equipment whose runes are moved; null until chosen. Clearing it also clears the
	/// destination and every placed rune.
	/// </summary>
	private CustomEquipInfo m_Transfer_Equip1 = null;
	/// <summary>
	/// Destination equipment. It can only be chosen once a source exists, and only runeless items
	/// reach its list.
	/// </summary>
	private CustomEquipInfo m_Transfer_Equip2 = null;
	/// <summary>
	/// After-sort callback shared by the upgrade and transfer equipment sort popups.
	/// </summary>
	private System.Action m_OnUpGradeEquipSortOK = null;
	/// <summary>
	/// Rune list sort, loaded from Sort_UpgradeRune or Sort_TransferRune depending on which mode
	/// opened the rune list.
	/// </summary>
	private eSortTypeRune m_Upgrade_RuneSort = 0;
	/// <summary>
	/// Rune list filter. ALL shows every owned rune; any other value limits the list to one
	/// RuneTypeLabel.
	/// </summary>
	private eRuneCategory m_Upgrade_RuneListCategory = 0;
	/// <summary>
	/// Wrap bound for rune filter cycling, reset to eRuneCategory.MAX by both rune list
	/// initialisers.
	/// </summary>
	private eRuneCategory m_Upgrade_RuneListCategoryMax = eRuneCategory.MAX;
	/// <summary>
	/// Rune rows for both modes. Entries are inventory ItemInfo objects, plus, in transfer, extra
	/// entries built for the source equipment's runes.
	/// </summary>
	private System.Collections.Generic.List<ItemInfo> m_Upgrade_RuneList = new System.Collections.Generic.List<ItemInfo>(512);
	private System.Action m_OnUpgradeRuneSortOK = null;
	/// <summary>
	/// Runes already on the target item. Index 0 comes from the equipment data's Exprm[0]; indexes
	/// 1 and 2 come from the item's e_rune1 and e_rune2. A rune row accepts a new rune only while
	/// its base entry is NONE.
	/// </summary>
	private RuneLabel[] m_Upgrade_BaseRune = new RuneLabel[3];
	/// <summary>
	/// Runes the player has placed for rune rows 1 and 2. A NONE entry keeps the base rune. In
	/// transfer, choosing the destination pre-fills entries 1 and 2 with the source's runes.
	/// </summary>
	private RuneLabel[] m_Upgrade_SetRune = new RuneLabel[3];
	/// <summary>
	/// Highlighted upgrade row. Its int value indexes m_Custom.customSlot, and BUTTON comes after
	/// the three rune rows.
	/// </summary>
	private eUpgradeSlot m_Upgrade_SelectSlot = eUpgradeSlot.EQUIP;
	/// <summary>
	/// Info panel page for upgrade and transfer. Y toggles it between 0 and 1, and each PhaseStart
	/// resets it to 0.
	/// </summary>
	private int m_Upgrade_EquipPage = 0;
	/// <summary>
	/// Equipment being upgraded. While it is null, navigation skips the rune rows and
	/// CheckUpgradeOK fails.
	/// </summary>
	private CustomEquipInfo m_Upgrade_Equip = null;
	/// <summary>
	/// Slide animations passed to m_Custom.customButton by both the upgrade and transfer screens.
	/// </summary>
	private lorriMex.eUIAnimation m_Upgrade_StartAnimation = lorriMex.eUIAnimation.MOVE_LEFT_IN;
	private lorriMex.eUIAnimation m_Upgrade_EndAnimation = lorriMex.eUIAnimation.MOVE_LEFT_OUT;

	/// <summary>
	/// UI roots taken from Scene_WorldMap_Behaviour.R.MENU in Seq_IStart and nulled in Seq_IEnd.
	/// Every phase handler dereferences them without checks.
	/// </summary>
	private WorldMap_Menu_Top m_Top;
	private WorldMap_Menu_Custom m_Custom;
	private UIScrollSortList m_SortList;

	#endregion Param

	#region Enum

	/// <summary>
	/// Weapon-tab sort choices. The popup rows are added in this order, so a popup position equals
	/// the enum value, and SetUpGradeEquipSortType tests the raw ints 0..5 in the same order.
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
	}

	/// <summary>
	/// Armour-tab sort choices in the same order as the weapon tab. A separate type lets each tab
	/// use its own GetSortTextLabel overload.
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
	}

	/// <summary>
	/// Sort choices for rune lists and the dismantle list. Each _2 value sorts with the same
	/// comparer as its _1 value and then reverses the list.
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
	/// Transfer rows in top-to-bottom order. The first five values index m_Custom.transformSlot and
	/// BUTTON is the confirm button. Cursor arithmetic relies on this order, with MAX as the wrap
	/// bound.
	/// </summary>
	public enum eTransferSlot
	{
		EQUIP1,
		EQUIP2,
		RUNE1,
		RUNE2,
		RUNE3,
		BUTTON,
		MAX,
	}

	/// <summary>
	/// Upgrade rows in top-to-bottom order. EQUIP through RUNE3 index m_Custom.customSlot, BUTTON
	/// follows, and MAX is the wrap bound for the ++/-- navigation.
	/// </summary>
	public enum eUpgradeSlot
	{
		EQUIP,
		RUNE1,
		RUNE2,
		RUNE3,
		BUTTON,
		MAX,
	}

	#endregion Enum

	#region Dismantle

	/// <summary>
	/// Prepares the dismantle list. It loads the saved sort, resets both tab filters to ALL, runs
	/// SetEqipNum on every equipment entry and sets up the scroll list with
	/// OnDismantleEquipListUpdate as row renderer. It then adds the two tab buttons and selects tab
	/// 0, which builds the rows.
	/// </summary>
	private void InitializeDismantleList()
	{
		this.m_Dismantle_Category = 0;

		// The saved sort is an int and is cast back to the enum so SetDismantleSortType can
		// compare it against named values.
		this.m_Dismantle_Sort = (eSortTypeRune)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_Dismantle;

		this.m_Dismantle_ListCategory[0] = 0;
		this.m_Dismantle_ListCategory[1] = 0;
		this.m_Dismantle_ListCategoryMax[0] = 10;
		this.m_Dismantle_ListCategoryMax[1] = 8;

		// SetEqipNum runs on each equipment entry of the have list before any row is built. The
		// same loop runs again when a dismantle result dialog closes.
		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip != EquipLabel.NONE)
			{
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
			}
		}

		// The renderer registered here reads m_Dismantle_ItemInfoList, so that list must already
		// match the scroll list's size whenever it redraws.
		m_Custom.customList.Setup(0, OnDismantleEquipListUpdate, true);
		m_Custom.customList.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);
		m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_EQUIP);
		m_Custom.customList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM);
		m_Custom.customList.StartAnimation(false);
		// Two tabs, weapon then armour, so button index 0 and 1 line up with m_Dismantle_Category.
		m_Custom.category.Initialize(2);
		m_Custom.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_WEAPON);
		m_Custom.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ARMOR);
		m_Custom.category.StartAnimation();
		// Selecting tab 0 rebuilds the filter icons and the rows. Before this call the row list
		// still holds whatever the previous visit left.
		SetDismantleCategory(0);
	}

	/// <summary>
	/// Fills the sort popup with six labels in eSortTypeRune order, so the popup's select position
	/// can be cast straight back to eSortTypeRune. The popup opens on the saved choice at the
	/// list's parent position.
	/// </summary>
	private void InitializeDismantleSortList()
	{
		m_SortList.Initialize();

		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.ID_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.ID_2));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.NAME_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.NAME_2));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.HAVE_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.HAVE_2));

		var basePos = m_Custom.customList.GetParentPosition();
		m_SortList.Setup(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_Dismantle, basePos);
	}

	/// <summary>
	/// Runs on every frame of DISMANTLE_SORT. It hands input to the popup and stores OnSortOK, so
	/// on OK the popup calls DismantleSortListUpdateOK, which resorts the rows and then runs the
	/// caller's callback.
	/// </summary>
	public void DismantleSortListUpdate(System.Action OnKeyAnnounceUpdate, System.Action OnSortOK, System.Action OnBack)
	{
		m_OnDismantleSortOK = OnSortOK;
		m_SortList.UpdateFunc(OnKeyAnnounceUpdate, DismantleSortListUpdateOK, OnBack);
	}

	/// <summary>
	/// Persists the chosen position, resorts and redraws, then runs the stored callback. The rows
	/// are therefore already in the new order when the phase returns to DISMANTLE.
	/// </summary>
	public void DismantleSortListUpdateOK()
	{
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_Dismantle = m_SortList.GetSelectPosition();
		SetDismantleSortType((eSortTypeRune)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_Dismantle);
		m_OnDismantleSortOK?.Invoke();
	}

	/// <summary>
	/// Updates the X-key sort label and reorders the rows in place. Each descending order sorts
	/// with the ascending comparer and then reverses. List.Sort is not stable, so rows that compare
	/// equal may swap between sorts. MAX or any other value leaves the order as it is but still
	/// redraws.
	/// </summary>
	public void SetDismantleSortType(eSortTypeRune sort_type)
	{
		m_Dismantle_Sort = sort_type;
		m_Custom.customList.SetSortKey(eKeyConfig.X, GetSortTextLabel(m_Dismantle_Sort));
		// Zero is ID_1, the ascending ID order.
		if (m_Dismantle_Sort == 0)
		{
			this.m_Dismantle_ItemInfoList.Sort(MCompare.UpgradeEquipID);
		}
		if (m_Dismantle_Sort == eSortTypeRune.ID_2)
		{
			this.m_Dismantle_ItemInfoList.Sort(MCompare.UpgradeEquipID);
			this.m_Dismantle_ItemInfoList.Reverse();
		}
		if (m_Dismantle_Sort == eSortTypeRune.NAME_1)
		{
			this.m_Dismantle_ItemInfoList.Sort(MCompare.UpgradeEquipName);
		}
		if (m_Dismantle_Sort == eSortTypeRune.NAME_2)
		{
			this.m_Dismantle_ItemInfoList.Sort(MCompare.UpgradeEquipName);
			this.m_Dismantle_ItemInfoList.Reverse();
		}
		if (m_Dismantle_Sort == eSortTypeRune.HAVE_1)
		{
			this.m_Dismantle_ItemInfoList.Sort(MCompare.UpgradeEquipOwned);
		}
		if (m_Dismantle_Sort == eSortTypeRune.HAVE_2)
		{
			this.m_Dismantle_ItemInfoList.Sort(MCompare.UpgradeEquipOwned);
			this.m_Dismantle_ItemInfoList.Reverse();
		}
		m_Custom.customList.Redraw();
	}

	/// <summary>
	/// Switches tab, highlights its button and rebuilds the rows with the filter that tab last
	/// used, e.g. returning to weapons after visiting armour restores the weapon filter.
	/// </summary>
	private void SetDismantleCategory(int categoty)
	{
		m_Dismantle_Category = categoty;
		m_Custom.category.SetButtonActive(m_Dismantle_Category);
		SetDismantleListCategory(m_Dismantle_ListCategory[m_Dismantle_Category]);
	}

	/// <summary>
	/// Stores the filter for the current tab, rebuilds the filter icons and window title, then
	/// regenerates the rows. CheckDismantle reads the stored filter, so it must be written before
	/// CreateDismantleList runs.
	/// </summary>
	private void SetDismantleListCategory(int list_categoty)
	{
		m_Dismantle_ListCategory[m_Dismantle_Category] = list_categoty;

		m_Custom.customList.InitCategory();
		if (m_Dismantle_Category == 0)
		{
			// Icon order fixes the filter meaning: 0 is ALL, then 1..9 in the order CheckDismantle
			// tests weapon types.
			m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_KNIFE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_ONESWORD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_TWOSWORD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_STAFF);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_MACE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_GLOVE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SPEAR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_BOW);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_GUN);

			if (m_Dismantle_ListCategory[m_Dismantle_Category] == 0)
			{
				m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_WEAPON);
			}

			// For a non-zero filter the title comes from the equipment type data. The index is
			// turned into a numeric string and parsed, so filter 3 reads EquipTypeLabel value 3.
			if (m_Dismantle_ListCategory[m_Dismantle_Category] != 0)
			{
				var paramEquipType = System.Enum.Parse(typeof(EquipTypeLabel), m_Dismantle_ListCategory[m_Dismantle_Category].ToString());
				var data = ExcelDBController.GetData((EquipTypeLabel)paramEquipType);
				m_Custom.customList.SetWindowText(data.ListLabelName);
			}
		}
		if (m_Dismantle_Category == 1)
		{
			m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SHIELD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_CLOTH);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_LIGHTARMOR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_HEAVYARMOR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_HELM);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_RING);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SHOES);

			if (m_Dismantle_ListCategory[m_Dismantle_Category] == 0)
			{
				m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ARMOR);
			}

			if (m_Dismantle_ListCategory[m_Dismantle_Category] != 0)
			{
				// Armour filters are offset by 9 before parsing, so filter 1 reads EquipTypeLabel
				// value 10 and filter 7 reads value 16.
				var paramEquipType = System.Enum.Parse(typeof(EquipTypeLabel), (m_Dismantle_ListCategory[m_Dismantle_Category] + 9).ToString());
				var data = ExcelDBController.GetData((EquipTypeLabel)paramEquipType);
				m_Custom.customList.SetWindowText(data.ListLabelName);
			}
		}

		// Icons are committed before the selection is marked, and the rows are built last so they
		// use the filter just stored.
		m_Custom.customList.SetCategory();
		m_Custom.customList.SetCategorySelect(m_Dismantle_ListCategory[m_Dismantle_Category]);
		CreateDismantleList();
	}

	/// <summary>
	/// Rebuilds the rows from two sources. The first is inventory entries with positive num6 and
	/// positive GetSubEquipHave; the second is items in the first four equipment slots of each
	/// party character, tagged with that character. Both sources pass through CheckDismantle, then
	/// the current sort is applied and the scroll list is resized with its position reset.
	/// </summary>
	private void CreateDismantleList()
	{
		m_Dismantle_ItemInfoList.Clear();
		ItemInfo iteminfo = null;

		// サブ装備がない（svwpアイテムなど） 表示しない
		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			iteminfo = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i];
			if ((iteminfo != null) && (iteminfo.equip != EquipLabel.NONE) && (iteminfo.num6 > 0) && (iteminfo.GetSubEquipHave() > 0))
			{
				// リストに加える前チェック
				if (CheckDismantle(iteminfo))
				{
					// プレイヤーの持ち物
					lorriMex.RLib.AddEx(m_Dismantle_ItemInfoList, new CustomEquipInfo(iteminfo));
				}
			}
		}

		// Each worn item is resolved in the have list with GetHaveInfo, and a null result is
		// skipped. Slots holding NONE or EQUIP_NOWEAPON are not looked up.
		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++)
		{
			CharaInfo player = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i];
			for (int j = 0; j < 4; j++)
			{
				if ((player.s.EquipInfo[j].Label4 != EquipLabel.NONE) && (player.s.EquipInfo[j].Label4 != EquipLabel.EQUIP_NOWEAPON))
				{
					// キャラに装備されている装備を
					iteminfo = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo(player.s.EquipInfo[j]);
					if (iteminfo != null)
					{
						// リストに加える前チェック
						if (CheckDismantle(iteminfo))
						{
							var equip_info = new CustomEquipInfo(iteminfo, player);
							lorriMex.RLib.AddEx(m_Dismantle_ItemInfoList, equip_info);
						}
					}
				}
			}
		}

		// The rows are sorted before SetListMaxToInitPos, so row indexes match the order the
		// renderer will draw.
		SetDismantleSortType(m_Dismantle_Sort);
		// With no rows, nothing is selected and the renderer never refreshes the info panel, so
		// the panel is hidden here.
		if (m_Dismantle_ItemInfoList.Count <= 0)
		{
			m_Custom.equipInfo.EndAnimation();
		}
		m_Custom.customList.SetListMaxToInitPos(m_Dismantle_ItemInfoList.Count);
	}

	/// <summary>
	/// 分解できるかチェック
	/// </summary>
	private bool CheckDismantle(ItemInfo pItemInfo)
	{
		if (pItemInfo == null)
		{
			return false;
		}

		if (pItemInfo.equip == EquipLabel.NONE)
		{
			return false;
		}

		var equip = ExcelDBController.GetData(pItemInfo.equip);
		if (equip.Rare)
		{
			// 称号系装備はダメ
			return false;
		}

		// Each filter test can only reject, and it applies to a single filter value, so filter 0
		// falls through every test.
		if (m_Dismantle_Category == 0)
		{
			// 武器
			if (equip.EquipSlot != eEquipSlot.WEAPON)
			{
				return false;
			}

			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 1) && (equip.EquipType != EquipTypeLabel.NIFE))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 2) && (equip.EquipType != EquipTypeLabel.SOWD))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 3) && (equip.EquipType != EquipTypeLabel.WSWD))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 4) && (equip.EquipType != EquipTypeLabel.ROD))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 5) && (equip.EquipType != EquipTypeLabel.CLUB))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 6) && (equip.EquipType != EquipTypeLabel.FIST))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 7) && (equip.EquipType != EquipTypeLabel.SPEA))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 8) && (equip.EquipType != EquipTypeLabel.BOW))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 9) && (equip.EquipType != EquipTypeLabel.BOWGUN))
			{
				return false;
			}
		}

		if (m_Dismantle_Category == 1)
		{
			// 防具
			if (equip.EquipSlot == eEquipSlot.WEAPON)
			{
				return false;
			}

			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 1) && (equip.EquipType != EquipTypeLabel.SILD))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 2) && (equip.EquipType != EquipTypeLabel.BODY_CLOTH))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 3) && (equip.EquipType != EquipTypeLabel.BODY_LIGHT))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 4) && (equip.EquipType != EquipTypeLabel.BODY_HEAVY))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 5) && (equip.EquipType != EquipTypeLabel.ACCE_HELM))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 6) && (equip.EquipType != EquipTypeLabel.ACCE_RING))
			{
				return false;
			}
			if ((m_Dismantle_ListCategory[m_Dismantle_Category] == 7) && (equip.EquipType != EquipTypeLabel.ACCE_SHOES))
			{
				return false;
			}
		}

		// An item with neither e_rune1 nor e_rune2 has nothing to give back, so it is not listed.
		if ((pItemInfo.e_rune1 == RuneLabel.NONE) && (pItemInfo.e_rune2 == RuneLabel.NONE))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Maps the scroll list's selection into the row list. A negative or out-of-range position,
	/// including any position on an empty list, gives null; A and Y use that null to refuse.
	/// </summary>
	private CustomEquipInfo GetDismantleEquipListSelect()
	{
		int selectPos = m_Custom.customList.GetSelectPosition();
		if (selectPos < 0 || selectPos >= m_Dismantle_ItemInfoList.Count)
		{
			return null;
		}
		return m_Dismantle_ItemInfoList[selectPos];
	}

	/// <summary>
	/// Row renderer called by the scroll list with a row index, the current selection and the row
	/// component. It clears the row first so a reused component keeps no old text, then fills the
	/// name, icon and either the owned counts or the wearer's name. Drawing the selected row also
	/// refreshes the info panel.
	/// </summary>
	private void OnDismantleEquipListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;

		item.AllDisable();

		if (m_Dismantle_ItemInfoList.Count <= 0)
		{
			return;
		}

		if (_index < 0 || _index >= m_Dismantle_ItemInfoList.Count)
		{
			return;
		}

		var pItemInfo = m_Dismantle_ItemInfoList[_index].pItemInfo;
		var pCharaInfo = m_Dismantle_ItemInfoList[_index].pCharaInfo;

		var equip = ExcelDBController.GetData(pItemInfo.equip);

		// Drawing the selected row refreshes the info panel, so the redraw after a cursor move
		// updates the panel without a separate call.
		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			m_Custom.equipInfo.StartAnimation();
			m_Custom.equipInfo.SetParam(pItemInfo, m_Dismantle_EquipPage);
		}

		WrappingText.SetLanguageText(item.txtName, equip.EquipName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(pItemInfo));
		WrappingImage.SetIcon(item.iconImage, equip.IconName[0], true);

		// 装備しているキャラがいれば装備枠
		if (pCharaInfo == null)
		{
			// Inventory rows show equip_num4, drawn only when above zero, and num6. Rows tagged
			// with a character show that character's name instead of counts.
			WrappingText.SetNum(item.object02TxtNum, pItemInfo.equip_num4, SetColorLabel.COLOR_TXT_BASE, (pItemInfo.equip_num4 > 0));
			WrappingText.SetNum(item.object01TxtNum, pItemInfo.num6, SetColorLabel.COLOR_TXT_BASE);
		}
		else
		{
			WrappingText.SetLanguageText(item.object00TxtName, pCharaInfo.GetCharaName());
		}
	}

	/// <summary>
	/// Registers the announce and update handlers with no start coroutine. The mode is entered from
	/// PhaseUpdate_Top through PhaseStart_Dismantle.
	/// </summary>
	private void SceneAwake_Dismantle()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Dismantle, PhaseUpdate_Dismantle);
	}

	/// <summary>
	/// Hides the top menu widgets, resets the info page, builds the list and switches to DISMANTLE.
	/// KeyAnnounceUpdate comes last because the announce handler picks its keys by the current
	/// phase.
	/// </summary>
	private void PhaseStart_Dismantle()
	{
		m_Dismantle_EquipPage = 0;

		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CUSTOM_DISMANTLE);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(3);
		m_Top.operationInfo.EndAnimation();

		m_Custom.equipInfo.SetDisable();
		InitializeDismantleList();

		SetPhase((int)ePhase.DISMANTLE);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Undoes PhaseStart_Dismantle: restores the top title, menus and operation info, hides the
	/// list, tabs and info panel, and returns to TOP.
	/// </summary>
	private void PhaseEnd_Dismantle()
	{
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CUSTOM);
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(3);
		m_Top.operationInfo.StartAnimation();

		m_Custom.customList.EndAnimation();
		m_Custom.category.EndAnimation();
		m_Custom.equipInfo.EndAnimation();

		SetPhase((int)ePhase.TOP);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Fills the key help for whichever dismantle phase is active. A and Y show as disabled when no
	/// row is selected, and the message text depends on the tab.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Dismantle()
	{
		if (GetPhase() == (int)ePhase.DISMANTLE)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, GetDismantleEquipListSelect() != null);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, GetDismantleEquipListSelect() != null);
			if (m_Dismantle_Category == 0)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_DISMANTLE_SELECT01);
			}
			if (m_Dismantle_Category == 1)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_DISMANTLE_SELECT02);
			}

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if (GetPhase() == (int)ePhase.DISMANTLE_SORT)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// ダイアログ
		if (GetPhase() == (int)ePhase.DISMANTLE_DIALOG1)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// 結果
		if (GetPhase() == (int)ePhase.DISMANTLE_DIALOG2)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// Per-frame input for the four dismantle phases. It returns true when it handled the frame for
	/// one of them and false when the phase belongs to another mode.
	/// </summary>
	private bool PhaseUpdate_Dismantle()
	{
		// 分解選択
		if (GetPhase() == (int)ePhase.DISMANTLE)
		{
			// 操作ロック
			if (!m_Custom.customList.GetUpdateEnable())
			{
				return true;
			}

			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// リスト
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				// Press gates this block and Repeat supplies the step, so holding a direction
				// moves at the repeat rate; frames without a repeat are still consumed. If both
				// directions repeat at once, down wins because it is tested second.
				int updown = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					updown = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					updown = +1;
				}
				if (updown != 0 && m_Custom.customList.AddSelectPos(updown))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
					KeyAnnounceUpdate();
				}
				return true;
			}
			else if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				// Left and right page the list the same way. No sound plays and the key help is
				// not refreshed unless AddPagePos reports a move.
				int lr = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
				{
					lr = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
				{
					lr = +1;
				}
				if (lr != 0 && m_Custom.customList.AddPagePos(lr))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
					KeyAnnounceUpdate();
				}
				return true;
			}
			// L2 and R2 cycle the filter with wrap-around. On the weapon tab (count 10), L2 at 0
			// gives 9 and R2 at 9 gives 0; pressing both in one frame cancels out. The block does
			// not return, so the later buttons are still read this frame.
			int select_category = m_Dismantle_ListCategory[m_Dismantle_Category];
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
			{
				select_category--;
			}
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2))
			{
				select_category++;
			}
			if (select_category != m_Dismantle_ListCategory[m_Dismantle_Category])
			{
				if (select_category < 0)
				{
					select_category = m_Dismantle_ListCategoryMax[m_Dismantle_Category] - 1;
				}
				if (select_category >= m_Dismantle_ListCategoryMax[m_Dismantle_Category])
				{
					select_category = 0;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_LIST_CATE);
				SetDismantleListCategory(select_category);
				KeyAnnounceUpdate();
			}

			// カテゴリー
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L1) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R1))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CATEGORY);
				// There are two tabs, so 1 - tab flips between 0 and 1, and the new tab reuses its
				// remembered filter.
				SetDismantleCategory(1 - m_Dismantle_Category);
				KeyAnnounceUpdate();
			}

			// 決定
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				if (GetDismantleEquipListSelect() == null)
				{
					return true;
				}

				// The phase changes before the dialog opens, so the dialog phase handles the
				// following frames. The background animation started here has its end method
				// handed to the dialog as a callback.
				SetPhase((int)ePhase.DISMANTLE_DIALOG1);
				lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE, false, m_Custom.EndBGAnimation);
				lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_CUSTOM_DISMANTLE);
				lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
				lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
				m_Custom.StartBGAnimation();
				KeyAnnounceUpdate();
				return true;
			}

			// 情報
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				if (GetDismantleEquipListSelect() == null)
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
				// Flips the info page between 0 and 1 and redraws the panel for the selected row.
				m_Dismantle_EquipPage = 1 - m_Dismantle_EquipPage;
				UpdateDismantleInfo(GetDismantleEquipListSelect());
				return true;
			}

			// 並び替え
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

				// The popup is built before the phase switch, so the first DISMANTLE_SORT frame
				// finds it ready.
				InitializeDismantleSortList();
				SetPhase((int)ePhase.DISMANTLE_SORT);
				KeyAnnounceUpdate();
				return true;
			}

			// 戻る
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);

				PhaseEnd_Dismantle();
				return true;
			}
		}

		// 並び替え
		if (GetPhase() == (int)ePhase.DISMANTLE_SORT)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// The OK and back callbacks passed here both return to DISMANTLE. On OK the stored
			// callback runs only after the rows are resorted.
			DismantleSortListUpdate(
				() =>
				{
					KeyAnnounceUpdate();
				},
				() =>
				{
					SetPhase((int)ePhase.DISMANTLE);
				},
				() =>
				{
					SetPhase((int)ePhase.DISMANTLE);
				}
			);
			return true;
		}

		// ダイアログ表示中
		if (GetPhase() == (int)ePhase.DISMANTLE_DIALOG1)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// ダイアログ
			if (lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive())
			{
				return true;
			}

			// After the dialog closes, position 0 is the first button (yes) and 1 the second (no),
			// following the SetButtonText order. Any other value leaves the phase waiting in
			// DISMANTLE_DIALOG1.
			int selectPos = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
			if (selectPos == 0)
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(27);

				// 分解
				var customEquipInfo = GetDismantleEquipListSelect();

				// The wearer's slot is looked up before the inventory changes, so the match is
				// made against the item and runes exactly as they were listed.
				var slot = GetEqupSlot(customEquipInfo.pItemInfo, customEquipInfo.pCharaInfo);

				// One copy of the runed item is removed, each of its runes is added back and one
				// plain copy of the equipment is added. For example, an item with rune A and an
				// empty second slot yields one more A and one runeless item.
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(customEquipInfo.pItemInfo, -1);
				if (customEquipInfo.pItemInfo.e_rune1 != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(customEquipInfo.pItemInfo.e_rune1);
				}
				if (customEquipInfo.pItemInfo.e_rune2 != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(customEquipInfo.pItemInfo.e_rune2);
				}
				// ルーン無しの装備品に戻す
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(customEquipInfo.pItemInfo.equip);
				// If a character wore the item, that slot is reset and relabelled with the plain
				// equipment so it matches the new inventory entry, then the character's rune list
				// is rebuilt.
				if (customEquipInfo.pCharaInfo != null && slot != -1)
				{
					var equip = ExcelDBController.GetData(customEquipInfo.pItemInfo.equip);
					customEquipInfo.pCharaInfo.s.EquipInfo[slot].Initialize();
					customEquipInfo.pCharaInfo.s.EquipInfo[slot].Label4 = equip.EquipLabel;
					// ルーンリストに入れ直し
					customEquipInfo.pCharaInfo.SetEquipRuneList();
				}

				// Refreshes the top menu's counter window after the inventory change.
				m_Top.customNumWindow.SetParam();

				SetPhase((int)ePhase.DISMANTLE_DIALOG2);

				// The result dialog lists the returned runes. count keeps the rows packed, so a
				// lone e_rune2 lands in row 0.
				lorriMex.SingletonMonoBehaviour<UIDialogDismantle>.I.Initialize(SystemTextLabel.TXT_LIST_LABEL_GET, SystemTextLabel.TXT_INFO_LABEL_OWN, SystemTextLabel.TXT_BUTTON_OK, false, m_Custom.EndBGAnimation);
				var count = 0;
				if (customEquipInfo.pItemInfo.e_rune1 != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<UIDialogDismantle>.I.SetParam(count, customEquipInfo.pItemInfo.e_rune1);
					count++;
				}
				if (customEquipInfo.pItemInfo.e_rune2 != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<UIDialogDismantle>.I.SetParam(count, customEquipInfo.pItemInfo.e_rune2);
				}
				lorriMex.SingletonMonoBehaviour<UIDialogDismantle>.I.StartDialog();
				KeyAnnounceUpdate();
			}
			else if (selectPos == 1)
			{
				m_Custom.EndBGAnimation();
				SetPhase((int)ePhase.DISMANTLE);
				KeyAnnounceUpdate();
			}
			return true;
		}

		// 結果表示中
		if (GetPhase() == (int)ePhase.DISMANTLE_DIALOG2)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<UIDialogDismantle>.I.GetActive())
			{
				return true;
			}

			// 念のため数値取り直し
			for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
			{
				// Counts are refreshed for every equipment entry before the rows are rebuilt,
				// since the dismantle both removed and added entries.
				if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip != EquipLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
				}
			}

			// Rebuilding with the current filter removes the dismantled item and keeps the player
			// on the same tab and filter.
			SetDismantleListCategory(m_Dismantle_ListCategory[m_Dismantle_Category]);
			SetPhase((int)ePhase.DISMANTLE);
			KeyAnnounceUpdate();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Unwraps a row into its item; null clears the panel.
	/// </summary>
	private void UpdateDismantleInfo(CustomEquipInfo pCustomEquipInfo)
	{
		UpdateDismantleInfo(pCustomEquipInfo != null ? pCustomEquipInfo.pItemInfo : null);
	}

	/// <summary>
	/// Shows the info panel for an item on the current dismantle page, or hides it when given null.
	/// </summary>
	private void UpdateDismantleInfo(ItemInfo pIteminfo)
	{
		if (pIteminfo == null)
		{
			m_Custom.equipInfo.EndAnimation();
			return;
		}

		m_Custom.equipInfo.StartAnimation();
		m_Custom.equipInfo.SetParam(pIteminfo, m_Dismantle_EquipPage);
	}

	#endregion Dismantle

	#region Top 

	/// <summary>
	/// Top is the only mode registered with a start coroutine, SeqStart_Top.
	/// </summary>
	private void SceneAwake_Top()
	{
		RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top);
	}

	/// <summary>
	/// Resets the command cursor to 0 and shows the customise title, sub menu and counter window.
	/// The phase is set before KeyAnnounceUpdate so the TOP help is chosen.
	/// </summary>
	private IEnumerator SeqStart_Top()
	{
		m_SelectMenu = 0;
		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CUSTOM);
		SetPhase((int)ePhase.TOP);

		m_Top.UpdateMainMenu(false);
		UpdateSubMenu_Top();
		m_Top.commandMenu.SetSubCommandPos(m_Top.selectCommandMenu);
		m_Top.commandMenu.StartSubAnimation(3);
		m_Top.customNumWindow.SetParam();
		m_Top.customNumWindow.StartAnimation();

		KeyAnnounceUpdate();
		yield break;
	}

	/// <summary>
	/// Hides the sub menu and counter window, restores the main menu and hands control away through
	/// Scene_WorldMap_Behaviour.SEQ.ChangeSeq. PhaseUpdate_Top sets END right after this returns.
	/// </summary>
	private void PhaseEnd_Top()
	{
		m_Top.commandMenu.EndSubAnimation(3);
		m_Top.customNumWindow.EndAnimation();
		m_Top.UpdateMainMenu(true);
		Scene_WorldMap_Behaviour.SEQ.ChangeSeq(4, false);
	}

	/// <summary>
	/// Shows A and B with a message for the highlighted command: 0 upgrade, 1 dismantle, 2
	/// transfer.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Top()
	{
		if (GetPhase() == (int)ePhase.TOP)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			if (m_SelectMenu == 0)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_UPGRADE);
			}
			if (m_SelectMenu == 1)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_DISMANTLE);
			}
			if (m_SelectMenu == 2)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER);
			}

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// Rewrites all three sub commands with m_SelectMenu as the highlighted index. It runs again
	/// whenever the cursor moves.
	/// </summary>
	private void UpdateSubMenu_Top()
	{
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 0, SystemTextLabel.TXT_COMMAND_CUSTOM_UPGRADE, true, true, false, false, 0);
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 1, SystemTextLabel.TXT_COMMAND_CUSTOM_DISMANTLE, true, true, false, false, 0);
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 2, SystemTextLabel.TXT_COMMAND_CUSTOM_TRANSFER, true, true, false, false, 0);
	}

	/// <summary>
	/// Handles TOP. The cursor wraps between 0 and 2 (up at 0 gives 2, down at 2 gives 0), A calls
	/// the chosen mode's PhaseStart_* and B leaves the menu. Every TOP frame returns true, even
	/// with no input.
	/// </summary>
	private bool PhaseUpdate_Top()
	{
		if (GetPhase() == (int)ePhase.TOP)
		{
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			int preSelect = m_SelectMenu;
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
			{
				m_SelectMenu--;
			}
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
			{
				m_SelectMenu++;
			}

			if (m_SelectMenu < 0)
			{
				m_SelectMenu = 2;
			}
			if (m_SelectMenu > 2)
			{
				m_SelectMenu = 0;
			}
			if (preSelect != m_SelectMenu)
			{
				// SE鳴らす
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
				UpdateSubMenu_Top();
				KeyAnnounceUpdate();
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				if (m_SelectMenu == 0)
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
					PhaseStart_Upgrade();
				}
				if (m_SelectMenu == 1)
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
					PhaseStart_Dismantle();
				}
				if (m_SelectMenu == 2)
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
					PhaseStart_Transfer();
				}
				return true;
			}
			else if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				PhaseEnd_Top();
				SetPhase((int)ePhase.END);
				return true;
			}

			return true;
		}

		return false;
	}

	#endregion Top

	#region Transfer

	/// <summary>
	/// Transfer counterpart of InitializeUpgradeEquipList: the same tab and filter reset and the
	/// same renderer, OnUpgradeEquipListUpdate. The sort orders come from the Sort_TransferEquip
	/// fields instead, and rows are filtered by CheckTransferEquip.
	/// </summary>
	private void InitializeTransferEquipList()
	{
		m_Upgrade_EquipSortType[0] = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferEquip1;
		m_Upgrade_EquipSortType[1] = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferEquip2;
		m_Upgrade_EquipCategory = 0;
		m_Upgrade_EquipListCategory[0] = 0;
		m_Upgrade_EquipListCategory[1] = 0;
		m_Upgrade_EquipListCategoryMax[0] = 10;
		m_Upgrade_EquipListCategoryMax[1] = 8;

		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip != EquipLabel.NONE)
			{
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
			}
		}

		m_Custom.customList.Setup(0, OnUpgradeEquipListUpdate, true);
		m_Custom.customList.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);
		m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_EQUIP);
		m_Custom.customList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM);
		m_Custom.customList.StartAnimation(false);
		m_Custom.category.Initialize(2);
		m_Custom.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_WEAPON);
		m_Custom.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ARMOR);
		m_Custom.category.StartAnimation();
		SetTransferEquipCategory(0);
	}

	/// <summary>
	/// Reuses the upgrade popup builder, which reads m_Upgrade_EquipSortType;
	/// InitializeTransferEquipList has already loaded that array with the transfer orders.
	/// </summary>
	private void InitializeTransferEquipSortList()
	{
		InitializeUpGradeEquipSortList();
	}

	/// <summary>
	/// Same pattern as the dismantle popup; the callback is stored in the field the upgrade popup
	/// also uses.
	/// </summary>
	public void TransferEquipSortListUpdate(System.Action OnKeyAnnounceUpdate, System.Action OnSortOK, System.Action OnBack)
	{
		m_OnUpGradeEquipSortOK = OnSortOK;
		m_SortList.UpdateFunc(OnKeyAnnounceUpdate, TransferEquipSortListUpdateOK, OnBack);
	}

	/// <summary>
	/// Saves the chosen order to the transfer field for the active tab, then resorts through
	/// SetUpGradeEquipSortType, which both modes share.
	/// </summary>
	public void TransferEquipSortListUpdateOK()
	{
		m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] = m_SortList.GetSelectPosition();
		if (m_Upgrade_EquipCategory == 0)
		{
			lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferEquip1 = m_Upgrade_EquipSortType[m_Upgrade_EquipCategory];
		}
		if (m_Upgrade_EquipCategory == 1)
		{
			lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferEquip2 = m_Upgrade_EquipSortType[m_Upgrade_EquipCategory];
		}
		SetUpGradeEquipSortType(m_Upgrade_EquipSortType[m_Upgrade_EquipCategory]);
		m_OnUpGradeEquipSortOK?.Invoke();
	}

	/// <summary>
	/// Switches the transfer tab and rebuilds the rows with that tab's remembered filter.
	/// </summary>
	private void SetTransferEquipCategory(int categoty)
	{
		m_Upgrade_EquipCategory = categoty;
		m_Custom.category.SetButtonActive(m_Upgrade_EquipCategory);
		SetTransferEquipListCategory(m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory]);
	}

	/// <summary>
	/// Same icon, title and rebuild steps as SetUpgradeEquipListCategory, but the rows come from
	/// CreateTransferEquipList.
	/// </summary>
	private void SetTransferEquipListCategory(int list_categoty)
	{
		m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] = list_categoty;

		m_Custom.customList.InitCategory();
		if (m_Upgrade_EquipCategory == 0)
		{
			m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_KNIFE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_ONESWORD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_TWOSWORD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_STAFF);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_MACE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_GLOVE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SPEAR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_BOW);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_GUN);

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 0)
			{
				m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_WEAPON);
			}

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] != 0)
			{
				var paramEquipType = System.Enum.Parse(typeof(EquipTypeLabel), m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory].ToString());
				var data = ExcelDBController.GetData((EquipTypeLabel)paramEquipType);
				m_Custom.customList.SetWindowText(data.ListLabelName);
			}
		}
		if (m_Upgrade_EquipCategory == 1)
		{
			m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SHIELD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_CLOTH);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_LIGHTARMOR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_HEAVYARMOR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_HELM);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_RING);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SHOES);

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 0)
			{
				m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ARMOR);
			}

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] != 0)
			{
				// Armour filters use the same +9 offset as the other lists, e.g. filter 4 parses
				// as value 13.
				var paramEquipType = System.Enum.Parse(typeof(EquipTypeLabel), (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] + 9).ToString());
				var data = ExcelDBController.GetData((EquipTypeLabel)paramEquipType);
				m_Custom.customList.SetWindowText(data.ListLabelName);
			}
		}

		m_Custom.customList.SetCategory();
		m_Custom.customList.SetCategorySelect(m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory]);
		CreateTransferEquipList();
	}

	/// <summary>
	/// Uses the same two sources as the other equipment lists, filtered by CheckTransferEquip. Its
	/// rune test depends on whether EQUIP1 or EQUIP2 is being filled, so the same inventory gives
	/// different rows for each slot.
	/// </summary>
	private void CreateTransferEquipList()
	{
		m_Upgrade_ItemInfoList.Clear();
		ItemInfo iteminfo = null;

		// サブ装備がない（svwpアイテムなど） 表示しない
		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			iteminfo = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i];
			if ((iteminfo != null) && (iteminfo.equip != EquipLabel.NONE) && (iteminfo.num6 > 0) && (iteminfo.GetSubEquipHave() > 0))
			{
				// リストに加える前チェック
				if (CheckTransferEquip(iteminfo))
				{
					// プレイヤーの持ち物
					lorriMex.RLib.AddEx(m_Upgrade_ItemInfoList, new CustomEquipInfo(iteminfo));
				}
			}
		}

		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++)
		{
			CharaInfo player = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i];
			for (int j = 0; j < 4; j++)
			{
				if ((player.s.EquipInfo[j].Label4 != EquipLabel.NONE) && (player.s.EquipInfo[j].Label4 != EquipLabel.EQUIP_NOWEAPON))
				{
					// キャラに装備されている装備を
					iteminfo = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo(player.s.EquipInfo[j]);
					if (iteminfo != null)
					{
						// リストに加える前チェック
						if (CheckTransferEquip(iteminfo))
						{
							var equip_info = new CustomEquipInfo(iteminfo, player);
							lorriMex.RLib.AddEx(m_Upgrade_ItemInfoList, equip_info);
						}
					}
				}
			}
		}

		SetUpGradeEquipSortType(m_Upgrade_EquipSortType[m_Upgrade_EquipCategory]);
		if (m_Upgrade_ItemInfoList.Count <= 0)
		{
			m_Custom.equipInfo.EndAnimation();
		}
		m_Custom.customList.SetListMaxToInitPos(m_Upgrade_ItemInfoList.Count);
	}

	/// <summary>
	/// 転写対象チェック
	/// </summary>
	private bool CheckTransferEquip(ItemInfo pItemInfo)
	{
		if (pItemInfo == null)
		{
			return false;
		}

		var equip = ExcelDBController.GetData(pItemInfo.equip);
		if (equip.Rare)
		{
			// 称号系装備はダメ
			return false;
		}

		if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
		{
			// 転写元
			if ((pItemInfo.e_rune1 == RuneLabel.NONE) && (pItemInfo.e_rune2 == RuneLabel.NONE))
			{
				// ルーンが無いので
				return false;
			}
		}
		if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
		{
			// 転写先
			if ((pItemInfo.e_rune1 != RuneLabel.NONE) || (pItemInfo.e_rune2 != RuneLabel.NONE))
			{
				// ルーンが既に付いている
				return false;
			}
		}

		if (m_Upgrade_EquipCategory == 0)
		{
			// 武器
			if (equip.EquipSlot != eEquipSlot.WEAPON)
			{
				return false;
			}

			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 1) && (equip.EquipType != EquipTypeLabel.NIFE))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 2) && (equip.EquipType != EquipTypeLabel.SOWD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 3) && (equip.EquipType != EquipTypeLabel.WSWD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 4) && (equip.EquipType != EquipTypeLabel.ROD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 5) && (equip.EquipType != EquipTypeLabel.CLUB))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 6) && (equip.EquipType != EquipTypeLabel.FIST))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 7) && (equip.EquipType != EquipTypeLabel.SPEA))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 8) && (equip.EquipType != EquipTypeLabel.BOW))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 9) && (equip.EquipType != EquipTypeLabel.BOWGUN))
			{
				return false;
			}
		}

		if (m_Upgrade_EquipCategory == 1)
		{
			// 防具
			if (equip.EquipSlot == eEquipSlot.WEAPON)
			{
				return false;
			}

			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 1) && (equip.EquipType != EquipTypeLabel.SILD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 2) && (equip.EquipType != EquipTypeLabel.BODY_CLOTH))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 3) && (equip.EquipType != EquipTypeLabel.BODY_LIGHT))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 4) && (equip.EquipType != EquipTypeLabel.BODY_HEAVY))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 5) && (equip.EquipType != EquipTypeLabel.ACCE_HELM))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 6) && (equip.EquipType != EquipTypeLabel.ACCE_RING))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 7) && (equip.EquipType != EquipTypeLabel.ACCE_SHOES))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Sets up the rune list with the saved transfer rune sort and filter ALL, using
	/// OnTransferRuneListUpdate as the renderer.
	/// </summary>
	private void InitializeTransferRuneList()
	{
		m_Upgrade_RuneSort = (eSortTypeRune)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferRune;
		m_Upgrade_RuneListCategory = eRuneCategory.ALL;
		m_Upgrade_RuneListCategoryMax = eRuneCategory.MAX;

		m_Custom.customList.Setup(0, OnTransferRuneListUpdate, true);
		m_Custom.customList.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);
		m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RUNE);
		m_Custom.customList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN);
		m_Custom.customList.StartAnimation(false);

		SetTransferRuneListCategory(m_Upgrade_RuneListCategory);
	}

	/// <summary>
	/// Six labels in eSortTypeRune order, opened on Sort_TransferRune.
	/// </summary>
	private void InitializeTransferRuneSortList()
	{
		m_SortList.Initialize();

		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.ID_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.ID_2));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.NAME_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.NAME_2));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.HAVE_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.HAVE_2));

		var basePos = m_Custom.customList.GetParentPosition();
		m_SortList.Setup(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferRune, basePos);
	}

	/// <summary>
	/// Stores the after-sort callback in the field the upgrade rune popup also uses.
	/// </summary>
	public void TransferRuneSortListUpdate(System.Action OnKeyAnnounceUpdate, System.Action OnSortOK, System.Action OnBack)
	{
		m_OnUpgradeRuneSortOK = OnSortOK;
		m_SortList.UpdateFunc(OnKeyAnnounceUpdate, TransferRuneSortListUpdateOK, OnBack);
	}

	/// <summary>
	/// Persists to Sort_TransferRune but resorts through SetUpgradeRuneSortType, since both modes
	/// draw from m_Upgrade_RuneList.
	/// </summary>
	public void TransferRuneSortListUpdateOK()
	{
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferRune = m_SortList.GetSelectPosition();
		SetUpgradeRuneSortType((eSortTypeRune)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_TransferRune);
		m_OnUpgradeRuneSortOK?.Invoke();
	}

	/// <summary>
	/// The non-ALL title is fetched by casting the filter to RuneTypeLabel, so the two enums are
	/// matched by numeric value.
	/// </summary>
	private void SetTransferRuneListCategory(eRuneCategory list_category)
	{
		m_Upgrade_RuneListCategory = list_category;

		m_Custom.customList.InitCategory();
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY01);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY02);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY03);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY04);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY05);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY06);
		if (m_Upgrade_RuneListCategory == eRuneCategory.ALL)
		{
			m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RUNE);
		}
		if (m_Upgrade_RuneListCategory != eRuneCategory.ALL)
		{
			var data = ExcelDBController.GetData((RuneTypeLabel)m_Upgrade_RuneListCategory);
			m_Custom.customList.SetWindowText(data.ListLabelName);
		}
		m_Custom.customList.SetCategory();
		m_Custom.customList.SetCategorySelect((int)m_Upgrade_RuneListCategory);
		CreateTransferRuneList();
	}

	/// <summary>
	/// Lists every owned rune that matches the filter, then adds an entry for each rune on the
	/// source equipment, built as a new ItemInfo with a count argument of 0. Those runes therefore
	/// appear in the list even when none are in the inventory.
	/// </summary>
	private void CreateTransferRuneList()
	{
		m_Upgrade_RuneList.Clear();
		// 全てのルーン取得
		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].rune != RuneLabel.NONE)
			{
				var info = ExcelDBController.GetData(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].rune);
				if (CheckTransferRuneCategory(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].rune))
				{
					lorriMex.RLib.AddEx(m_Upgrade_RuneList, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
				}
			}
		}

		// 転写元のルーンを追加
		if (m_Transfer_Equip1 != null)
		{
			// CheckTransferRuneCategory also rejects NONE, so an empty rune slot on the source
			// adds no entry.
			if (CheckTransferRuneCategory(m_Transfer_Equip1.pItemInfo.e_rune1))
			{
				lorriMex.RLib.AddEx(m_Upgrade_RuneList, new ItemInfo(m_Transfer_Equip1.pItemInfo.e_rune1, 0));
			}
			if (CheckTransferRuneCategory(m_Transfer_Equip1.pItemInfo.e_rune2))
			{
				lorriMex.RLib.AddEx(m_Upgrade_RuneList, new ItemInfo(m_Transfer_Equip1.pItemInfo.e_rune2, 0));
			}
		}

		SetUpgradeRuneSortType(m_Upgrade_RuneSort);
		if (m_Upgrade_RuneList.Count <= 0)
		{
			m_Custom.runeInfo.EndAnimation();
		}
		m_Custom.customList.SetListMaxToInitPos(m_Upgrade_RuneList.Count);
	}

	/// <summary>
	/// True when the label is a real rune whose type matches the current filter; ALL matches any
	/// type. For example, with filter RESIST only RUNE_TYPE_RESIST runes pass.
	/// </summary>
	private bool CheckTransferRuneCategory(RuneLabel label)
	{
		if (label == RuneLabel.NONE)
		{
			return false;
		}

		var rune = ExcelDBController.GetData(label);

		// ルーンの表示画面（カテゴリ）に合わせていれば選べる
		if (m_Upgrade_RuneListCategory == eRuneCategory.PARAM && rune.RuneType != RuneTypeLabel.RUNE_TYPE_PARAM)
		{
			return false;
		}

		if (m_Upgrade_RuneListCategory == eRuneCategory.SPEC && rune.RuneType != RuneTypeLabel.RUNE_TYPE_SPEC)
		{
			return false;
		}
		if (m_Upgrade_RuneListCategory == eRuneCategory.RESIST && rune.RuneType != RuneTypeLabel.RUNE_TYPE_RESIST)
		{
			return false;
		}
		if (m_Upgrade_RuneListCategory == eRuneCategory.ADD && rune.RuneType != RuneTypeLabel.RUNE_TYPE_ADD)
		{
			return false;
		}
		if (m_Upgrade_RuneListCategory == eRuneCategory.CASE && rune.RuneType != RuneTypeLabel.RUNE_TYPE_CASE)
		{
			return false;
		}
		if (m_Upgrade_RuneListCategory == eRuneCategory.OTHER && rune.RuneType != RuneTypeLabel.RUNE_TYPE_OTHER)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A null row gives NULL, which disables A in the key help and blocks the pick.
	/// </summary>
	private eUpgradeRuneCheck CheckTransferSelectRune(ItemInfo pItemInfo)
	{
		if (pItemInfo == null)
		{
			return eUpgradeRuneCheck.NULL;
		}

		return CheckTransferSelectRune(pItemInfo.rune);
	}

	/// <summary>
	/// Checks a candidate against the destination and the runes it would sit beside. Each rune slot
	/// uses its base rune if present, else its placed rune; the row being filled (RUNE2 or RUNE3)
	/// is blanked so the rune it replaces does not block it. EQUIP means the rune cannot go on that
	/// equipment type, and CATEGORY means another rune already has its EnchantCategory.
	/// </summary>
	private eUpgradeRuneCheck CheckTransferSelectRune(RuneLabel runeLabel)
	{
		if (m_Transfer_Equip1 == null || m_Transfer_Equip1.pItemInfo == null)
		{
			return eUpgradeRuneCheck.NULL;
		}

		if (m_Transfer_Equip2 == null || m_Transfer_Equip2.pItemInfo == null)
		{
			return eUpgradeRuneCheck.NULL;
		}

		var rune = ExcelDBController.GetData(runeLabel);
		var equip = ExcelDBController.GetData(m_Transfer_Equip2.pItemInfo.equip);

		var uniqueRune = ExcelDBController.GetData(m_Upgrade_BaseRune[0] != RuneLabel.NONE ? m_Upgrade_BaseRune[0] : m_Upgrade_SetRune[0]);
		var addRune1 = ExcelDBController.GetData(m_Upgrade_BaseRune[1] != RuneLabel.NONE ? m_Upgrade_BaseRune[1] : m_Upgrade_SetRune[1]);
		var addRune2 = ExcelDBController.GetData(m_Upgrade_BaseRune[2] != RuneLabel.NONE ? m_Upgrade_BaseRune[2] : m_Upgrade_SetRune[2]);
		if (m_Transfer_SelectSlot == eTransferSlot.RUNE2)
		{
			addRune1 = ExcelDBController.GetData(RuneLabel.NONE);
		}
		if (m_Transfer_SelectSlot == eTransferSlot.RUNE3)
		{
			addRune2 = ExcelDBController.GetData(RuneLabel.NONE);
		}

		// Equip flags are indexed from 0 while EquipType is used from 1, so type value 1 reads
		// Equip[0].
		if (!rune.Equip[(int)equip.EquipType - 1])
		{
			return eUpgradeRuneCheck.EQUIP;
		}

		// カテゴリーが同じなら赤くする
		if ((uniqueRune.RuneLabel != RuneLabel.NONE) && (uniqueRune.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune1.RuneLabel != RuneLabel.NONE) && (addRune1.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune2.RuneLabel != RuneLabel.NONE) && (addRune2.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}

		return eUpgradeRuneCheck.OK;
	}

	/// <summary>
	/// Checks one placed rune against the equipment's Exprm runes from the data table rather than
	/// the slot state. UpdateTransferSlot uses it for rune row 1, and the confirm step uses it
	/// before committing. NONE gives NULL, which the confirm step treats like a failure.
	/// </summary>
	private eUpgradeRuneCheck CheckTransferSelectRune(ItemInfo pEquip, RuneLabel runeLabel)
	{
		if (pEquip == null || pEquip.equip == EquipLabel.NONE)
		{
			return eUpgradeRuneCheck.NULL;
		}

		if (runeLabel == RuneLabel.NONE)
		{
			return eUpgradeRuneCheck.NULL;
		}

		var rune = ExcelDBController.GetData(runeLabel);
		var equip = ExcelDBController.GetData(pEquip.equip);

		var uniqueRune = ExcelDBController.GetData(equip.Exprm[0]);
		var addRune1 = ExcelDBController.GetData(equip.Exprm[1]);
		var addRune2 = ExcelDBController.GetData(equip.Exprm[2]);

		if (!rune.Equip[(int)equip.EquipType - 1])
		{
			return eUpgradeRuneCheck.EQUIP;
		}

		// カテゴリーが同じなら赤くする
		if ((uniqueRune.RuneLabel != RuneLabel.NONE) && (uniqueRune.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune1.RuneLabel != RuneLabel.NONE) && (addRune1.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune2.RuneLabel != RuneLabel.NONE) && (addRune2.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}

		return eUpgradeRuneCheck.OK;
	}

	/// <summary>
	/// Checks the second placed rune like the two-argument form, but it also conflicts with
	/// runeLabel1 when that is set. If both placed runes share an EnchantCategory, the second
	/// returns CATEGORY while the first can still be OK.
	/// </summary>
	private eUpgradeRuneCheck CheckTransferSelectRune(ItemInfo pEquip, RuneLabel runeLabel1, RuneLabel runeLabel2)
	{
		if (pEquip == null || pEquip.equip == EquipLabel.NONE)
		{
			return eUpgradeRuneCheck.NULL;
		}

		if (runeLabel2 == RuneLabel.NONE)
		{
			return eUpgradeRuneCheck.NULL;
		}

		var rune1 = ExcelDBController.GetData(runeLabel1);
		var rune2 = ExcelDBController.GetData(runeLabel2);
		var equip = ExcelDBController.GetData(pEquip.equip);

		var uniqueRune = ExcelDBController.GetData(equip.Exprm[0]);
		var addRune1 = ExcelDBController.GetData(equip.Exprm[1]);
		var addRune2 = ExcelDBController.GetData(equip.Exprm[2]);

		if (!rune2.Equip[(int)equip.EquipType - 1])
		{
			return eUpgradeRuneCheck.EQUIP;
		}

		// カテゴリーがおなじ同士なら赤くする
		if ((runeLabel1 != RuneLabel.NONE) && (rune1.EnchantCategory == rune2.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((uniqueRune.RuneLabel != RuneLabel.NONE) && (uniqueRune.EnchantCategory == rune2.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune1.RuneLabel != RuneLabel.NONE) && (addRune1.EnchantCategory == rune2.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune2.RuneLabel != RuneLabel.NONE) && (addRune2.EnchantCategory == rune2.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}

		return eUpgradeRuneCheck.OK;
	}

	/// <summary>
	/// Renders a rune row: the name in GetNameColor's colour, or gray when CheckTransferSelectRune
	/// rejects it, plus a red reason text for EQUIP or CATEGORY. The selected row also refreshes
	/// the rune info panel.
	/// </summary>
	private void OnTransferRuneListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;

		item.AllDisable();

		if (m_Upgrade_RuneList.Count <= 0)
		{
			return;
		}

		if (_index < 0 || _index >= m_Upgrade_RuneList.Count)
		{
			return;
		}

		var pItemInfo = m_Upgrade_RuneList[_index];
		var pRune = ExcelDBController.GetData(pItemInfo.rune);

		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			m_Custom.runeInfo.StartAnimation();
			m_Custom.runeInfo.SetParam(pRune.RuneLabel);
		}

		var textColor = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(pItemInfo);

		var ret = CheckTransferSelectRune(pItemInfo.rune);
		if (ret != eUpgradeRuneCheck.OK)
		{
			textColor = SetColorLabel.COLOR_TXT_GRAY;
		}

		WrappingText.SetLanguageText(item.txtName, pRune.RuneName, textColor);
		WrappingImage.SetIcon(item.iconImage, pRune.IconName, true);

		if (ret == eUpgradeRuneCheck.EQUIP)
		{
			WrappingText.SetLanguageText(item.object02TxtNum, SystemTextLabel.TXT_CHILD_NG_EQUIP, SetColorLabel.COLOR_TXT_RED, true);
		}
		if (ret == eUpgradeRuneCheck.CATEGORY)
		{
			WrappingText.SetLanguageText(item.object02TxtNum, SystemTextLabel.TXT_CHILD_NG_TYPE, SetColorLabel.COLOR_TXT_RED, true);
		}

		// Counts above zero are printed; any other count shows TXT_COMMON_NONE_ONE in gray.
		if (pItemInfo.num6 > 0)
		{
			WrappingText.SetNum(item.object01TxtNum, pItemInfo.num6, SetColorLabel.COLOR_TXT_BASE);
		}
		else
		{
			WrappingText.SetLanguageText(item.object01TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY);
		}
	}

	#region Dialog / List

	/// <summary>
	/// Registers the transfer handlers with no start coroutine; PhaseUpdate_Top enters the mode
	/// through PhaseStart_Transfer.
	/// </summary>
	private void SceneAwake_Transfer()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Transfer, PhaseUpdate_Transfer);
	}

	/// <summary>
	/// Starts on EQUIP1 with both equipment picks and every rune array cleared and leftover widgets
	/// hidden. UpdateTransferSlot then shows only the rows the empty state needs.
	/// </summary>
	private void PhaseStart_Transfer()
	{
		m_Transfer_SelectSlot = eTransferSlot.EQUIP1;
		m_Upgrade_EquipPage = 0;

		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CUSTOM_TRANSFER);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(3);
		m_Top.operationInfo.EndAnimation();

		for (int i = 0; i < m_Custom.transformSlot.Length; i++)
		{
			m_Custom.transformSlot[i].SetDisable();
		}
		m_Custom.customButton.SetDisable();

		m_Custom.equipInfo.SetDisable();
		m_Custom.runeInfo.SetDisable();

		SetPhase((int)ePhase.TRANSFER);

		m_Transfer_Equip1 = null;
		m_Transfer_Equip2 = null;
		for (int i = 0; i < m_Upgrade_BaseRune.Length; i++)
		{
			m_Upgrade_BaseRune[i] = RuneLabel.NONE;
		}
		for (int i = 0; i < m_Upgrade_SetRune.Length; i++)
		{
			m_Upgrade_SetRune[i] = RuneLabel.NONE;
		}
		UpdateTransferSlot();
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Hides the transfer widgets, restores the top title and menus, and returns to TOP.
	/// </summary>
	private void PhaseEnd_Transfer()
	{
		for (int i = 0; i < m_Custom.transformSlot.Length; i++)
		{
			m_Custom.transformSlot[i].SetDisable();
		}

		EndAnimation_Transfer();

		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CUSTOM);
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(3);
		m_Top.operationInfo.StartAnimation();

		SetPhase((int)ePhase.TOP);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Hides the info panels, slots and button. It runs before an equipment or rune list opens and
	/// when the mode ends.
	/// </summary>
	private void EndAnimation_Transfer()
	{
		m_Custom.equipInfo.EndAnimation();
		m_Custom.runeInfo.EndAnimation();
		for (int i = 0; i < m_Custom.transformSlot.Length; i++)
		{
			m_Custom.transformSlot[i].EndAnimation();
		}
		m_Custom.customButton.EndAnimation(m_Upgrade_StartAnimation, m_Upgrade_EndAnimation);
	}

	/// <summary>
	/// A is enabled per row: EQUIP1 always, EQUIP2 once a source is set, RUNE2 and RUNE3 only when
	/// the destination had no rune there, and BUTTON when CheckTransferOK passes. RUNE1 never
	/// enables A.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Transfer()
	{
		if (GetPhase() == (int)ePhase.TRANSFER)
		{
			bool ok = false;
			if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
			{
				ok = true;
			}
			if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2 && m_Transfer_Equip1 != null)
			{
				ok = true;
			}
			if (m_Transfer_SelectSlot == eTransferSlot.RUNE2 && m_Upgrade_BaseRune[1] == RuneLabel.NONE)
			{
				ok = true;
			}
			if (m_Transfer_SelectSlot == eTransferSlot.RUNE3 && m_Upgrade_BaseRune[2] == RuneLabel.NONE)
			{
				ok = true;
			}
			if (m_Transfer_SelectSlot == eTransferSlot.BUTTON)
			{
				ok = CheckTransferOK();
			}
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, ok);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_REMOVE, CheckTransferRemove());
			// Y toggles the info page only on an equipment row that holds an item.
			ok = false;
			if ((m_Transfer_SelectSlot == eTransferSlot.EQUIP1) && (m_Transfer_Equip1 != null))
			{
				ok = true;
			}
			if ((m_Transfer_SelectSlot == eTransferSlot.EQUIP2) && (m_Transfer_Equip2 != null))
			{
				ok = true;
			}
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, ok);
			if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1 || m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT01);
			}
			else if (m_Transfer_SelectSlot == eTransferSlot.RUNE1 || m_Transfer_SelectSlot == eTransferSlot.RUNE2 || m_Transfer_SelectSlot == eTransferSlot.RUNE3)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT01);
			}
			else if (m_Transfer_SelectSlot == eTransferSlot.BUTTON)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT02);
			}

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// The message depends on both the row being filled (source or destination) and the tab,
		// giving four cases.
		if (GetPhase() == (int)ePhase.TRANSFER_EQUIP_LIST)
		{
			bool ok = true;
			var selectData = GetUpgradeEquipListSelect();
			if (selectData == null || selectData.pItemInfo == null)
			{
				ok = false;
			}
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, ok);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, ok);

			if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1 && m_Upgrade_EquipCategory == 0)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT03);
			}
			if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1 && m_Upgrade_EquipCategory == 1)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT04);
			}
			if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2 && m_Upgrade_EquipCategory == 0)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT05);
			}
			if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2 && m_Upgrade_EquipCategory == 1)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT06);
			}

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if (GetPhase() == (int)ePhase.TRANSFER_EQUIP_SORT)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// A is enabled only when the highlighted rune passes CheckTransferSelectRune.
		if (GetPhase() == (int)ePhase.TRANSFER_RUNE_LIST)
		{
			// ルーンの参照
			var sel = GetUpgradeRuneListSelect();
			var ret = CheckTransferSelectRune(sel);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, (ret == eUpgradeRuneCheck.OK));
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_TRANSFER_SELECT07);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if (GetPhase() == (int)ePhase.TRANSFER_RUNE_SORT)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// 確認中
		if (GetPhase() == (int)ePhase.TRANSFER_DIALOG)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

	}

	/// <summary>
	/// Per-frame input for the transfer phases. It returns true when it handled the frame and false
	/// when the phase belongs to another mode.
	/// </summary>
	private bool PhaseUpdate_Transfer()
	{
		if (GetPhase() == (int)ePhase.TRANSFER)
		{
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// Navigation depends on how far the setup has got, so the cursor only reaches rows
			// that UpdateTransferSlot draws.
			eTransferSlot old_slot = m_Transfer_SelectSlot;

			// With no source only EQUIP1 and BUTTON are shown, and up or down toggles between
			// them.
			if (m_Transfer_Equip1 == null)// 装備がない
			{
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
					{
						m_Transfer_SelectSlot = eTransferSlot.BUTTON;
					}
					else if (m_Transfer_SelectSlot == eTransferSlot.BUTTON)
					{
						m_Transfer_SelectSlot = eTransferSlot.EQUIP1;
					}
				}
			}
			else if ((m_Transfer_Equip1 != null) && (m_Transfer_Equip2 == null))// 転写元はあり、先はない
			{
				// With only a source, three rows cycle: up goes EQUIP1 to BUTTON to EQUIP2 to
				// EQUIP1, and down runs the other way.
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
					{
						m_Transfer_SelectSlot = eTransferSlot.BUTTON;
					}
					else if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
					{
						m_Transfer_SelectSlot = eTransferSlot.EQUIP1;
					}
					else if (m_Transfer_SelectSlot == eTransferSlot.BUTTON)
					{
						m_Transfer_SelectSlot = eTransferSlot.EQUIP2;
					}
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
					{
						m_Transfer_SelectSlot = eTransferSlot.EQUIP2;
					}
					else if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
					{
						m_Transfer_SelectSlot = eTransferSlot.BUTTON;
					}
					else if (m_Transfer_SelectSlot == eTransferSlot.BUTTON)
					{
						m_Transfer_SelectSlot = eTransferSlot.EQUIP1;
					}
				}
			}
			else// 装備IN/OUTが揃った
			{
				// With both picks set every row is reachable. Stepping below EQUIP1 (value -1)
				// wraps to BUTTON, and stepping up to MAX wraps to EQUIP1.
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					m_Transfer_SelectSlot--;
					if (m_Transfer_SelectSlot < 0)
					{
						m_Transfer_SelectSlot = eTransferSlot.BUTTON;
					}
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					m_Transfer_SelectSlot++;
					if (m_Transfer_SelectSlot >= eTransferSlot.MAX)
					{
						m_Transfer_SelectSlot = eTransferSlot.EQUIP1;
					}
				}
			}

			if (old_slot != m_Transfer_SelectSlot)
			{// 選択変更時のSE
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
				UpdateTransferSlot();
				KeyAnnounceUpdate();
				return true;
			}

			// 外す
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				if (!CheckTransferRemove())
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(24);

				// Removing the source also drops the destination and all placed runes, since the
				// placed runes are filled from the source; removing the destination drops the
				// placed runes too. RUNE2 and RUNE3 clear only their own placed rune.
				if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
				{
					m_Transfer_Equip1 = null;
					m_Transfer_Equip2 = null;
					m_Upgrade_SetRune[0] = RuneLabel.NONE;
					m_Upgrade_SetRune[1] = RuneLabel.NONE;
					m_Upgrade_SetRune[2] = RuneLabel.NONE;
				}
				if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
				{
					m_Transfer_Equip2 = null;
					m_Upgrade_SetRune[0] = RuneLabel.NONE;
					m_Upgrade_SetRune[1] = RuneLabel.NONE;
					m_Upgrade_SetRune[2] = RuneLabel.NONE;
				}

				if (m_Transfer_SelectSlot == eTransferSlot.RUNE2)
				{
					m_Upgrade_SetRune[1] = RuneLabel.NONE;
				}
				if (m_Transfer_SelectSlot == eTransferSlot.RUNE3)
				{
					m_Upgrade_SetRune[2] = RuneLabel.NONE;
				}
				UpdateTransferSlot();
				KeyAnnounceUpdate();
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				if (m_Transfer_SelectSlot != eTransferSlot.EQUIP1 && m_Transfer_SelectSlot != eTransferSlot.EQUIP2)
				{
					return true;
				}
				if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1 && m_Transfer_Equip1 == null)
				{
					return true;
				}
				if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2 && m_Transfer_Equip2 == null)
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

				// Flips the info page; UpdateTransferSlot then redraws the panel for the
				// highlighted row.
				m_Upgrade_EquipPage = 1 - m_Upgrade_EquipPage;
				UpdateUpgradeInfo(m_Transfer_Equip1);
				UpdateTransferSlot();
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1 || m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

					SetPhase((int)ePhase.TRANSFER_EQUIP_LIST);

					// The slot widgets are hidden before the list builds its own widgets in their
					// place.
					EndAnimation_Transfer();
					InitializeTransferEquipList();
					KeyAnnounceUpdate();
				}
				// A rune row opens the list only if the destination had no rune in that slot.
				if ((m_Transfer_SelectSlot == eTransferSlot.RUNE2 && m_Upgrade_BaseRune[1] == RuneLabel.NONE) || (m_Transfer_SelectSlot == eTransferSlot.RUNE3 && m_Upgrade_BaseRune[2] == RuneLabel.NONE))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

					SetPhase((int)ePhase.TRANSFER_RUNE_LIST);

					EndAnimation_Transfer();
					InitializeTransferRuneList();
					KeyAnnounceUpdate();
				}

				if (m_Transfer_SelectSlot == eTransferSlot.BUTTON)
				{
					if (!CheckTransferOK())
					{
						return true;
					}

					// Confirmation runs in TRANSFER_DIALOG; nothing in the inventory changes until
					// that phase reads a yes.
					SetPhase((int)ePhase.TRANSFER_DIALOG);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_CUSTOM_TRANSFER);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
					KeyAnnounceUpdate();
				}
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				PhaseEnd_Transfer();
				return true;
			}

			return true;
		}

		if (GetPhase() == (int)ePhase.TRANSFER_EQUIP_LIST)
		{
			// 操作ロック
			if (!m_Custom.customList.GetUpdateEnable())
			{
				return true;
			}

			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// リスト
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int updown = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					updown = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					updown = +1;
				}
				if (updown != 0 && m_Custom.customList.AddSelectPos(updown))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
					KeyAnnounceUpdate();
				}
				return true;
			}
			else if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				int lr = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
				{
					lr = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
				{
					lr = +1;
				}
				if (lr != 0 && m_Custom.customList.AddPagePos(lr))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
					KeyAnnounceUpdate();
				}
				return true;
			}
			int select_category = m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory];
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
			{
				select_category--;
			}
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2))
			{
				select_category++;
			}
			if (select_category != m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory])
			{
				if (select_category < 0)
				{
					select_category = m_Upgrade_EquipListCategoryMax[m_Upgrade_EquipCategory] - 1;
				}
				if (select_category >= m_Upgrade_EquipListCategoryMax[m_Upgrade_EquipCategory])
				{
					select_category = 0;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_LIST_CATE);
				SetTransferEquipListCategory(select_category);
				KeyAnnounceUpdate();
			}

			// カテゴリー
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L1) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R1))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CATEGORY);
				SetTransferEquipCategory(1 - m_Upgrade_EquipCategory);
				KeyAnnounceUpdate();
			}

			// 決定
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				var selData = GetUpgradeEquipListSelect();
				if (selData == null || selData.pItemInfo == null)
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

				// Choosing any equipment clears both rune arrays first. Picking a source resets
				// the destination, while picking a destination records its own runes as base
				// runes.
				for (int i = 0; i < m_Upgrade_BaseRune.Length; i++)
				{
					m_Upgrade_BaseRune[i] = RuneLabel.NONE;
				}

				for (int i = 0; i < m_Upgrade_SetRune.Length; i++)
				{
					m_Upgrade_SetRune[i] = RuneLabel.NONE;
				}

				if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
				{
					m_Transfer_Equip1 = selData;
					m_Transfer_Equip2 = null;
				}

				if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
				{
					m_Transfer_Equip2 = selData;
					// Base index 0 is the unique rune taken from the equipment data, not a field
					// of the item.
					m_Upgrade_BaseRune[0] = ExcelDBController.GetData(selData.pItemInfo.equip).Exprm[0];
					m_Upgrade_BaseRune[1] = selData.pItemInfo.e_rune1;
					m_Upgrade_BaseRune[2] = selData.pItemInfo.e_rune2;
					// The source's runes are copied by position: source e_rune1 goes to row RUNE2
					// and e_rune2 to row RUNE3.
					m_Upgrade_SetRune[1] = m_Transfer_Equip1.pItemInfo.e_rune1;
					m_Upgrade_SetRune[2] = m_Transfer_Equip1.pItemInfo.e_rune2;
				}
				// Leaving the list closes its widgets and redraws the slot screen with the new
				// picks.
				SetPhase((int)ePhase.TRANSFER);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.equipInfo.EndAnimation();
				m_Custom.runeInfo.EndAnimation();
				UpdateTransferSlot();
				KeyAnnounceUpdate();
				return true;
			}

			// 情報
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				var selData = GetUpgradeEquipListSelect();
				if (selData == null || selData.pItemInfo == null)
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
				m_Upgrade_EquipPage = 1 - m_Upgrade_EquipPage;
				UpdateUpgradeInfo(GetUpgradeEquipListSelect());
				return true;
			}

			// 並び替え
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

				InitializeTransferEquipSortList();
				SetPhase((int)ePhase.TRANSFER_EQUIP_SORT);
				KeyAnnounceUpdate();
				return true;
			}

			// 戻る
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				// Back keeps the current picks and returns to the slot screen.
				SetPhase((int)ePhase.TRANSFER);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.equipInfo.EndAnimation();
				UpdateTransferSlot();
				KeyAnnounceUpdate();
				return true;
			}
		}

		if (GetPhase() == (int)ePhase.TRANSFER_EQUIP_SORT)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// Both the OK and back callbacks return to the transfer equipment list.
			TransferEquipSortListUpdate(
				() =>
				{
					KeyAnnounceUpdate();
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.TRANSFER_EQUIP_LIST);
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.TRANSFER_EQUIP_LIST);
				}
			);
			return true;
		}

		if (GetPhase() == (int)ePhase.TRANSFER_RUNE_LIST)
		{
			// 操作ロック
			if (!m_Custom.customList.GetUpdateEnable())
			{
				return true;
			}

			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// リスト
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int updown = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					updown = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					updown = +1;
				}
				if (updown != 0 && m_Custom.customList.AddSelectPos(updown))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
					KeyAnnounceUpdate();
				}
				return true;
			}
			else if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				int lr = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
				{
					lr = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
				{
					lr = +1;
				}
				if (lr != 0 && m_Custom.customList.AddPagePos(lr))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
					KeyAnnounceUpdate();
				}
				return true;
			}
			// The rune filter wraps between 0 and m_Upgrade_RuneListCategoryMax - 1 using enum
			// arithmetic; e.g. L2 on ALL (0) goes to MAX - 1.
			eRuneCategory selectCategory = m_Upgrade_RuneListCategory;
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
			{
				selectCategory--;
			}
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2))
			{
				selectCategory++;
			}
			if (selectCategory != m_Upgrade_RuneListCategory)
			{
				if (selectCategory < 0)
				{
					selectCategory = m_Upgrade_RuneListCategoryMax - 1;
				}
				if (selectCategory >= m_Upgrade_RuneListCategoryMax)
				{
					selectCategory = 0;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_LIST_CATE);
				SetTransferRuneListCategory(selectCategory);
				KeyAnnounceUpdate();
			}

			// 決定
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				var selData = GetUpgradeRuneListSelect();
				if (selData == null || selData.rune == RuneLabel.NONE)
				{
					return true;
				}

				var ret = CheckTransferSelectRune(selData);
				if (ret != eUpgradeRuneCheck.OK)
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
				// The pick only fills the placed-rune entry for the highlighted row; the inventory
				// is not touched until the transfer is confirmed.
				if (m_Transfer_SelectSlot == eTransferSlot.RUNE2)
				{
					m_Upgrade_SetRune[1] = selData.rune;
				}
				if (m_Transfer_SelectSlot == eTransferSlot.RUNE3)
				{
					m_Upgrade_SetRune[2] = selData.rune;
				}
				SetPhase((int)ePhase.TRANSFER);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.equipInfo.EndAnimation();
				m_Custom.runeInfo.EndAnimation();
				UpdateTransferSlot();
				KeyAnnounceUpdate();
				return true;
			}

			// 並び替え
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
				InitializeTransferRuneSortList();
				SetPhase((int)ePhase.TRANSFER_RUNE_SORT);
				KeyAnnounceUpdate();
				return true;
			}

			// 戻る
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.TRANSFER);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.runeInfo.EndAnimation();
				UpdateTransferSlot();
				KeyAnnounceUpdate();
				return true;
			}
		}

		// 並び替え
		if (GetPhase() == (int)ePhase.TRANSFER_RUNE_SORT)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// Both callbacks return to the transfer rune list.
			TransferRuneSortListUpdate(
				() =>
				{
					KeyAnnounceUpdate();
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.TRANSFER_RUNE_LIST);
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.TRANSFER_RUNE_LIST);
				}
			);
			return true;
		}

		// 確認ダイアログ表示中
		if (GetPhase() == (int)ePhase.TRANSFER_DIALOG)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive())
			{
				return true;
			}

			int selectPos = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
			if (selectPos == 0)
			{
				// Both wearer slots are looked up before the inventory changes, so they match the
				// items as listed.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(27);
				// 転写
				var slot1 = GetEqupSlot(m_Transfer_Equip1.pItemInfo, m_Transfer_Equip1.pCharaInfo);
				var slot2 = GetEqupSlot(m_Transfer_Equip2.pItemInfo, m_Transfer_Equip2.pCharaInfo);

				// Both runed items leave the inventory and the source's runes return to it before
				// any placed rune is taken out, so a placed rune that came from the source nets to
				// zero.
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Transfer_Equip1.pItemInfo, -1);
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Transfer_Equip2.pItemInfo, -1);
				if (m_Transfer_Equip1.pItemInfo.e_rune1 != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Transfer_Equip1.pItemInfo.e_rune1);
				}
				if (m_Transfer_Equip1.pItemInfo.e_rune2 != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Transfer_Equip1.pItemInfo.e_rune2);
				}
				// The result item starts as the destination's equipment and runes with a count
				// argument of 1.
				ItemInfo pItemInfo1 = new ItemInfo(m_Transfer_Equip2.pItemInfo.equip, 1, m_Transfer_Equip2.pItemInfo.e_rune1, m_Transfer_Equip2.pItemInfo.e_rune2);
				// Placed runes that fail against the destination's Exprm runes are dropped. A
				// dropped rune was already returned to the inventory above, so it stays owned;
				// e.g. if the second placed rune shares an EnchantCategory with the first, only
				// the first moves.
				if (CheckTransferSelectRune(m_Transfer_Equip2.pItemInfo, m_Upgrade_SetRune[1]) != eUpgradeRuneCheck.OK)
				{
					m_Upgrade_SetRune[1] = RuneLabel.NONE;
				}
				if (CheckTransferSelectRune(m_Transfer_Equip2.pItemInfo, m_Upgrade_SetRune[1], m_Upgrade_SetRune[2]) != eUpgradeRuneCheck.OK)
				{
					m_Upgrade_SetRune[2] = RuneLabel.NONE;
				}

				if (m_Upgrade_SetRune[1] != RuneLabel.NONE)
				{
					pItemInfo1.e_rune1 = m_Upgrade_SetRune[1];
				}
				if (m_Upgrade_SetRune[2] != RuneLabel.NONE)
				{
					pItemInfo1.e_rune2 = m_Upgrade_SetRune[2];
				}

				// 装備ルーンは昇順にする
				RuneLabel rune1 = pItemInfo1.e_rune1;
				RuneLabel rune2 = pItemInfo1.e_rune2;
				// An empty slot becomes RuneLabel.Num before comparing, so a set rune moves into
				// e_rune1 whenever Num orders after real labels. For example, NONE and R become
				// Num and R, they swap, and the trailing Num is turned back into NONE.
				if (rune1 == RuneLabel.NONE)
				{
					rune1 = RuneLabel.Num;
				}
				if (rune2 == RuneLabel.NONE)
				{
					rune2 = RuneLabel.Num;
				}

				if (rune1 > rune2)
				{
					pItemInfo1.e_rune1 = rune2;
					pItemInfo1.e_rune2 = rune1;
				}
				if (pItemInfo1.e_rune1 == RuneLabel.Num)
				{
					pItemInfo1.e_rune1 = RuneLabel.NONE;
				}
				if (pItemInfo1.e_rune2 == RuneLabel.Num)
				{
					pItemInfo1.e_rune2 = RuneLabel.NONE;
				}

				// Each placed rune is taken from the inventory once, then the plain source
				// equipment and the new destination item are added.
				if (m_Upgrade_SetRune[1] != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Upgrade_SetRune[1], -1);
				}
				if (m_Upgrade_SetRune[2] != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Upgrade_SetRune[2], -1);
				}
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Transfer_Equip1.pItemInfo.equip);
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(pItemInfo1);

				// A worn source slot is reset to the plain equipment and a worn destination slot
				// receives the new runes; each wearer's rune list is rebuilt afterwards.
				if (m_Transfer_Equip1.pCharaInfo != null && slot1 != -1)
				{
					var equip = ExcelDBController.GetData(m_Transfer_Equip1.pItemInfo.equip);
					m_Transfer_Equip1.pCharaInfo.s.EquipInfo[slot1].Initialize();
					m_Transfer_Equip1.pCharaInfo.s.EquipInfo[slot1].Label4 = equip.EquipLabel;
					// ルーンリストに入れ直し
					m_Transfer_Equip1.pCharaInfo.SetEquipRuneList();
				}

				if (m_Transfer_Equip2.pCharaInfo != null && slot2 != -1)
				{
					var equip = ExcelDBController.GetData(m_Transfer_Equip2.pItemInfo.equip);
					m_Transfer_Equip2.pCharaInfo.s.EquipInfo[slot2].Label4 = equip.EquipLabel;
					m_Transfer_Equip2.pCharaInfo.s.EquipInfo[slot2].Rune4[0] = pItemInfo1.e_rune1;
					m_Transfer_Equip2.pCharaInfo.s.EquipInfo[slot2].Rune4[1] = pItemInfo1.e_rune2;

					// ルーンリストに入れ直し
					m_Transfer_Equip2.pCharaInfo.SetEquipRuneList();
				}


				// After a transfer every pick is cleared and the cursor returns to EQUIP1, ready
				// for the next transfer.
				m_Transfer_Equip1 = null;
				m_Transfer_Equip2 = null;
				for (int i = 0; i < m_Upgrade_BaseRune.Length; i++)
				{
					m_Upgrade_BaseRune[i] = RuneLabel.NONE;
				}
				for (int i = 0; i < m_Upgrade_SetRune.Length; i++)
				{
					m_Upgrade_SetRune[i] = RuneLabel.NONE;
				}

				m_Top.customNumWindow.SetParam();
				SetPhase((int)ePhase.TRANSFER);
				m_Transfer_SelectSlot = eTransferSlot.EQUIP1;
				UpdateTransferSlot();
				KeyAnnounceUpdate();
			}
			else if (selectPos == 1)
			{
				SetPhase((int)ePhase.TRANSFER);
				KeyAnnounceUpdate();
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// X is allowed on an equipment row that holds an item, or on RUNE2 or RUNE3 when a placed rune
	/// exists. Base runes cannot be removed here.
	/// </summary>
	private bool CheckTransferRemove()
	{
		if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1 && m_Transfer_Equip1 != null)
		{
			return true;
		}

		if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2 && m_Transfer_Equip2 != null)
		{
			return true;
		}

		if (m_Transfer_SelectSlot == eTransferSlot.RUNE2 && m_Upgrade_SetRune[1] != RuneLabel.NONE)
		{
			return true;
		}

		if (m_Transfer_SelectSlot == eTransferSlot.RUNE3 && m_Upgrade_SetRune[2] != RuneLabel.NONE)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Needs a source, a destination and at least one placed rune, and GetHaveMagicNum must not
	/// exceed DF.ITEM_MAGI_MAX. The result also sets the button colour.
	/// </summary>
	private bool CheckTransferOK()
	{
		if (m_Transfer_Equip1 == null)
		{
			return false;
		}

		if (m_Transfer_Equip2 == null)
		{
			return false;
		}

		if (m_Upgrade_SetRune[1] == RuneLabel.NONE && m_Upgrade_SetRune[2] == RuneLabel.NONE)
		{
			return false;
		}

		// 魔法石MAXチェック
		if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveMagicNum() > DF.ITEM_MAGI_MAX)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Redraws the transfer rows for the current stage: only the source row when nothing is chosen,
	/// source and destination rows once a source is set, and every row with rune status once both
	/// are set. It then marks the highlighted row, refreshes the button and points the info panel
	/// at the highlighted item or rune.
	/// </summary>
	private void UpdateTransferSlot()
	{
		if (m_Transfer_Equip1 == null)
		{
			m_Custom.transformSlot[0].StartAnimation();
			m_Custom.transformSlot[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UPGRADEEQUIP, (ItemInfo)null);
			m_Custom.transformSlot[1].EndAnimation();
			for (int i = 2; i < m_Custom.transformSlot.Length; i++)
			{
				m_Custom.transformSlot[i].EndAnimation();
			}
		}
		else if (m_Transfer_Equip2 == null)
		{
			m_Custom.transformSlot[0].StartAnimation();
			m_Custom.transformSlot[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UPGRADEEQUIP, m_Transfer_Equip1.pItemInfo);
			m_Custom.transformSlot[1].StartAnimation();
			m_Custom.transformSlot[1].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_EQUIP, (ItemInfo)null);
			for (int i = 2; i < m_Custom.transformSlot.Length; i++)
			{
				m_Custom.transformSlot[i].EndAnimation();
			}
		}
		else
		{
			for (int i = 0; i < m_Custom.transformSlot.Length; i++)
			{
				m_Custom.transformSlot[i].StartAnimation();
			}

			m_Custom.transformSlot[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UPGRADEEQUIP, m_Transfer_Equip1.pItemInfo);
			m_Custom.transformSlot[1].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_EQUIP, m_Transfer_Equip2.pItemInfo);

			var equip = ExcelDBController.GetData(m_Transfer_Equip1.pItemInfo.equip);
			// Row 2 shows the unique rune with no placed rune. Rows 3 and 4 show base and placed
			// runes with the same check results that the confirm step will apply.
			m_Custom.transformSlot[2].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UNIQUE, m_Upgrade_BaseRune[0], RuneLabel.NONE, eUpgradeRuneCheck.OK);
			var ret1 = CheckTransferSelectRune(m_Transfer_Equip2.pItemInfo, m_Upgrade_SetRune[1]);
			var ret2 = CheckTransferSelectRune(m_Transfer_Equip2.pItemInfo, m_Upgrade_SetRune[1], m_Upgrade_SetRune[2]);
			m_Custom.transformSlot[3].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_ADD, m_Upgrade_BaseRune[1], m_Upgrade_SetRune[1], ret1);
			m_Custom.transformSlot[4].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_ADD, m_Upgrade_BaseRune[2], m_Upgrade_SetRune[2], ret2);
		}

		for (int i = 0; i < m_Custom.transformSlot.Length; i++)
		{
			m_Custom.transformSlot[i].SetSelect(i == (int)m_Transfer_SelectSlot);
		}

		m_Custom.customButton.StartAnimation(m_Upgrade_StartAnimation);
		m_Custom.customButton.SetMessage(SystemTextLabel.TXT_BUTTON_TRANSFER);
		m_Custom.customButton.SetColor(CheckTransferOK() ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED);
		m_Custom.customButton.SetSelect(m_Transfer_SelectSlot == eTransferSlot.BUTTON);

		if (m_Transfer_SelectSlot == eTransferSlot.EQUIP1)
		{
			UpdateUpgradeInfo(m_Transfer_Equip1);
		}
		else if (m_Transfer_SelectSlot == eTransferSlot.EQUIP2)
		{
			UpdateUpgradeInfo(m_Transfer_Equip2);
		}
		else if (m_Transfer_SelectSlot == eTransferSlot.RUNE1)
		{
			// For a rune row the panel shows the base rune if present, else the placed rune; NONE
			// hides the panel.
			UpdateUpgradeInfo((m_Upgrade_BaseRune[0] != RuneLabel.NONE) ? m_Upgrade_BaseRune[0] : m_Upgrade_SetRune[0]);
		}
		else if (m_Transfer_SelectSlot == eTransferSlot.RUNE2)
		{
			UpdateUpgradeInfo((m_Upgrade_BaseRune[1] != RuneLabel.NONE) ? m_Upgrade_BaseRune[1] : m_Upgrade_SetRune[1]);
		}
		else if (m_Transfer_SelectSlot == eTransferSlot.RUNE3)
		{
			UpdateUpgradeInfo((m_Upgrade_BaseRune[2] != RuneLabel.NONE) ? m_Upgrade_BaseRune[2] : m_Upgrade_SetRune[2]);
		}
		else
		{
			UpdateUpgradeInfo(null, RuneLabel.NONE);
		}
	}

	#endregion Dialog / List
	#endregion Transfer

	#region Upgrade

	/// <summary>
	/// Loads the upgrade sort orders, resets both tabs to ALL, refreshes equipment counts, sets up
	/// the list with OnUpgradeEquipListUpdate and selects tab 0, which builds the rows.
	/// </summary>
	private void InitializeUpgradeEquipList()
	{
		m_Upgrade_EquipSortType[0] = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeEquip1;
		m_Upgrade_EquipSortType[1] = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeEquip2;
		m_Upgrade_EquipCategory = 0;
		m_Upgrade_EquipListCategory[0] = 0;
		m_Upgrade_EquipListCategory[1] = 0;
		m_Upgrade_EquipListCategoryMax[0] = 10;
		m_Upgrade_EquipListCategoryMax[1] = 8;

		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip != EquipLabel.NONE)
			{
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
			}
		}

		m_Custom.customList.Setup(0, OnUpgradeEquipListUpdate, true);
		m_Custom.customList.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);
		m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_EQUIP);
		m_Custom.customList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM);
		m_Custom.customList.StartAnimation(false);
		m_Custom.category.Initialize(2);
		m_Custom.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_WEAPON);
		m_Custom.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ARMOR);
		m_Custom.category.StartAnimation();
		SetUpgradeEquipCategory(0);
	}

	/// <summary>
	/// Builds the popup for the active tab with labels in that tab's enum order and opens it on the
	/// tab's stored order.
	/// </summary>
	private void InitializeUpGradeEquipSortList()
	{
		m_SortList.Initialize();

		if (m_Upgrade_EquipCategory == 0)
		{
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip1.ID_1));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip1.ID_2));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip1.NAME_1));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip1.NAME_2));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip1.HAVE_1));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip1.HAVE_2));
		}
		if (m_Upgrade_EquipCategory == 1)
		{
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip2.ID_1));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip2.ID_2));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip2.NAME_1));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip2.NAME_2));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip2.HAVE_1));
			m_SortList.AddSortText(GetSortTextLabel(eSortTypeEquip2.HAVE_2));
		}

		var basePos = m_Custom.customList.GetParentPosition();
		m_SortList.Setup(m_Upgrade_EquipSortType[m_Upgrade_EquipCategory], basePos);
	}

	public void UpGradeEquipSortListUpdate(System.Action OnKeyAnnounceUpdate, System.Action OnSortOK, System.Action OnBack)
	{
		m_OnUpGradeEquipSortOK = OnSortOK;
		m_SortList.UpdateFunc(OnKeyAnnounceUpdate, UpGradeEquipSortListUpdateOK, OnBack);
	}

	/// <summary>
	/// Saves the chosen order to the upgrade field for the active tab, resorts, then runs the
	/// stored callback.
	/// </summary>
	public void UpGradeEquipSortListUpdateOK()
	{
		m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] = m_SortList.GetSelectPosition();
		if (m_Upgrade_EquipCategory == 0)
		{
			lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeEquip1 = m_Upgrade_EquipSortType[m_Upgrade_EquipCategory];
		}
		if (m_Upgrade_EquipCategory == 1)
		{
			lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeEquip2 = m_Upgrade_EquipSortType[m_Upgrade_EquipCategory];
		}
		SetUpGradeEquipSortType(m_Upgrade_EquipSortType[m_Upgrade_EquipCategory]);
		m_OnUpGradeEquipSortOK?.Invoke();
	}

	/// <summary>
	/// Stores and applies an order for the active tab. Values 0..5 mean ID, ID reversed, name, name
	/// reversed, owned, owned reversed; e.g. 3 sorts by name and then reverses. The two tab
	/// branches differ only in which enum labels the X key.
	/// </summary>
	public void SetUpGradeEquipSortType(int sort_type)
	{
		m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] = sort_type;

		if (m_Upgrade_EquipCategory == 0)
		{
			m_Custom.customList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeEquip1)m_Upgrade_EquipSortType[m_Upgrade_EquipCategory]));
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 0)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipID);
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 1)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipID);
				this.m_Upgrade_ItemInfoList.Reverse();
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 2)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipName);
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 3)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipName);
				this.m_Upgrade_ItemInfoList.Reverse();
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 4)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipOwned);
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 5)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipOwned);
				this.m_Upgrade_ItemInfoList.Reverse();
			}
		}
		if (m_Upgrade_EquipCategory == 1)
		{
			m_Custom.customList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeEquip2)m_Upgrade_EquipSortType[m_Upgrade_EquipCategory]));
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 0)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipID);
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 1)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipID);
				this.m_Upgrade_ItemInfoList.Reverse();
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 2)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipName);
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 3)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipName);
				this.m_Upgrade_ItemInfoList.Reverse();
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 4)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipOwned);
			}
			if (m_Upgrade_EquipSortType[m_Upgrade_EquipCategory] == 5)
			{
				this.m_Upgrade_ItemInfoList.Sort(MCompare.UpgradeEquipOwned);
				this.m_Upgrade_ItemInfoList.Reverse();
			}
		}
		m_Custom.customList.Redraw();
	}

	/// <summary>
	/// Switches the upgrade tab and rebuilds the rows with that tab's remembered filter.
	/// </summary>
	private void SetUpgradeEquipCategory(int categoty)
	{
		m_Upgrade_EquipCategory = categoty;
		m_Custom.category.SetButtonActive(m_Upgrade_EquipCategory);
		SetUpgradeEquipListCategory(m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory]);
	}

	/// <summary>
	/// Stores the filter, rebuilds the icons and title, then regenerates the rows with
	/// CreateUpgradeEquipList, which reads the stored filter.
	/// </summary>
	private void SetUpgradeEquipListCategory(int list_categoty)
	{
		m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] = list_categoty;

		m_Custom.customList.InitCategory();
		if (m_Upgrade_EquipCategory == 0)
		{
			m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_KNIFE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_ONESWORD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_TWOSWORD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_STAFF);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_MACE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_GLOVE);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SPEAR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_BOW);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_GUN);

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 0)
			{
				m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_WEAPON);
			}

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] != 0)
			{
				var paramEquipType = System.Enum.Parse(typeof(EquipTypeLabel), m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory].ToString());
				var data = ExcelDBController.GetData((EquipTypeLabel)paramEquipType);
				m_Custom.customList.SetWindowText(data.ListLabelName);
			}
		}
		if (m_Upgrade_EquipCategory == 1)
		{
			m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SHIELD);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_CLOTH);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_LIGHTARMOR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_HEAVYARMOR);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_HELM);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_RING);
			m_Custom.customList.AddCategory(BaseIconLabel.EQUIP_SHOES);

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 0)
			{
				m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ARMOR);
			}

			if (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] != 0)
			{
				var paramEquipType = System.Enum.Parse(typeof(EquipTypeLabel), (m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] + 9).ToString());
				var data = ExcelDBController.GetData((EquipTypeLabel)paramEquipType);
				m_Custom.customList.SetWindowText(data.ListLabelName);
			}
		}

		m_Custom.customList.SetCategory();
		m_Custom.customList.SetCategorySelect(m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory]);
		CreateUpgradeEquipList();
	}

	/// <summary>
	/// Uses the same two sources as the other equipment lists, filtered by CheckUpgradeEquip, which
	/// has no rune requirement.
	/// </summary>
	private void CreateUpgradeEquipList()
	{
		m_Upgrade_ItemInfoList.Clear();
		ItemInfo iteminfo = null;

		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			iteminfo = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i];
			if ((iteminfo != null) && (iteminfo.equip != EquipLabel.NONE) && (iteminfo.num6 > 0) && (iteminfo.GetSubEquipHave() > 0))
			{
				if (CheckUpgradeEquip(iteminfo))
				{
					lorriMex.RLib.AddEx(m_Upgrade_ItemInfoList, new CustomEquipInfo(iteminfo));
				}
			}
		}

		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++)
		{
			CharaInfo player = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i];
			for (int j = 0; j < 4; j++)
			{
				if ((player.s.EquipInfo[j].Label4 != EquipLabel.NONE) && (player.s.EquipInfo[j].Label4 != EquipLabel.EQUIP_NOWEAPON))
				{
					iteminfo = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo(player.s.EquipInfo[j]);
					if (iteminfo != null)
					{
						if (CheckUpgradeEquip(iteminfo))
						{
							var equip_info = new CustomEquipInfo(iteminfo, player);
							lorriMex.RLib.AddEx(m_Upgrade_ItemInfoList, equip_info);
						}
					}
				}
			}
		}

		SetUpGradeEquipSortType(m_Upgrade_EquipSortType[m_Upgrade_EquipCategory]);
		if (m_Upgrade_ItemInfoList.Count <= 0)
		{
			m_Custom.equipInfo.EndAnimation();
		}
		m_Custom.customList.SetListMaxToInitPos(m_Upgrade_ItemInfoList.Count);
	}

	/// <summary>
	/// Accepts non-rare equipment that fits the current tab and filter, with the same filter tests
	/// as CheckDismantle but no rune test.
	/// </summary>
	private bool CheckUpgradeEquip(ItemInfo pItemInfo)
	{
		if (pItemInfo == null)
		{
			return false;
		}

		var equip = ExcelDBController.GetData(pItemInfo.equip);
		if (equip.Rare)
		{
			// 称号系装備はダメ
			return false;
		}

		if (m_Upgrade_EquipCategory == 0)
		{
			// 武器
			if (equip.EquipSlot != eEquipSlot.WEAPON)
			{
				return false;
			}

			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 1) && (equip.EquipType != EquipTypeLabel.NIFE))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 2) && (equip.EquipType != EquipTypeLabel.SOWD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 3) && (equip.EquipType != EquipTypeLabel.WSWD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 4) && (equip.EquipType != EquipTypeLabel.ROD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 5) && (equip.EquipType != EquipTypeLabel.CLUB))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 6) && (equip.EquipType != EquipTypeLabel.FIST))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 7) && (equip.EquipType != EquipTypeLabel.SPEA))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 8) && (equip.EquipType != EquipTypeLabel.BOW))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 9) && (equip.EquipType != EquipTypeLabel.BOWGUN))
			{
				return false;
			}
		}

		if (m_Upgrade_EquipCategory == 1)
		{
			// 防具
			if (equip.EquipSlot == eEquipSlot.WEAPON)
			{
				return false;
			}

			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 1) && (equip.EquipType != EquipTypeLabel.SILD))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 2) && (equip.EquipType != EquipTypeLabel.BODY_CLOTH))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 3) && (equip.EquipType != EquipTypeLabel.BODY_LIGHT))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 4) && (equip.EquipType != EquipTypeLabel.BODY_HEAVY))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 5) && (equip.EquipType != EquipTypeLabel.ACCE_HELM))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 6) && (equip.EquipType != EquipTypeLabel.ACCE_RING))
			{
				return false;
			}
			if ((m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory] == 7) && (equip.EquipType != EquipTypeLabel.ACCE_SHOES))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Shared by upgrade and transfer. Out-of-range or negative positions give null, which the
	/// callers treat as nothing selected.
	/// </summary>
	private CustomEquipInfo GetUpgradeEquipListSelect()
	{
		int selectPos = m_Custom.customList.GetSelectPosition();
		if (selectPos < 0 || selectPos >= m_Upgrade_ItemInfoList.Count)
		{
			return null;
		}
		return m_Upgrade_ItemInfoList[selectPos];
	}

	/// <summary>
	/// Row renderer shared by the upgrade and transfer equipment lists; it draws the same fields as
	/// the dismantle renderer but uses m_Upgrade_EquipPage for the info panel.
	/// </summary>
	private void OnUpgradeEquipListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;

		item.AllDisable();

		if (m_Upgrade_ItemInfoList.Count <= 0)
		{
			return;
		}

		if (_index < 0 || _index >= m_Upgrade_ItemInfoList.Count)
		{
			return;
		}

		var pItemInfo = m_Upgrade_ItemInfoList[_index].pItemInfo;
		var pCharaInfo = m_Upgrade_ItemInfoList[_index].pCharaInfo;

		var equip = ExcelDBController.GetData(pItemInfo.equip);

		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			m_Custom.equipInfo.StartAnimation();
			m_Custom.equipInfo.SetParam(pItemInfo, m_Upgrade_EquipPage);
		}

		WrappingText.SetLanguageText(item.txtName, equip.EquipName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(pItemInfo));
		WrappingImage.SetIcon(item.iconImage, equip.IconName[0], true);

		// 装備しているキャラがいれば装備枠
		if (pCharaInfo == null)
		{
			WrappingText.SetNum(item.object02TxtNum, pItemInfo.equip_num4, SetColorLabel.COLOR_TXT_BASE, (pItemInfo.equip_num4 > 0));
			WrappingText.SetNum(item.object01TxtNum, pItemInfo.num6, SetColorLabel.COLOR_TXT_BASE);
		}
		else
		{
			WrappingText.SetLanguageText(item.object00TxtName, pCharaInfo.GetCharaName());
		}
	}

	/// <summary>
	/// Sets up the rune list with the saved upgrade rune sort and filter ALL, using
	/// OnUpgradeRuneListUpdate as the renderer.
	/// </summary>
	private void InitializeUpgradeRuneList()
	{
		m_Upgrade_RuneSort = (eSortTypeRune)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeRune;
		m_Upgrade_RuneListCategory = eRuneCategory.ALL;
		m_Upgrade_RuneListCategoryMax = eRuneCategory.MAX;

		m_Custom.customList.Setup(0, OnUpgradeRuneListUpdate, true);
		m_Custom.customList.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);
		m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RUNE);
		m_Custom.customList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN);
		m_Custom.customList.StartAnimation(false);

		SetUpgradeRuneListCategory(m_Upgrade_RuneListCategory);
	}

	/// <summary>
	/// Six labels in eSortTypeRune order, opened on Sort_UpgradeRune.
	/// </summary>
	private void InitializeUpgradeRuneSortList()
	{
		m_SortList.Initialize();

		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.ID_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.ID_2));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.NAME_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.NAME_2));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.HAVE_1));
		m_SortList.AddSortText(GetSortTextLabel(eSortTypeRune.HAVE_2));

		var basePos = m_Custom.customList.GetParentPosition();
		m_SortList.Setup(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeRune, basePos);
	}

	public void UpgradeRuneSortListUpdate(System.Action OnKeyAnnounceUpdate, System.Action OnSortOK, System.Action OnBack)
	{
		m_OnUpgradeRuneSortOK = OnSortOK;
		m_SortList.UpdateFunc(OnKeyAnnounceUpdate, UpgradeRuneSortListUpdateOK, OnBack);
	}

	/// <summary>
	/// Persists to Sort_UpgradeRune, resorts, then runs the stored callback.
	/// </summary>
	public void UpgradeRuneSortListUpdateOK()
	{
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeRune = m_SortList.GetSelectPosition();
		SetUpgradeRuneSortType((eSortTypeRune)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_UpgradeRune);
		m_OnUpgradeRuneSortOK?.Invoke();
	}

	/// <summary>
	/// Shared by both modes. It follows the same ID, name and owned pattern as the equipment sorts,
	/// with rune comparers; each _2 value sorts ascending and then reverses.
	/// </summary>
	public void SetUpgradeRuneSortType(eSortTypeRune sort_type)
	{
		m_Upgrade_RuneSort = sort_type;
		m_Custom.customList.SetSortKey(eKeyConfig.X, GetSortTextLabel(m_Upgrade_RuneSort));
		if (m_Upgrade_RuneSort == 0)
		{
			this.m_Upgrade_RuneList.Sort(MCompare.UpgradeRuneID);
		}
		if (m_Upgrade_RuneSort == eSortTypeRune.ID_2)
		{
			this.m_Upgrade_RuneList.Sort(MCompare.UpgradeRuneID);
			this.m_Upgrade_RuneList.Reverse();
		}
		if (m_Upgrade_RuneSort == eSortTypeRune.NAME_1)
		{
			this.m_Upgrade_RuneList.Sort(MCompare.UpgradeRuneName);
		}
		if (m_Upgrade_RuneSort == eSortTypeRune.NAME_2)
		{
			this.m_Upgrade_RuneList.Sort(MCompare.UpgradeRuneName);
			this.m_Upgrade_RuneList.Reverse();
		}
		if (m_Upgrade_RuneSort == eSortTypeRune.HAVE_1)
		{
			this.m_Upgrade_RuneList.Sort(MCompare.UpgradeRuneOwned);
		}
		if (m_Upgrade_RuneSort == eSortTypeRune.HAVE_2)
		{
			this.m_Upgrade_RuneList.Sort(MCompare.UpgradeRuneOwned);
			this.m_Upgrade_RuneList.Reverse();
		}
		m_Custom.customList.Redraw();
	}

	/// <summary>
	/// Same icons and title logic as the transfer rune list, but the rows come from
	/// CreateUpgradeRuneList.
	/// </summary>
	private void SetUpgradeRuneListCategory(eRuneCategory list_category)
	{
		m_Upgrade_RuneListCategory = list_category;

		m_Custom.customList.InitCategory();
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_ALL);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY01);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY02);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY03);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY04);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY05);
		m_Custom.customList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY06);
		if (m_Upgrade_RuneListCategory == eRuneCategory.ALL)
		{
			m_Custom.customList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RUNE);
		}
		if (m_Upgrade_RuneListCategory != eRuneCategory.ALL)
		{
			var data = ExcelDBController.GetData((RuneTypeLabel)m_Upgrade_RuneListCategory);
			m_Custom.customList.SetWindowText(data.ListLabelName);
		}
		m_Custom.customList.SetCategory();
		m_Custom.customList.SetCategorySelect((int)m_Upgrade_RuneListCategory);
		CreateUpgradeRuneList();
	}

	/// <summary>
	/// Lists only owned runes that match the filter; unlike the transfer list, no extra entries are
	/// added.
	/// </summary>
	private void CreateUpgradeRuneList()
	{
		m_Upgrade_RuneList.Clear();
		// 全てのルーン取得
		for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++)
		{
			if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].rune != RuneLabel.NONE)
			{
				var info = ExcelDBController.GetData(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].rune);
				// Each level passes unless the filter names that level's type and the rune is of
				// another type, so only the matching level can reject; with ALL every level
				// passes.
				if (m_Upgrade_RuneListCategory != eRuneCategory.PARAM || info.RuneType == RuneTypeLabel.RUNE_TYPE_PARAM)
				{

					if (m_Upgrade_RuneListCategory != eRuneCategory.SPEC || info.RuneType == RuneTypeLabel.RUNE_TYPE_SPEC)
					{

						if (m_Upgrade_RuneListCategory != eRuneCategory.RESIST || info.RuneType == RuneTypeLabel.RUNE_TYPE_RESIST)
						{

							if (m_Upgrade_RuneListCategory != eRuneCategory.ADD || info.RuneType == RuneTypeLabel.RUNE_TYPE_ADD)
							{

								if (m_Upgrade_RuneListCategory != eRuneCategory.CASE || info.RuneType == RuneTypeLabel.RUNE_TYPE_CASE)
								{

									if (m_Upgrade_RuneListCategory != eRuneCategory.OTHER || info.RuneType == RuneTypeLabel.RUNE_TYPE_OTHER)
									{
										lorriMex.RLib.AddEx(m_Upgrade_RuneList, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i]);
									}
								}
							}
						}
					}

				}
			}
		}

		SetUpgradeRuneSortType(m_Upgrade_RuneSort);
		if (m_Upgrade_RuneList.Count <= 0)
		{
			m_Custom.runeInfo.EndAnimation();
		}
		m_Custom.customList.SetListMaxToInitPos(m_Upgrade_RuneList.Count);
	}

	/// <summary>
	/// Shared by upgrade and transfer; out-of-range or negative positions give null.
	/// </summary>
	private ItemInfo GetUpgradeRuneListSelect()
	{
		int selectPos = m_Custom.customList.GetSelectPosition();
		if (selectPos < 0 || selectPos >= m_Upgrade_RuneList.Count)
		{
			return null;
		}
		return m_Upgrade_RuneList[selectPos];
	}

	private eUpgradeRuneCheck CheckUpgradeSelectRune(ItemInfo pItemInfo)
	{
		if (pItemInfo == null)
		{
			return eUpgradeRuneCheck.NULL;
		}

		return CheckUpgradeSelectRune(pItemInfo.rune);
	}

	/// <summary>
	/// Applies the same rules as the one-argument transfer check to m_Upgrade_Equip and
	/// m_Upgrade_SelectSlot, blanking the row being filled so the rune it replaces does not block
	/// the pick.
	/// </summary>
	private eUpgradeRuneCheck CheckUpgradeSelectRune(RuneLabel runeLabel)
	{
		if (m_Upgrade_Equip == null || m_Upgrade_Equip.pItemInfo == null)
		{
			return eUpgradeRuneCheck.NULL;
		}

		var rune = ExcelDBController.GetData(runeLabel);
		var equip = ExcelDBController.GetData(m_Upgrade_Equip.pItemInfo.equip);

		var uniqueRune = ExcelDBController.GetData(m_Upgrade_BaseRune[0] != RuneLabel.NONE ? m_Upgrade_BaseRune[0] : m_Upgrade_SetRune[0]);
		var addRune1 = ExcelDBController.GetData(m_Upgrade_BaseRune[1] != RuneLabel.NONE ? m_Upgrade_BaseRune[1] : m_Upgrade_SetRune[1]);
		var addRune2 = ExcelDBController.GetData(m_Upgrade_BaseRune[2] != RuneLabel.NONE ? m_Upgrade_BaseRune[2] : m_Upgrade_SetRune[2]);
		if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2)
		{
			addRune1 = ExcelDBController.GetData(RuneLabel.NONE);
		}
		if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3)
		{
			addRune2 = ExcelDBController.GetData(RuneLabel.NONE);
		}

		if (!rune.Equip[(int)equip.EquipType - 1])
		{
			return eUpgradeRuneCheck.EQUIP;
		}

		// カテゴリーが同じなら赤くする
		if ((uniqueRune.RuneLabel != RuneLabel.NONE) && (uniqueRune.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune1.RuneLabel != RuneLabel.NONE) && (addRune1.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}
		if ((addRune2.RuneLabel != RuneLabel.NONE) && (addRune2.EnchantCategory == rune.EnchantCategory))
		{
			return eUpgradeRuneCheck.CATEGORY;
		}

		return eUpgradeRuneCheck.OK;
	}

	/// <summary>
	/// Renders a rune row like the transfer renderer, using CheckUpgradeSelectRune to gray out and
	/// label runes that cannot be placed.
	/// </summary>
	private void OnUpgradeRuneListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;

		item.AllDisable();

		if (m_Upgrade_RuneList.Count <= 0)
		{
			return;
		}

		if (_index < 0 || _index >= m_Upgrade_RuneList.Count)
		{
			return;
		}

		var pItemInfo = m_Upgrade_RuneList[_index];
		var pRune = ExcelDBController.GetData(pItemInfo.rune);

		item.selectImage.SetActive(_selectPos == _index);
		if (_selectPos == _index)
		{
			m_Custom.runeInfo.StartAnimation();
			m_Custom.runeInfo.SetParam(pRune.RuneLabel);
		}

		var textColor = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(pItemInfo);

		var ret = CheckUpgradeSelectRune(pItemInfo.rune);
		if (ret != eUpgradeRuneCheck.OK)
		{
			textColor = SetColorLabel.COLOR_TXT_GRAY;
		}

		WrappingText.SetLanguageText(item.txtName, pRune.RuneName, textColor);
		WrappingImage.SetIcon(item.iconImage, pRune.IconName, true);

		if (ret == eUpgradeRuneCheck.EQUIP)
		{
			WrappingText.SetLanguageText(item.object02TxtNum, SystemTextLabel.TXT_CHILD_NG_EQUIP, SetColorLabel.COLOR_TXT_RED, true);
		}
		if (ret == eUpgradeRuneCheck.CATEGORY)
		{
			WrappingText.SetLanguageText(item.object02TxtNum, SystemTextLabel.TXT_CHILD_NG_TYPE, SetColorLabel.COLOR_TXT_RED, true);
		}

		// The count is always drawn here, unlike the transfer renderer, which swaps in a text for
		// counts of zero or less.
		WrappingText.SetNum(item.object01TxtNum, pItemInfo.num6, SetColorLabel.COLOR_TXT_BASE, true);
	}

	/// <summary>
	/// Registers the upgrade handlers with no start coroutine; PhaseUpdate_Top enters the mode
	/// through PhaseStart_Upgrade.
	/// </summary>
	private void SceneAwake_Upgrade()
	{
		RegistPhase(null, PhaseKeyAnnounceUpdate_Upgrade, PhaseUpdate_Upgrade);
	}

	/// <summary>
	/// Starts on EQUIP with the item and both rune arrays cleared and leftover widgets hidden.
	/// UpdateUpgradeSlot then shows only the equipment row.
	/// </summary>
	private void PhaseStart_Upgrade()
	{
		int i = 0;

		m_Upgrade_SelectSlot = eUpgradeSlot.EQUIP;
		m_Upgrade_EquipPage = 0;

		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CUSTOM_UPGRADE);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(3);
		m_Top.operationInfo.EndAnimation();

		for (int i2 = 0; i2 < m_Custom.customSlot.Length; i2++)
		{
			m_Custom.customSlot[i2].SetDisable();
		}
		m_Custom.customButton.SetDisable();

		m_Custom.equipInfo.SetDisable();
		m_Custom.runeInfo.SetDisable();

		SetPhase((int)ePhase.UPGRADE);

		m_Upgrade_Equip = null;
		// 元ルーンをクリア
		for (i = 0; i < m_Upgrade_BaseRune.Length; i++)
		{
			m_Upgrade_BaseRune[i] = RuneLabel.NONE;
		}
		// 追加ルーンをクリア
		for (i = 0; i < m_Upgrade_SetRune.Length; i++)
		{
			m_Upgrade_SetRune[i] = RuneLabel.NONE;
		}
		UpdateUpgradeSlot();
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Hides the slot widgets and button, restores the top title and menus, and returns to TOP.
	/// </summary>
	private void PhaseEnd_Upgrade()
	{
		for (int i = 0; i < m_Custom.transformSlot.Length; i++)
		{
			m_Custom.transformSlot[i].SetDisable();
		}

		EndAnimation_Upgrade();

		m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_CUSTOM);
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(3);
		m_Top.operationInfo.StartAnimation();

		SetPhase((int)ePhase.TOP);
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Hides the info panels, the upgrade slots and the button before a list opens.
	/// </summary>
	private void EndAnimation_Upgrade()
	{
		m_Custom.equipInfo.EndAnimation();
		m_Custom.runeInfo.EndAnimation();
		for (int i = 0; i < m_Custom.customSlot.Length; i++)
		{
			m_Custom.customSlot[i].EndAnimation();
		}
		m_Custom.customButton.EndAnimation(m_Upgrade_StartAnimation, m_Upgrade_EndAnimation);
	}

	/// <summary>
	/// Follows the same scheme as transfer, with a single EQUIP row. Y is enabled only on that row
	/// once an item is chosen.
	/// </summary>
	private void PhaseKeyAnnounceUpdate_Upgrade()
	{
		if (GetPhase() == (int)ePhase.UPGRADE)
		{
			bool ok = false;
			if (m_Upgrade_SelectSlot == eUpgradeSlot.EQUIP)
			{
				ok = true;
			}
			if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2 && m_Upgrade_BaseRune[1] == RuneLabel.NONE)
			{
				ok = true;
			}
			if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3 && m_Upgrade_BaseRune[2] == RuneLabel.NONE)
			{
				ok = true;
			}
			if (m_Upgrade_SelectSlot == eUpgradeSlot.BUTTON)
			{
				ok = CheckUpgradeOK();
			}
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, ok);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_REMOVE, CheckUpgradeRemove());
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, (m_Upgrade_SelectSlot == eUpgradeSlot.EQUIP && m_Upgrade_Equip != null));
			if (m_Upgrade_SelectSlot == eUpgradeSlot.EQUIP)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_UPGRADE_CHANGE01);
			}
			else if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE1 || m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2 || m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_UPGRADE_CHANGE01);
			}
			else if (m_Upgrade_SelectSlot == eUpgradeSlot.BUTTON)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_UPGRADE_CHANGE02);
			}

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if (GetPhase() == (int)ePhase.UPGRADE_EQUIP_LIST)
		{
			bool ok = true;
			var selectData = GetUpgradeEquipListSelect();
			if (selectData == null || selectData.pItemInfo == null)
			{
				ok = false;
			}
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, ok);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, ok);
			if (m_Upgrade_EquipCategory == 0)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_UPGRADE_CHANGE03);
			}
			if (m_Upgrade_EquipCategory == 1)
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_UPGRADE_CHANGE04);
			}

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if (GetPhase() == (int)ePhase.UPGRADE_EQUIP_SORT)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if (GetPhase() == (int)ePhase.UPGRADE_RUNE_LIST)
		{
			// ルーンの参照
			var sel = GetUpgradeRuneListSelect();
			var ret = CheckUpgradeSelectRune(sel);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, (ret == eUpgradeRuneCheck.OK));
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CUSTOM_UPGRADE_CHANGE05);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		if (GetPhase() == (int)ePhase.UPGRADE_RUNE_SORT)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// 確認中
		if (GetPhase() == (int)ePhase.UPGRADE_DIALOG)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// Per-frame input for the upgrade phases. It returns true when it handled the frame and false
	/// when the phase belongs to another mode.
	/// </summary>
	private bool PhaseUpdate_Upgrade()
	{
		if (GetPhase() == (int)ePhase.UPGRADE)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// Without an item the rune rows are skipped. The sequential checks cascade, so down
			// from EQUIP passes RUNE1, RUNE2 and RUNE3 in one press and lands on BUTTON, and up
			// from BUTTON falls through to EQUIP. Stepping below EQUIP wraps to BUTTON and
			// stepping to MAX wraps to EQUIP.
			eUpgradeSlot old_slot = m_Upgrade_SelectSlot;
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
			{
				m_Upgrade_SelectSlot--;
				// 上限設定
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3 && m_Upgrade_Equip == null)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.RUNE2;
				}
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2 && m_Upgrade_Equip == null)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.RUNE1;
				}
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE1 && m_Upgrade_Equip == null)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.EQUIP;
				}
				if (m_Upgrade_SelectSlot < 0)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.BUTTON;
				}
			}
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
			{
				m_Upgrade_SelectSlot++;
				// 下限設定
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE1 && m_Upgrade_Equip == null)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.RUNE2;
				}
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2 && m_Upgrade_Equip == null)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.RUNE3;
				}
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3 && m_Upgrade_Equip == null)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.BUTTON;
				}
				if (m_Upgrade_SelectSlot >= eUpgradeSlot.MAX)
				{
					m_Upgrade_SelectSlot = eUpgradeSlot.EQUIP;
				}
			}

			if (old_slot != m_Upgrade_SelectSlot)
			{
				// 選択変更時のSE
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
				UpdateUpgradeSlot();
				KeyAnnounceUpdate();
				return true;
			}

			// 外す
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				if (!CheckUpgradeRemove())
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(24);

				// Removing the equipment only nulls m_Upgrade_Equip; the rune arrays are cleared
				// when a new item is chosen or the mode restarts.
				if (m_Upgrade_SelectSlot == eUpgradeSlot.EQUIP)
				{
					m_Upgrade_Equip = null;
				}
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2)
				{
					m_Upgrade_SetRune[1] = RuneLabel.NONE;
				}
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3)
				{
					m_Upgrade_SetRune[2] = RuneLabel.NONE;
				}
				UpdateUpgradeSlot();
				KeyAnnounceUpdate();
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				if (m_Upgrade_SelectSlot != eUpgradeSlot.EQUIP || m_Upgrade_Equip == null)
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

				// Flips the info page and redraws the panel and slots.
				m_Upgrade_EquipPage = 1 - m_Upgrade_EquipPage;
				UpdateUpgradeInfo(m_Upgrade_Equip);
				UpdateUpgradeSlot();
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				if (m_Upgrade_SelectSlot == eUpgradeSlot.EQUIP)
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

					SetPhase((int)ePhase.UPGRADE_EQUIP_LIST);

					EndAnimation_Upgrade();
					InitializeUpgradeEquipList();
					KeyAnnounceUpdate();
				}
				// A rune row opens the list only if the item had no rune in that slot.
				if ((m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2 && m_Upgrade_BaseRune[1] == RuneLabel.NONE) || (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3 && m_Upgrade_BaseRune[2] == RuneLabel.NONE))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

					SetPhase((int)ePhase.UPGRADE_RUNE_LIST);

					EndAnimation_Upgrade();
					InitializeUpgradeRuneList();
					KeyAnnounceUpdate();
				}

				if (m_Upgrade_SelectSlot == eUpgradeSlot.BUTTON)
				{
					if (!CheckUpgradeOK())
					{
						return true;
					}

					// Confirmation runs in UPGRADE_DIALOG; the inventory changes only after a yes.
					SetPhase((int)ePhase.UPGRADE_DIALOG);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE, true);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_CUSTOM_UPGRADE);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
					KeyAnnounceUpdate();
				}
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);

				PhaseEnd_Upgrade();
				return true;
			}

			return true;
		}

		if (GetPhase() == (int)ePhase.UPGRADE_EQUIP_LIST)
		{
			// 操作ロック
			if (!m_Custom.customList.GetUpdateEnable())
			{
				return true;
			}

			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// リスト
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int updown = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					updown = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					updown = +1;
				}
				if (updown != 0 && m_Custom.customList.AddSelectPos(updown))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
					KeyAnnounceUpdate();
				}
				return true;
			}
			else if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				int lr = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
				{
					lr = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
				{
					lr = +1;
				}
				if (lr != 0 && m_Custom.customList.AddPagePos(lr))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
					KeyAnnounceUpdate();
				}
				return true;
			}
			int select_category = m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory];
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
			{
				select_category--;
			}
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2))
			{
				select_category++;
			}
			if (select_category != m_Upgrade_EquipListCategory[m_Upgrade_EquipCategory])
			{
				if (select_category < 0)
				{
					select_category = m_Upgrade_EquipListCategoryMax[m_Upgrade_EquipCategory] - 1;
				}
				if (select_category >= m_Upgrade_EquipListCategoryMax[m_Upgrade_EquipCategory])
				{
					select_category = 0;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_LIST_CATE);
				SetUpgradeEquipListCategory(select_category);
				KeyAnnounceUpdate();
			}

			// カテゴリー
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L1) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R1))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CATEGORY);
				SetUpgradeEquipCategory(1 - m_Upgrade_EquipCategory);
				KeyAnnounceUpdate();
			}

			// 決定
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				var selData = GetUpgradeEquipListSelect();
				if (selData == null || selData.pItemInfo == null)
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

				// 元ルーンをクリア
				for (int i = 0; i < m_Upgrade_BaseRune.Length; i++)
				{
					m_Upgrade_BaseRune[i] = RuneLabel.NONE;
				}

				// 追加ルーンをクリア
				for (int i = 0; i < m_Upgrade_SetRune.Length; i++)
				{
					m_Upgrade_SetRune[i] = RuneLabel.NONE;
				}

				// 選択中の装備
				m_Upgrade_Equip = selData;
				// The chosen item's runes become the base runes. Index 0 comes from the equipment
				// data's Exprm[0], and the placed runes stay NONE until the player picks them.
				m_Upgrade_BaseRune[0] = ExcelDBController.GetData(selData.pItemInfo.equip).Exprm[0];
				m_Upgrade_BaseRune[1] = selData.pItemInfo.e_rune1;
				m_Upgrade_BaseRune[2] = selData.pItemInfo.e_rune2;
				SetPhase((int)ePhase.UPGRADE);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.equipInfo.EndAnimation();
				m_Custom.runeInfo.EndAnimation();
				UpdateUpgradeSlot();
				KeyAnnounceUpdate();
				return true;
			}

			// 情報
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				var selData = GetUpgradeEquipListSelect();
				if (selData == null || selData.pItemInfo == null)
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
				m_Upgrade_EquipPage = 1 - m_Upgrade_EquipPage;
				UpdateUpgradeInfo(GetUpgradeEquipListSelect());
				return true;
			}

			// 並び替え
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);

				InitializeUpGradeEquipSortList();
				SetPhase((int)ePhase.UPGRADE_EQUIP_SORT);
				KeyAnnounceUpdate();
				return true;
			}

			// 戻る
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.UPGRADE);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.equipInfo.EndAnimation();
				UpdateUpgradeSlot();
				KeyAnnounceUpdate();
				return true;
			}
		}

		if (GetPhase() == (int)ePhase.UPGRADE_EQUIP_SORT)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			UpGradeEquipSortListUpdate(
				() =>
				{
					KeyAnnounceUpdate();
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.UPGRADE_EQUIP_LIST);
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.UPGRADE_EQUIP_LIST);
				}
			);
			return true;
		}

		if (GetPhase() == (int)ePhase.UPGRADE_RUNE_LIST)
		{
			// 操作ロック
			if (!m_Custom.customList.GetUpdateEnable())
			{
				return true;
			}

			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// リスト
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int updown = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
				{
					updown = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
				{
					updown = +1;
				}
				if (updown != 0 && m_Custom.customList.AddSelectPos(updown))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
					KeyAnnounceUpdate();
				}
				return true;
			}
			else if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
			{
				int lr = 0;
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
				{
					lr = -1;
				}
				if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
				{
					lr = +1;
				}
				if (lr != 0 && m_Custom.customList.AddPagePos(lr))
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
					KeyAnnounceUpdate();
				}
				return true;
			}
			eRuneCategory selectCategory = m_Upgrade_RuneListCategory;
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
			{
				selectCategory--;
			}
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2))
			{
				selectCategory++;
			}
			if (selectCategory != m_Upgrade_RuneListCategory)
			{
				if (selectCategory < 0)
				{
					selectCategory = m_Upgrade_RuneListCategoryMax - 1;
				}
				if (selectCategory >= m_Upgrade_RuneListCategoryMax)
				{
					selectCategory = 0;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_LIST_CATE);
				SetUpgradeRuneListCategory(selectCategory);
				KeyAnnounceUpdate();
			}

			// 決定
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				var selData = GetUpgradeRuneListSelect();
				if (selData == null || selData.rune == RuneLabel.NONE)
				{
					return true;
				}

				var ret = CheckUpgradeSelectRune(selData);
				if (ret != eUpgradeRuneCheck.OK)
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
				// The pick only fills the placed-rune entry for the highlighted row; the inventory
				// changes on confirmation.
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2)
				{
					m_Upgrade_SetRune[1] = selData.rune;
				}
				if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3)
				{
					m_Upgrade_SetRune[2] = selData.rune;
				}
				SetPhase((int)ePhase.UPGRADE);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.equipInfo.EndAnimation();
				m_Custom.runeInfo.EndAnimation();
				UpdateUpgradeSlot();
				KeyAnnounceUpdate();
				return true;
			}

			// 並び替え
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
				InitializeUpgradeRuneSortList();
				SetPhase((int)ePhase.UPGRADE_RUNE_SORT);
				KeyAnnounceUpdate();
				return true;
			}

			// 戻る
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
				SetPhase((int)ePhase.UPGRADE);
				m_Custom.customList.EndAnimation();
				m_Custom.category.EndAnimation();
				m_Custom.runeInfo.EndAnimation();
				UpdateUpgradeSlot();
				KeyAnnounceUpdate();
				return true;
			}
		}

		// 並び替え
		if (GetPhase() == (int)ePhase.UPGRADE_RUNE_SORT)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// Both callbacks return to the upgrade rune list.
			UpgradeRuneSortListUpdate(
				() =>
				{
					KeyAnnounceUpdate();
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.UPGRADE_RUNE_LIST);
				},
				() =>
				{
					// 終了
					SetPhase((int)ePhase.UPGRADE_RUNE_LIST);
				}
			);
			return true;
		}

		// 確認ダイアログ表示中
		if (GetPhase() == (int)ePhase.UPGRADE_DIALOG)
		{
			// 言語変更
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			if (lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive())
			{
				return true;
			}

			int selectPos = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
			if (selectPos == 0)
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(27);
				// The wearer's slot is looked up before the inventory changes, so it matches the
				// item as listed.
				var slot = GetEqupSlot(m_Upgrade_Equip.pItemInfo, m_Upgrade_Equip.pCharaInfo);

				// The old item is removed and a copy with the same equipment and runes is built,
				// then each placed rune overwrites its slot.
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Upgrade_Equip.pItemInfo, -1);
				ItemInfo pItemInfo = new ItemInfo(m_Upgrade_Equip.pItemInfo.equip, 1, m_Upgrade_Equip.pItemInfo.e_rune1, m_Upgrade_Equip.pItemInfo.e_rune2);
				if (m_Upgrade_SetRune[1] != RuneLabel.NONE)
				{
					pItemInfo.e_rune1 = m_Upgrade_SetRune[1];
				}
				if (m_Upgrade_SetRune[2] != RuneLabel.NONE)
				{
					pItemInfo.e_rune2 = m_Upgrade_SetRune[2];
				}

				// 装備ルーンは昇順にする
				RuneLabel rune1 = pItemInfo.e_rune1;
				RuneLabel rune2 = pItemInfo.e_rune2;
				// Same ascending rule as transfer: an empty slot counts as RuneLabel.Num so a set
				// rune moves into e_rune1; for example, R in the second slot alone moves to the
				// first.
				if (rune1 == RuneLabel.NONE)
				{
					rune1 = RuneLabel.Num;
				}
				if (rune2 == RuneLabel.NONE)
				{
					rune2 = RuneLabel.Num;
				}

				if (rune1 > rune2)
				{
					pItemInfo.e_rune1 = rune2;
					pItemInfo.e_rune2 = rune1;
				}
				if (pItemInfo.e_rune1 == RuneLabel.Num)
				{
					pItemInfo.e_rune1 = RuneLabel.NONE;
				}
				if (pItemInfo.e_rune2 == RuneLabel.Num)
				{
					pItemInfo.e_rune2 = RuneLabel.NONE;
				}

				// Each placed rune leaves the inventory once, then the rebuilt item is added.
				if (m_Upgrade_SetRune[1] != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Upgrade_SetRune[1], -1);
				}
				if (m_Upgrade_SetRune[2] != RuneLabel.NONE)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_Upgrade_SetRune[2], -1);
				}
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(pItemInfo);

				// A worn item's slot is relabelled and given the new runes so it keeps matching
				// the inventory, then the wearer's rune list is rebuilt.
				if (m_Upgrade_Equip.pCharaInfo != null && slot != -1)
				{
					var equip = ExcelDBController.GetData(m_Upgrade_Equip.pItemInfo.equip);
					m_Upgrade_Equip.pCharaInfo.s.EquipInfo[slot].Label4 = equip.EquipLabel;
					m_Upgrade_Equip.pCharaInfo.s.EquipInfo[slot].Rune4[0] = pItemInfo.e_rune1;
					m_Upgrade_Equip.pCharaInfo.s.EquipInfo[slot].Rune4[1] = pItemInfo.e_rune2;

					// ルーンリストに入れ直し
					m_Upgrade_Equip.pCharaInfo.SetEquipRuneList();
				}

				m_Upgrade_Equip = null;
				for (int i = 0; i < m_Upgrade_BaseRune.Length; i++)
				{
					m_Upgrade_BaseRune[i] = RuneLabel.NONE;
				}
				for (int i = 0; i < m_Upgrade_SetRune.Length; i++)
				{
					m_Upgrade_SetRune[i] = RuneLabel.NONE;
				}

				m_Top.customNumWindow.SetParam();
				// Only the upgrade path reports to Trophy_AddEquipCustom.
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_AddEquipCustom(1);

				SetPhase((int)ePhase.UPGRADE);
				m_Upgrade_SelectSlot = eUpgradeSlot.EQUIP;
				UpdateUpgradeSlot();
				KeyAnnounceUpdate();
			}
			else if (selectPos == 1)
			{
				SetPhase((int)ePhase.UPGRADE);
				KeyAnnounceUpdate();
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// X is allowed on EQUIP when an item is chosen, or on RUNE2 or RUNE3 when a placed rune
	/// exists.
	/// </summary>
	private bool CheckUpgradeRemove()
	{
		if (m_Upgrade_SelectSlot == eUpgradeSlot.EQUIP && m_Upgrade_Equip != null)
		{
			return true;
		}

		if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2 && m_Upgrade_SetRune[1] != RuneLabel.NONE)
		{
			return true;
		}

		if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3 && m_Upgrade_SetRune[2] != RuneLabel.NONE)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Needs an item and at least one placed rune, and GetHaveMagicNum must not exceed
	/// DF.ITEM_MAGI_MAX. The result also sets the button colour.
	/// </summary>
	private bool CheckUpgradeOK()
	{
		if (m_Upgrade_Equip == null)
		{
			return false;
		}

		if (m_Upgrade_SetRune[1] == RuneLabel.NONE && m_Upgrade_SetRune[2] == RuneLabel.NONE)
		{
			return false;
		}

		// 魔法石MAXチェック
		if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveMagicNum() > DF.ITEM_MAGI_MAX)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Unwraps a row and shows its item with the rune panel hidden.
	/// </summary>
	private void UpdateUpgradeInfo(CustomEquipInfo pCustomEquipInfo)
	{
		UpdateUpgradeInfo(pCustomEquipInfo != null ? pCustomEquipInfo.pItemInfo : null, RuneLabel.NONE);
	}

	/// <summary>
	/// Shows a rune with the equipment panel hidden.
	/// </summary>
	private void UpdateUpgradeInfo(RuneLabel rune_label)
	{
		UpdateUpgradeInfo(null, rune_label);
	}

	/// <summary>
	/// Each panel is shown or hidden on its own, so passing null and NONE hides both.
	/// </summary>
	private void UpdateUpgradeInfo(ItemInfo pIteminfo, RuneLabel rune_label)
	{
		if (pIteminfo == null)
		{
			m_Custom.equipInfo.EndAnimation();
		}
		else
		{
			m_Custom.equipInfo.StartAnimation();
			m_Custom.equipInfo.SetParam(pIteminfo, m_Upgrade_EquipPage);
		}

		if (rune_label == RuneLabel.NONE)
		{
			m_Custom.runeInfo.EndAnimation();
		}
		else
		{
			m_Custom.runeInfo.StartAnimation();
			m_Custom.runeInfo.SetParam(rune_label);
		}
	}

	/// <summary>
	/// Shows only the equipment row until an item is chosen, then every row with base and placed
	/// runes. It then marks the highlighted row, refreshes the button and points the info panel at
	/// the highlighted item or rune.
	/// </summary>
	private void UpdateUpgradeSlot()
	{
		if (m_Upgrade_Equip == null)
		{
			m_Custom.customSlot[0].StartAnimation();
			m_Custom.customSlot[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_EQUIP, (ItemInfo)null);
			for (int i = 1; i < m_Custom.customSlot.Length; i++)
			{
				m_Custom.customSlot[i].EndAnimation();
			}
		}
		else
		{
			for (int i = 0; i < m_Custom.customSlot.Length; i++)
			{
				m_Custom.customSlot[i].StartAnimation();
			}

			m_Custom.customSlot[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_EQUIP, m_Upgrade_Equip.pItemInfo);
			var equip = ExcelDBController.GetData(m_Upgrade_Equip.pItemInfo.equip);
			// Rune rows are always drawn with OK status here, unlike transfer, because each rune
			// was checked when it was picked.
			m_Custom.customSlot[1].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_UNIQUE, m_Upgrade_BaseRune[0], RuneLabel.NONE, eUpgradeRuneCheck.OK);
			m_Custom.customSlot[2].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_ADD, m_Upgrade_BaseRune[1], m_Upgrade_SetRune[1], eUpgradeRuneCheck.OK);
			m_Custom.customSlot[3].SetParam(SystemTextLabel.TXT_INFO_LABEL_CUSTOM_ADD, m_Upgrade_BaseRune[2], m_Upgrade_SetRune[2], eUpgradeRuneCheck.OK);
		}

		for (int i = 0; i < m_Custom.customSlot.Length; i++)
		{
			m_Custom.customSlot[i].SetSelect(i == (int)m_Upgrade_SelectSlot);
		}

		m_Custom.customButton.StartAnimation(m_Upgrade_StartAnimation);
		m_Custom.customButton.SetMessage(SystemTextLabel.TXT_BUTTON_UPGRADE);
		m_Custom.customButton.SetColor(CheckUpgradeOK() ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED);
		m_Custom.customButton.SetSelect(m_Upgrade_SelectSlot == eUpgradeSlot.BUTTON);

		// For a rune row the panel shows the base rune if present, else the placed rune; NONE
		// hides it.
		if (m_Upgrade_SelectSlot == eUpgradeSlot.EQUIP)
		{
			UpdateUpgradeInfo(m_Upgrade_Equip);
		}
		else if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE1)
		{
			UpdateUpgradeInfo((m_Upgrade_BaseRune[0] != RuneLabel.NONE) ? m_Upgrade_BaseRune[0] : m_Upgrade_SetRune[0]);
		}
		else if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE2)
		{
			UpdateUpgradeInfo((m_Upgrade_BaseRune[1] != RuneLabel.NONE) ? m_Upgrade_BaseRune[1] : m_Upgrade_SetRune[1]);
		}
		else if (m_Upgrade_SelectSlot == eUpgradeSlot.RUNE3)
		{
			UpdateUpgradeInfo((m_Upgrade_BaseRune[2] != RuneLabel.NONE) ? m_Upgrade_BaseRune[2] : m_Upgrade_SetRune[2]);
		}
		else
		{
			UpdateUpgradeInfo(null, RuneLabel.NONE);
		}
	}

	#endregion Upgrade

	/// <summary>
	/// Finds which equipment slot of the character holds this item. Each slot is resolved through
	/// GetHaveInfo and compared on equipment and both runes, and the first match wins. It returns
	/// -1 for no character or no match, and callers then skip the slot update.
	/// </summary>
	private int GetEqupSlot(ItemInfo pItemInfo, CharaInfo pCharaInfo)
	{
		if (pCharaInfo != null)
		{
			for (int i = 0; i < pCharaInfo.s.EquipInfo.Length; i++)
			{
				var HaveInfo = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo(pCharaInfo.s.EquipInfo[i]);
				if (HaveInfo != null && HaveInfo.Equals(pItemInfo.equip, pItemInfo.e_rune1, pItemInfo.e_rune2, RuneLabel.NONE))
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Turns a phase int back into its ePhase name.
	/// </summary>
	protected override string GetPhaseName(int no)
	{
		return ((ePhase)no).ToString();
	}

	/// <summary>
	/// Registers the four modes' handlers in a fixed order: top, upgrade, dismantle, transfer.
	/// </summary>
	public override IEnumerator Senece_IAwake()
	{
		SceneAwake_Top();
		SceneAwake_Upgrade();
		SceneAwake_Dismantle();
		SceneAwake_Transfer();

		yield break;
	}

	/// <summary>
	/// Binds the UI references before anything else runs, starts the custom panel and hides the
	/// sort popup, then waits on Seq_Start_IEnd.
	/// </summary>
	public override IEnumerator Seq_IStart()
	{
		m_Top = Scene_WorldMap_Behaviour.R.MENU.top;
		m_Custom = Scene_WorldMap_Behaviour.R.MENU.custom;
		m_SortList = Scene_WorldMap_Behaviour.R.MENU.sortList;

		m_Custom.StartFunc();
		m_SortList.SetDisable();

		yield return Seq_Start_IEnd();
	}

	/// <summary>
	/// The references are cleared only after Seq_End_IEnd completes, so the closing steps can still
	/// use them.
	/// </summary>
	public override IEnumerator Seq_IEnd()
	{
		yield return Seq_End_IEnd();
		m_Top = null;
		m_Custom = null;
		m_SortList = null;
	}

	/// <summary>
	/// Input is ignored while a fade runs; otherwise the registered phase handlers run.
	/// </summary>
	public override void Seq_Update()
	{
		if (Scene_System_Behaviour.R.isFade())
		{
			return;
		}
		Seq_ListUpdate();
	}

	/// <summary>
	/// Maps a sort order to its label: ID, name and owned pairs get ascending and descending
	/// labels, and MAX or any other value gives NONE.
	/// </summary>
	public SystemTextLabel GetSortTextLabel(eSortTypeEquip1 sort_type)
	{
		if (sort_type == eSortTypeEquip1.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == eSortTypeEquip1.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == eSortTypeEquip1.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == eSortTypeEquip1.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		if (sort_type == eSortTypeEquip1.HAVE_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN01;
		}
		if (sort_type == eSortTypeEquip1.HAVE_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN02;
		}

		return SystemTextLabel.NONE;
	}

	/// <summary>
	/// Returns the same labels as the weapon overload, for the armour tab's enum.
	/// </summary>
	public SystemTextLabel GetSortTextLabel(eSortTypeEquip2 sort_type)
	{
		if (sort_type == eSortTypeEquip2.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == eSortTypeEquip2.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == eSortTypeEquip2.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == eSortTypeEquip2.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		if (sort_type == eSortTypeEquip2.HAVE_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN01;
		}
		if (sort_type == eSortTypeEquip2.HAVE_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN02;
		}

		return SystemTextLabel.NONE;
	}

	/// <summary>
	/// Returns the same labels for rune lists and the dismantle list.
	/// </summary>
	public SystemTextLabel GetSortTextLabel(eSortTypeRune sort_type)
	{
		if (sort_type == eSortTypeRune.ID_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID01;
		}
		if (sort_type == eSortTypeRune.ID_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_ID02;
		}
		if (sort_type == eSortTypeRune.NAME_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME01;
		}
		if (sort_type == eSortTypeRune.NAME_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_NAME02;
		}
		if (sort_type == eSortTypeRune.HAVE_1)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN01;
		}
		if (sort_type == eSortTypeRune.HAVE_2)
		{
			return SystemTextLabel.TXT_COMMON_SORT_OWN02;
		}

		return SystemTextLabel.NONE;
	}
}
