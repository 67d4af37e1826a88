/*
 * Drives the world-map menu screen that lists entries of GlobalParam's HaveList in four tabs:
 * items, weapon-slot equipment, other equipment and runes. It registers phase callbacks on its
 * SeqBase parent, builds a filtered and sorted view of HaveList, and keeps the scroll list,
 * category tabs, sub-category icons and detail panels in step with pad input. Senece_IAwake
 * registers the phases and Seq_IStart caches the menu UI objects, which the start routine
 * SeqStart_Item needs before it initialises the list and enters the ITEM phase. Each frame,
 * PhaseUpdate_Item reads input; a tab or filter change flows through SetCategory, SetListCategory,
 * CreateList and SetSortType, and the list redraw calls OnListUpdate for each row. X opens a SORT
 * phase whose confirmation stores the order both here and in GlobalParam's saved sort fields, and
 * B runs PhaseEnd_Item to hand control back to the top menu.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

//======================================================================================
//サブシーケンス(Seq_WorldMap_MenuItem):
//--------------------------------------------------------------------------------------
//
//======================================================================================
/// <summary>
/// Seq_WorldMap_MenuItem.
/// </summary>
public class Seq_WorldMap_MenuItem : SeqBase
{
    /// <summary>
    /// eCategoryType.
    /// </summary>
    public enum eCategoryType
    {
        /// <summary>
        /// The integer value of each category indexes m_SortType, m_ListCategory and
        /// m_ListCategoryMax, and also the tab buttons, which InitializeList creates in this same
        /// order. MAX (4) is the tab count and the wrap bound for L1/R1.
        /// </summary>
        ITEM,
        EQUIP_1,
        EQUIP_2,
        RUNE,
        MAX
    }

    /// <summary>
    /// ソートタイプ.
    /// </summary>
    public enum eSortTypeItem
    {
        /// <summary>
        /// The value is stored as an int in m_SortType and in the saved sort field. SetSortType
        /// reads even values as an ascending sort and odd values as the same sort reversed, so 0/1
        /// sort by ID, 2/3 by name and 4/5 by count. The other three sort enums use the same
        /// layout, so one integer means the same order in every tab.
        /// </summary>
        ID_1,
        ID_2,
        NAME_1,
        NAME_2,
        HAVE_1,
        HAVE_2,
        MAX
    }

    /// <summary>
    /// ソートタイプ.
    /// </summary>
    public enum eSortTypeEquip1
    {
        /// <summary>
        /// Same layout as eSortTypeItem. It exists so that the cast in SetSortType and the loop in
        /// InitializeSortList pick the EQUIP_1 overload of GetSortTextLabel.
        /// </summary>
        ID_1,
        ID_2,
        NAME_1,
        NAME_2,
        HAVE_1,
        HAVE_2,
        MAX
    }

    /// <summary>
    /// ソートタイプ.
    /// </summary>
    public enum eSortTypeEquip2
    {
        /// <summary>
        /// Same layout as eSortTypeItem, used for the EQUIP_2 tab's overload of GetSortTextLabel.
        /// </summary>
        ID_1,
        ID_2,
        NAME_1,
        NAME_2,
        HAVE_1,
        HAVE_2,
        MAX
    }

    /// <summary>
    /// eSortTypeRune.
    /// </summary>
    public enum eSortTypeRune
    {
        /// <summary>
        /// Same layout as eSortTypeItem, used for the RUNE tab's overload of GetSortTextLabel.
        /// </summary>
        ID_1,
        ID_2,
        NAME_1,
        NAME_2,
        HAVE_1,
        HAVE_2,
        MAX
    }

    /// <summary>
    /// フェーズ定義.
    /// </summary>
    private enum ePhase
    {
        /// <summary>
        /// Phase numbers passed to SetPhase and compared with GetPhase. GetPhaseName turns them
        /// back into names, for example 1 becomes "ITEM". Only ITEM and SORT have input handling in
        /// PhaseUpdate_Item.
        /// </summary>
        INIT = 0,
        ITEM,
        SORT,
        END,
    };

    /// <summary>
    /// コマンド初期化処理部.
    /// </summary>
    private void SceneAwake_Item()
    {
        /* フェーズ登録 */
        RegistPhase(SeqStart_Item, PhaseKeyAnnounceUpdate_Item, PhaseUpdate_Item, null);
    }

    /// <summary>
    /// Seq_Start_Item.
    /// </summary>
    private System.Collections.IEnumerator SeqStart_Item()
    {
        /* アイテム画面設定 */
        m_EquipPage = 0;
        // Resets the equipment detail page so every visit starts on page 0, whatever page was
        // shown when the screen was last left.
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_ITEM);

        /* 大コマンド設定 */
        m_Top.commandMenu.EndMainAnimation(9);

        /* 操作説明設定 */
        m_Top.operationInfo.EndAnimation();

        /* 詳細情報 */
        m_Item.itemInfo.SetDisable();
        // All four detail panels start disabled. The list's row callback later starts the one that
        // matches the selected entry through UpdateInfo.
        m_Item.operationInfo.SetDisable();
        m_Item.runeInfo.SetDisable();
        // InitializeList must run before SetPhase below, so that the category, the sort types and
        // m_ItemInfoList are ready before PhaseUpdate_Item first reads input in the ITEM phase.
        m_Item.equipInfo.SetDisable();

        /* リスト初期化 */
        InitializeList();

        /* パズル鍵入手ウィンドウ */
        m_Top.puzzleWindow.SetParam();
        // The two side windows get SetParam before StartAnimation. PhaseEnd_Item ends both windows
        // again.
        m_Top.puzzleWindow.StartAnimation();

        /* 入手ウィンドウ */
        m_Top.customNumWindow.SetParam();
        m_Top.customNumWindow.StartAnimation();

        /* フェードイン開始 */
        SetPhase((int)ePhase.ITEM);

        // Refreshes the key guide now that the phase is ITEM, so PhaseKeyAnnounceUpdate_Item shows
        // the ITEM-phase buttons and the message for the ITEM tab.
        KeyAnnounceUpdate();

        yield break;
    }

    /// <summary>
    /// Ph_End.
    /// </summary>
    private void PhaseEnd_Item()
    {
        /* フェードアウト開始 */
        m_Item.itemList.EndAnimation();
        // Mirrors SeqStart_Item in reverse: every panel this screen started is ended. Then the top
        // menu is refreshed and its command and operation animations are restarted.
        m_Item.category.EndAnimation();

        /* 詳細情報 */
        m_Item.itemInfo.EndAnimation();
        // Ending all four detail panels here covers whichever one the cursor last opened.
        m_Item.operationInfo.EndAnimation();
        m_Item.runeInfo.EndAnimation();
        // UpdateMainMenu(true) runs before the main command animation restarts, so the top menu is
        // refreshed before it is shown again.
        m_Item.equipInfo.EndAnimation();

        /* パズル鍵入手ウィンドウ */
        m_Top.puzzleWindow.EndAnimation();
        /* 入手ウィンドウ */
        m_Top.customNumWindow.EndAnimation();

        /* Key情報更新 */
        m_Top.UpdateMainMenu(true);

        /* 大コマンド設定 */
        m_Top.commandMenu.StartMainAnimation(9);

        /* 操作説明設定 */
        m_Top.operationInfo.StartAnimation();

        /* メニュー変更 */
        Scene_WorldMap_Behaviour.SEQ.ChangeSeq(4, false);
    }

    /// <summary>
    /// PhaseKeyAnnounceUpdate_Item.
    /// </summary>
    private void PhaseKeyAnnounceUpdate_Item()
    {
        // Builds the key guide for the current phase only. In the ITEM phase, Y is added only for
        // the two equipment tabs because only they handle it in PhaseUpdate_Item, and exactly one
        // message is set because each tab matches one branch.
        if (GetPhase() == (int)ePhase.ITEM)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);
            // Matches the Y-button handling in PhaseUpdate_Item, which toggles the equipment
            // detail page only in these two tabs.
            if (m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_1 ||
            m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_2)
            {
                UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE);
            }
            if (m_Category == Seq_WorldMap_MenuItem.eCategoryType.ITEM)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_ITEM);
            }
            if (m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_1)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_WEAPON);
            }
            if (m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_2)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_ARMOR);
            }
            if (m_Category == Seq_WorldMap_MenuItem.eCategoryType.RUNE)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_RUNE);
            }
            // The language-change entry is appended last in both phases. This matches
            // PhaseUpdate_Item, which checks FuncLaungageChange in both phases.
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
        // In the SORT phase the guide lists confirm and back, matching the callbacks that
        // PhaseUpdate_Item passes to SortListUpdate.
        if (GetPhase() == (int)ePhase.SORT)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    /// <summary>
    /// PhaseUpdate_Item.
    /// </summary>
    private bool PhaseUpdate_Item()
    {
        // Per-frame input for the ITEM phase. Checks run in a fixed priority, and any branch that
        // returns true skips the checks below it for that frame. The L2/R2 and L1/R1 blocks do not
        // return, so both can act in the same frame, and the method falls through to return false
        // when nothing returned earlier.
        if (GetPhase() == (int)ePhase.ITEM)
        {
            // While the scroll list reports that it cannot update, the frame is consumed with no
            // other input handled.
            if (m_Item.itemList.GetUpdateEnable() == false) { return true; }

            /* 言語変更 */
            if (GameSystem.I.FuncLaungageChange()) { return true; }

            // ↑↓
            if (GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D))
            {
                // Held direction uses Press for the branch and Repeat for the step. Between repeat
                // ticks value stays 0, but the branch still returns true, so holding up or down
                // blocks every lower check. If both repeat in one frame, down wins because it is
                // checked last (+1).
                int value = 0;

                if (GameSystem.I.GetPad_Repeat(rPad.U)) { value = -1; }
                if (GameSystem.I.GetPad_Repeat(rPad.D)) { value = +1; }
                if (value != 0)
                {
                    // AddSelectPos reports whether the cursor moved. The cursor sound and the
                    // key-guide refresh happen only then, so pressing against the list end gives
                    // no sound.
                    if (m_Item.itemList.AddSelectPos(value))
                    {
                        SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
                        KeyAnnounceUpdate();
                    }
                }

                return true;
            }
            // ←→
            if (GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R))
            {
                // Same press/repeat pattern as up/down. Right wins over left when both repeat in
                // one frame.
                int value = 0;

                if (GameSystem.I.GetPad_Repeat(rPad.L)) { value = -1; }
                if (GameSystem.I.GetPad_Repeat(rPad.R)) { value = +1; }
                if (value != 0)
                {
                    // The second argument is passed as given. A true result means the page
                    // changed, and only then do the page sound and the guide refresh run.
                    if (m_Item.itemList.AddPagePos(value, 11))
                    {
                        SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
                        KeyAnnounceUpdate();
                    }
                }

                return true;
            }

            // L2 R2
            if (m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_1 ||
                m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_2 ||
                m_Category == Seq_WorldMap_MenuItem.eCategoryType.RUNE)
            {
                // Sub-category filter, only for tabs that have an icon strip. Pressing L2 and R2
                // together cancels out and nothing happens. The bounds come from
                // m_ListCategoryMax: in EQUIP_1 (max 10), L2 at 0 gives -1, which wraps to 9, and
                // R2 at 9 gives 10, which wraps to 0.
                int index = m_ListCategory[(int)m_Category];
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.L2)) { index -= 1; }
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.R2)) { index += 1; }
                if (index != m_ListCategory[(int)m_Category])
                {
                    if (index < 0) { index = m_ListCategoryMax[(int)m_Category] - 1; }
                    if (index >= m_ListCategoryMax[(int)m_Category]) { index = 0; }

                    SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_LIST_CATE);

                    // SetListCategory rebuilds the icon strip and the window title, filters and
                    // re-sorts the list, and redraws it.
                    SetListCategory(index);

                    KeyAnnounceUpdate();
                }
            }

            // L1 R1
            {
                // Tab change by L1/R1 over all four categories with wrap-around: L1 on ITEM (0)
                // gives -1, which wraps to RUNE (3). Pressing both cancels out. Because the L2/R2
                // block does not return, a filter change and a tab change can both apply in one
                // frame.
                int index = (int)m_Category;
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.L1)) { index -= 1; }
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.R1)) { index += 1; }
                if (index != (int)m_Category)
                {
                    if (index < 0) { index = (int)Seq_WorldMap_MenuItem.eCategoryType.MAX - 1; }
                    if (index >= (int)Seq_WorldMap_MenuItem.eCategoryType.MAX) { index = 0; }

                    SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CATEGORY);

                    // SetCategory restores the filter last used in the new tab from m_ListCategory
                    // instead of resetting it.
                    SetCategory((Seq_WorldMap_MenuItem.eCategoryType)index);

                    KeyAnnounceUpdate();
                }
            }

            // 情報表示ボタン
            if (m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_1 ||
                m_Category == Seq_WorldMap_MenuItem.eCategoryType.EQUIP_2)
            {
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
                {
                    SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
                    // Flips the equipment detail page between 0 and 1 (1 - 0 = 1, 1 - 1 = 0). The
                    // panel is then refreshed for the current selection, since UpdateInfo passes
                    // m_EquipPage to equipInfo.
                    m_EquipPage = 1 - m_EquipPage;
                    UpdateInfo(GetListSelect());
                    return true;
                }
            }

            // ソートボタン
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.X))
            {
                SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
                // The sort list is rebuilt for the current tab before the phase switch, so its
                // entries and starting cursor match m_SortType for this tab.
                InitializeSortList();
                SetPhase((int)ePhase.SORT);
                KeyAnnounceUpdate();
                return true;
            }



            /* キャンセル時 */
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
            {
                SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
                // Leaving the screen: PhaseEnd_Item changes the world-map sequence, so no
                // ITEM-phase checks after this one run in this frame.
                PhaseEnd_Item();
                return true;
            }
        }

        if (GetPhase() == (int)ePhase.SORT)
        {
            /* 言語変更 */
            if (GameSystem.I.FuncLaungageChange()) { return true; }

            // SortListUpdate is called every frame in the SORT phase with three callbacks. The
            // first refreshes the key guide. The second runs after SortListUpdateOK has stored and
            // applied the chosen order. The third runs on back. Both the second and the third
            // return to the ITEM phase, so confirm and cancel differ only in whether the order
            // changes.
            SortListUpdate(() =>
            {
                KeyAnnounceUpdate();
            },
            () =>
            {
                SetPhase((int)ePhase.ITEM);
            },
            () =>
            {
                SetPhase((int)ePhase.ITEM);
            });
            return true;
        }

        // Reached only when neither ITEM nor SORT handling returned, for example when nothing in
        // the ITEM phase was pressed, or in a phase with no input handling.
        return false;
    }

    /// <summary>
    /// ぱらめーた更新.
    /// </summary>
    private void UpdateInfo(ItemInfo pIteminfo)
    {
        // A null entry, which GetListSelect returns for an empty list or an out-of-range cursor,
        // closes all four panels.
        if (pIteminfo == null)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            return;
        }

        // アイテム
        if (pIteminfo.item != ItemLabel.NONE)
        {
            // Checks run item, then equipment, then rune, and each branch returns. An entry with
            // an item label therefore always gets the item panels, and an entry with all three
            // labels NONE leaves the panels unchanged.
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.itemInfo.StartAnimation();
            m_Item.itemInfo.SetParam(pIteminfo.item);
            m_Item.operationInfo.SetParam(pIteminfo.item);
            return;
        }
        // 装備
        if (pIteminfo.equip != EquipLabel.NONE)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.StartAnimation();
            // The equipment panel takes the whole entry plus the page chosen with Y, so toggling
            // the page and calling this again redraws the same entry on the other page.
            m_Item.equipInfo.SetParam(pIteminfo, m_EquipPage);
            return;
        }
        // ルーン
        if (pIteminfo.rune != RuneLabel.NONE)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.runeInfo.StartAnimation();
            m_Item.runeInfo.SetParam(pIteminfo.rune);
        }
    }

    //==========================================
    // リスト

    /// <summary>
    /// InitializeList.
    /// </summary>
    private void InitializeList()
    {
        /* 変数初期化 */
        m_Category = eCategoryType.ITEM;
        // Loads the saved order for each tab into the slot of its eCategoryType value (0 ITEM, 1
        // EQUIP_1, 2 EQUIP_2, 3 RUNE). SortListUpdateOK writes back to the same fields.
        m_SortType[0] = GlobalParam.I.s.Sort_ItemItem;
        m_SortType[1] = GlobalParam.I.s.Sort_ItemEquip1;
        m_SortType[2] = GlobalParam.I.s.Sort_ItemEquip2;
        m_SortType[3] = GlobalParam.I.s.Sort_ItemRune;
        // Every tab's filter starts at 0, the "all" entry, each time the screen opens, so filters
        // are remembered only while the screen stays open.
        for (int i = 0; i < m_ListCategory.Length; ++i) { m_ListCategory[i] = 0; }
        for (int i = 0; i < m_ListCategoryMax.Length; ++i) { m_ListCategoryMax[i] = 0; }
        // Each count equals the number of AddCategory calls for that tab in SetListCategory:
        // EQUIP_1 has COMMON_ALL plus 9 types (10), EQUIP_2 has 1 plus 7 (8), RUNE has 1 plus 6
        // (7). ITEM stays 0 because L2/R2 are ignored there. Any change to the icon lists must
        // keep these numbers in step.
        m_ListCategoryMax[1] = 10;
        m_ListCategoryMax[2] = 8;
        m_ListCategoryMax[3] = 7;

        /* 有効装備設定 */
        for (int i = 0; i < GlobalParam.I.s.HaveList.Count; ++i)
        {
            // SetEqipNum is called for each equipment entry in HaveList before any list is built,
            // so that work is done before the rows read the equipment fields.
            if (GlobalParam.I.s.HaveList[i].equip != EquipLabel.NONE)
            {
                GlobalParam.I.SetEqipNum(GlobalParam.I.s.HaveList[i]);
            }
        }

        /* リスト初期化 */
        m_Item.itemList.Setup(0, OnListUpdate, true);

        /* リスト開始 */
        m_Item.itemList.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
        // Registers OnListUpdate as the row callback before the list animates in. Every later
        // redraw fills rows through it.
        m_Item.itemList.StartAnimation(false);

        /* カテゴリー設定 */
        m_Item.category.Initialize((int)eCategoryType.MAX);
        // Tabs are added in eCategoryType order so that SetButtonActive((int)m_Category) in
        // SetCategory highlights the right tab.
        m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ITEM);
        m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_WEAPON);
        m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_ARMOR);
        m_Item.category.SetButtonText(SystemTextLabel.TXT_TAB_ITEM_RUNE);
        m_Item.category.StartAnimation();

        /* 初期カテゴリ */
        SetCategory(eCategoryType.ITEM);
    }

    /// <summary>
    /// InitializeSortList.
    /// </summary>
    private void InitializeSortList()
    {
        /* ソートリスト */
        m_SortList.Initialize();
        // Adds one label per sort value, ID_1 to HAVE_2 (6 entries), for the current tab. The
        // position of each entry in the sort list is therefore the sort integer that
        // SortListUpdateOK reads back.
        if (m_Category == eCategoryType.ITEM)
        {
            for (eSortTypeItem i = eSortTypeItem.ID_1; i < eSortTypeItem.MAX; ++i)
            {
                m_SortList.AddSortText(GetSortTextLabel(i));
            }
        }
        if (m_Category == eCategoryType.EQUIP_1)
        {
            for (eSortTypeEquip1 i = eSortTypeEquip1.ID_1; i < eSortTypeEquip1.MAX; ++i)
            {
                m_SortList.AddSortText(GetSortTextLabel(i));
            }
        }
        if (m_Category == eCategoryType.EQUIP_2)
        {
            for (eSortTypeEquip2 i = eSortTypeEquip2.ID_1; i < eSortTypeEquip2.MAX; ++i)
            {
                m_SortList.AddSortText(GetSortTextLabel(i));
            }
        }
        if (m_Category == eCategoryType.RUNE)
        {
            for (eSortTypeRune i = eSortTypeRune.ID_1; i < eSortTypeRune.MAX; ++i)
            {
                m_SortList.AddSortText(GetSortTextLabel(i));
            }
        }
        // The sort list opens with its cursor on the tab's current order and is placed using the
        // item list's parent position.
        Vector2 parentPos = m_Item.itemList.GetParentPosition();
        m_SortList.Setup(m_SortType[(int)m_Category], parentPos);
    }

    /// <summary>
    /// SortListUpdate.
    /// </summary>
    public void SortListUpdate(System.Action OnKeyAnnounceUpdate, System.Action OnSortOK, System.Action OnBack)
    {
        // The caller's confirm action is kept and SortListUpdateOK is passed in its place, so
        // confirming always stores and applies the order before the caller's action runs.
        m_OnSortOK = OnSortOK;
        m_SortList.UpdateFunc(OnKeyAnnounceUpdate, SortListUpdateOK, OnBack);
    }

    /// <summary>
    /// SortListUpdateOK.
    /// </summary>
    public void SortListUpdateOK()
    {
        // The cursor position in the sort list is the new sort integer, for example 3 for NAME_2.
        // It is written to this tab's slot and to the matching saved field, so the order persists
        // across visits.
        m_SortType[(int)m_Category] = m_SortList.GetSelectPosition();
        if (m_Category == eCategoryType.ITEM)
        {
            GlobalParam.I.s.Sort_ItemItem = m_SortType[(int)m_Category];
        }
        if (m_Category == eCategoryType.EQUIP_1)
        {
            GlobalParam.I.s.Sort_ItemEquip1 = m_SortType[(int)m_Category];
        }
        if (m_Category == eCategoryType.EQUIP_2)
        {
            GlobalParam.I.s.Sort_ItemEquip2 = m_SortType[(int)m_Category];
        }
        if (m_Category == eCategoryType.RUNE)
        {
            GlobalParam.I.s.Sort_ItemRune = m_SortType[(int)m_Category];
        }
        // SetSortType re-sorts m_ItemInfoList and redraws before m_OnSortOK switches the phase
        // back. The null-conditional call skips the callback if none was set.
        SetSortType(m_SortType[(int)m_Category]);

        m_OnSortOK?.Invoke();
    }

    /// <summary>
    /// GetSortTextLabel.
    /// </summary>
    public SystemTextLabel GetSortTextLabel(eSortTypeItem sort_type)
    {
        // Maps a sort value to its shared sort label. All four overloads return the same labels;
        // any value outside ID_1 to HAVE_2 gives SystemTextLabel.NONE.
        if (sort_type == eSortTypeItem.ID_1) { return SystemTextLabel.TXT_COMMON_SORT_ID01; }
        if (sort_type == eSortTypeItem.ID_2) { return SystemTextLabel.TXT_COMMON_SORT_ID02; }
        if (sort_type == eSortTypeItem.NAME_1) { return SystemTextLabel.TXT_COMMON_SORT_NAME01; }
        if (sort_type == eSortTypeItem.NAME_2) { return SystemTextLabel.TXT_COMMON_SORT_NAME02; }
        if (sort_type == eSortTypeItem.HAVE_1) { return SystemTextLabel.TXT_COMMON_SORT_OWN01; }
        if (sort_type == eSortTypeItem.HAVE_2) { return SystemTextLabel.TXT_COMMON_SORT_OWN02; }
        return SystemTextLabel.NONE;
    }

    /// <summary>
    /// GetSortTextLabel.
    /// </summary>
    public SystemTextLabel GetSortTextLabel(eSortTypeEquip1 sort_type)
    {
        // Same mapping as the item overload, picked when the argument is cast to eSortTypeEquip1.
        if (sort_type == eSortTypeEquip1.ID_1) { return SystemTextLabel.TXT_COMMON_SORT_ID01; }
        if (sort_type == eSortTypeEquip1.ID_2) { return SystemTextLabel.TXT_COMMON_SORT_ID02; }
        if (sort_type == eSortTypeEquip1.NAME_1) { return SystemTextLabel.TXT_COMMON_SORT_NAME01; }
        if (sort_type == eSortTypeEquip1.NAME_2) { return SystemTextLabel.TXT_COMMON_SORT_NAME02; }
        if (sort_type == eSortTypeEquip1.HAVE_1) { return SystemTextLabel.TXT_COMMON_SORT_OWN01; }
        if (sort_type == eSortTypeEquip1.HAVE_2) { return SystemTextLabel.TXT_COMMON_SORT_OWN02; }
        return SystemTextLabel.NONE;
    }
    /// <summary>
    /// GetSortTextLabel.
    /// </summary>
    public SystemTextLabel GetSortTextLabel(eSortTypeEquip2 sort_type)
    {
        // Same mapping, picked for eSortTypeEquip2.
        if (sort_type == eSortTypeEquip2.ID_1) { return SystemTextLabel.TXT_COMMON_SORT_ID01; }
        if (sort_type == eSortTypeEquip2.ID_2) { return SystemTextLabel.TXT_COMMON_SORT_ID02; }
        if (sort_type == eSortTypeEquip2.NAME_1) { return SystemTextLabel.TXT_COMMON_SORT_NAME01; }
        if (sort_type == eSortTypeEquip2.NAME_2) { return SystemTextLabel.TXT_COMMON_SORT_NAME02; }
        if (sort_type == eSortTypeEquip2.HAVE_1) { return SystemTextLabel.TXT_COMMON_SORT_OWN01; }
        if (sort_type == eSortTypeEquip2.HAVE_2) { return SystemTextLabel.TXT_COMMON_SORT_OWN02; }
        return SystemTextLabel.NONE;
    }

    /// <summary>
    /// GetSortTextLabel.
    /// </summary>
    public SystemTextLabel GetSortTextLabel(eSortTypeRune sort_type)
    {
        // Same mapping, picked for eSortTypeRune.
        if (sort_type == eSortTypeRune.ID_1) { return SystemTextLabel.TXT_COMMON_SORT_ID01; }
        if (sort_type == eSortTypeRune.ID_2) { return SystemTextLabel.TXT_COMMON_SORT_ID02; }
        if (sort_type == eSortTypeRune.NAME_1) { return SystemTextLabel.TXT_COMMON_SORT_NAME01; }
        if (sort_type == eSortTypeRune.NAME_2) { return SystemTextLabel.TXT_COMMON_SORT_NAME02; }
        if (sort_type == eSortTypeRune.HAVE_1) { return SystemTextLabel.TXT_COMMON_SORT_OWN01; }
        if (sort_type == eSortTypeRune.HAVE_2) { return SystemTextLabel.TXT_COMMON_SORT_OWN02; }
        return SystemTextLabel.NONE;
    }


    /// <summary>
    /// SetSortType.
    /// </summary>
    public void SetSortType(int sort_type)
    {
        // Stores the order for the current tab, shows its label on the X-button sort key, and
        // sorts m_ItemInfoList in place. Odd values run the ascending comparer and then reverse
        // the whole list, so entries with equal keys also come out reversed. Values outside 0–5
        // leave the order from CreateList. Example: 5 in the ITEM tab sorts by ItemInfoItemOwned,
        // then reverses.
        m_SortType[(int)m_Category] = sort_type;
        if (m_Category == eCategoryType.ITEM)
        {
            // The cast picks the GetSortTextLabel overload for this tab's enum.
            m_Item.itemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeItem)m_SortType[(int)m_Category]));
            if (m_SortType[(int)m_Category] == 0)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoItemID);
            }
            if (m_SortType[(int)m_Category] == 1)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoItemID);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 2)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoItemName);
            }
            if (m_SortType[(int)m_Category] == 3)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoItemName);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 4)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoItemOwned);
            }
            if (m_SortType[(int)m_Category] == 5)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoItemOwned);
                m_ItemInfoList.Reverse();
            }
        }
        if (m_Category == eCategoryType.EQUIP_1)
        {
            // Both equipment tabs use the same equipment comparers; only the label overload
            // differs.
            m_Item.itemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeEquip1)m_SortType[(int)m_Category]));
            if (m_SortType[(int)m_Category] == 0)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipID);
            }
            if (m_SortType[(int)m_Category] == 1)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipID);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 2)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipName);
            }
            if (m_SortType[(int)m_Category] == 3)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipName);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 4)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned);
            }
            if (m_SortType[(int)m_Category] == 5)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned);
                m_ItemInfoList.Reverse();
            }
        }
        if (m_Category == eCategoryType.EQUIP_2)
        {
            m_Item.itemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeEquip2)m_SortType[(int)m_Category]));
            if (m_SortType[(int)m_Category] == 0)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipID);
            }
            if (m_SortType[(int)m_Category] == 1)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipID);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 2)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipName);
            }
            if (m_SortType[(int)m_Category] == 3)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipName);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 4)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned);
            }
            if (m_SortType[(int)m_Category] == 5)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoEquipOwned);
                m_ItemInfoList.Reverse();
            }
        }
        if (m_Category == eCategoryType.RUNE)
        {
            // Rune comparers follow the same even/odd pattern as the other tabs.
            m_Item.itemList.SetSortKey(eKeyConfig.X, GetSortTextLabel((eSortTypeRune)m_SortType[(int)m_Category]));
            if (m_SortType[(int)m_Category] == 0)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoRuneID);
            }
            if (m_SortType[(int)m_Category] == 1)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoRuneID);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 2)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoRuneName);
            }
            if (m_SortType[(int)m_Category] == 3)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoRuneName);
                m_ItemInfoList.Reverse();
            }
            if (m_SortType[(int)m_Category] == 4)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoRuneOwned);
            }
            if (m_SortType[(int)m_Category] == 5)
            {
                m_ItemInfoList.Sort(MCompare.ItemInfoRuneOwned);
                m_ItemInfoList.Reverse();
            }
        }

        // Redraw runs once after sorting, which calls OnListUpdate for the rows so the displayed
        // order and the detail panel match the new order.
        m_Item.itemList.Redraw();
    }

    /// <summary>
    /// SetCategory.
    /// </summary>
    private void SetCategory(eCategoryType categoty)
    {
        // Column labels depend on the tab: the equipment tabs show a second column label, the
        // others show only the first.
        m_Category = categoty;
        if (m_Category == eCategoryType.ITEM)
        {
            m_Item.itemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.NONE);
        }
        if (m_Category == eCategoryType.EQUIP_1 ||
            m_Category == eCategoryType.EQUIP_2)
        {
            m_Item.itemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE);
        }
        if (m_Category == eCategoryType.RUNE)
        {
            m_Item.itemList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.NONE);
        }

        // Highlights the tab by its integer value, relying on the tab order set in InitializeList.
        m_Item.category.SetButtonActive((int)m_Category);

        // Reapplies the filter stored for the new tab, which rebuilds, sorts and redraws the list.
        SetListCategory(m_ListCategory[(int)m_Category]);
    }

    /// <summary>
    /// SetListCategory.
    /// </summary>
    private void SetListCategory(int list_categoty)
    {
        // Stores the filter, then sets up the icon strip and the window title, then rebuilds and
        // sorts the list. CreateList must come before SetSortType because it clears and refills
        // m_ItemInfoList, and SetSortType then sorts that new content.
        m_ListCategory[(int)m_Category] = list_categoty;

        if (m_Category == eCategoryType.EQUIP_1 ||
            m_Category == eCategoryType.EQUIP_2 ||
            m_Category == eCategoryType.RUNE)
        {
            // The icon strip is cleared and refilled on every call, so the icons always belong to
            // the current tab. Their order matches the index tests in CheckItem (index 0 is
            // COMMON_ALL, meaning no filter).
            m_Item.itemList.InitCategory();

            if (m_Category == eCategoryType.EQUIP_1)
            {
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_ALL);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_KNIFE);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_ONESWORD);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_TWOSWORD);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_STAFF);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_MACE);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_GLOVE);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_SPEAR);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_BOW);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_GUN);

                // Filter 0 shows the generic weapon title. Other indices look up the
                // EquipTypeLabel with the same number and use its ListLabelName.
                if (m_ListCategory[(int)m_Category] == 0)
                {
                    m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_WEAPON);
                }
                if (m_ListCategory[(int)m_Category] != 0)
                {
                    EquipType data = ExcelDBController.GetData((EquipTypeLabel)m_ListCategory[(int)m_Category]);
                    m_Item.itemList.SetWindowText(data.ListLabelName);
                }
            }
            if (m_Category == eCategoryType.EQUIP_2)
            {
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_ALL);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_SHIELD);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_CLOTH);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_LIGHTARMOR);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_HEAVYARMOR);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_HELM);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_RING);
                m_Item.itemList.AddCategory(BaseIconLabel.EQUIP_SHOES);

                if (m_ListCategory[(int)m_Category] == 0)
                {
                    m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ARMOR);
                }
                if (m_ListCategory[(int)m_Category] != 0)
                {
                    // EQUIP_2 filter indices start again at 1, so 9 is added before the lookup:
                    // filter 1 reads EquipTypeLabel value 10, and filter 7 reads value 16.
                    EquipType data = ExcelDBController.GetData((EquipTypeLabel)( m_ListCategory[(int)m_Category] + 9 ) );
                    m_Item.itemList.SetWindowText(data.ListLabelName);
                }
            }
            if (m_Category == eCategoryType.RUNE)
            {
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_ALL);
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY01);
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY02);
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY03);
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY04);
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY05);
                m_Item.itemList.AddCategory(BaseIconLabel.COMMON_RUNE_CATEGORY06);

                if (m_ListCategory[(int)m_Category] == 0)
                {
                    m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_RUNE);
                }
                if (m_ListCategory[(int)m_Category] != 0)
                {
                    // Rune filters are cast straight to RuneTypeLabel, so filter 3 looks up
                    // RuneTypeLabel value 3.
                    RuneType data = ExcelDBController.GetData((RuneTypeLabel)m_ListCategory[(int)m_Category]);
                    m_Item.itemList.SetWindowText(data.ListLabelName);
                }
            }

            // SetCategory applies the icons just added, and SetCategorySelect highlights the
            // stored filter index.
            m_Item.itemList.SetCategory();
            m_Item.itemList.SetCategorySelect(m_ListCategory[(int)m_Category]);
        }
        else
        {
            // The ITEM tab has no sub-categories, so the strip is hidden and the title is fixed.
            m_Item.itemList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ITEM);
            m_Item.itemList.SetCategoryActive(false);
        }

        CreateList();

        SetSortType(m_SortType[(int)m_Category]);
    }

    /// <summary>
    /// CreateList.
    /// </summary>
    private void CreateList()
    {
        // Rebuilds the visible list from HaveList in its stored order. Null entries, entries with
        // num6 of 0 or less, and entries that fail CheckItem for the current tab and filter are
        // skipped.
        m_ItemInfoList.Clear();
        ItemInfo tempPointer = null;
        for (int iCnt = 0; iCnt < GlobalParam.I.s.HaveList.Count; ++iCnt)
        {
            tempPointer = GlobalParam.I.s.HaveList[iCnt];
            if (tempPointer == null) { continue; }
            if (tempPointer.num6 <= 0) { continue; }
            if (CheckItem(tempPointer) == false) { continue; }
            RLib.AddEx(m_ItemInfoList, tempPointer);
        }
        // With nothing to list, no row is ever selected and OnListUpdate would never call
        // UpdateInfo, so the panels are closed here.
        if (m_ItemInfoList.Count <= 0)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
        }

        // Passes the new row count to the list before SetSortType redraws it.
        m_Item.itemList.SetListMaxToInitPos(m_ItemInfoList.Count);
    }

    /// <summary>
    /// CheckItem.
    /// </summary>
    private bool CheckItem(ItemInfo pItemInfo)
    {
        // カテゴリーチェック
        if (m_Category == eCategoryType.EQUIP_1 ||
            m_Category == eCategoryType.EQUIP_2)
        {
            // Equipment tabs accept only entries with an equipment label. The slot then splits
            // them: EQUIP_1 keeps WEAPON-slot gear and EQUIP_2 keeps every other slot.
            if (pItemInfo.equip == EquipLabel.NONE) { return false; }
            Equip equip = ExcelDBController.GetData(pItemInfo.equip);
            if (m_Category == eCategoryType.EQUIP_1)
            {
                if (equip.EquipSlot != eEquipSlot.WEAPON) { return false; }
                // Filter indices 1–9 each require one EquipType, in the same order as the icons
                // added in SetListCategory. Filter 0 passes every type. For example, filter 8
                // keeps only BOW entries.
                if (m_ListCategory[(int)m_Category] == 1 && (equip.EquipType != EquipTypeLabel.NIFE)) { return false; }
                if (m_ListCategory[(int)m_Category] == 2 && (equip.EquipType != EquipTypeLabel.SOWD)) { return false; }
                if (m_ListCategory[(int)m_Category] == 3 && (equip.EquipType != EquipTypeLabel.WSWD)) { return false; }
                if (m_ListCategory[(int)m_Category] == 4 && (equip.EquipType != EquipTypeLabel.ROD)) { return false; }
                if (m_ListCategory[(int)m_Category] == 5 && (equip.EquipType != EquipTypeLabel.CLUB)) { return false; }
                if (m_ListCategory[(int)m_Category] == 6 && (equip.EquipType != EquipTypeLabel.FIST)) { return false; }
                if (m_ListCategory[(int)m_Category] == 7 && (equip.EquipType != EquipTypeLabel.SPEA)) { return false; }
                if (m_ListCategory[(int)m_Category] == 8 && (equip.EquipType != EquipTypeLabel.BOW)) { return false; }
                if (m_ListCategory[(int)m_Category] == 9 && (equip.EquipType != EquipTypeLabel.BOWGUN)) { return false; }
            }
            if (m_Category == eCategoryType.EQUIP_2)
            {
                if (equip.EquipSlot == eEquipSlot.WEAPON) { return false; }
                // Filters 1–7 in EQUIP_2 follow the icon order for that tab; 0 passes every
                // non-weapon entry.
                if (m_ListCategory[(int)m_Category] == 1 && (equip.EquipType != EquipTypeLabel.SILD)) { return false; }
                if (m_ListCategory[(int)m_Category] == 2 && (equip.EquipType != EquipTypeLabel.BODY_CLOTH)) { return false; }
                if (m_ListCategory[(int)m_Category] == 3 && (equip.EquipType != EquipTypeLabel.BODY_LIGHT)) { return false; }
                if (m_ListCategory[(int)m_Category] == 4 && (equip.EquipType != EquipTypeLabel.BODY_HEAVY)) { return false; }
                if (m_ListCategory[(int)m_Category] == 5 && (equip.EquipType != EquipTypeLabel.ACCE_HELM)) { return false; }
                if (m_ListCategory[(int)m_Category] == 6 && (equip.EquipType != EquipTypeLabel.ACCE_RING)) { return false; }
                if (m_ListCategory[(int)m_Category] == 7 && (equip.EquipType != EquipTypeLabel.ACCE_SHOES)) { return false; }
            }
        }
        if (m_Category == eCategoryType.RUNE)
        {
            // Rune entries need a rune label. Filters 1–6 match one RuneType each in icon order,
            // and 0 passes all.
            if (pItemInfo.rune == RuneLabel.NONE) { return false; }
            Rune rune = ExcelDBController.GetData(pItemInfo.rune);
            if (m_ListCategory[(int)m_Category] == 1 && (rune.RuneType != RuneTypeLabel.RUNE_TYPE_PARAM)) { return false; }
            if (m_ListCategory[(int)m_Category] == 2 && (rune.RuneType != RuneTypeLabel.RUNE_TYPE_SPEC)) { return false; }
            if (m_ListCategory[(int)m_Category] == 3 && (rune.RuneType != RuneTypeLabel.RUNE_TYPE_RESIST)) { return false; }
            if (m_ListCategory[(int)m_Category] == 4 && (rune.RuneType != RuneTypeLabel.RUNE_TYPE_ADD)) { return false; }
            if (m_ListCategory[(int)m_Category] == 5 && (rune.RuneType != RuneTypeLabel.RUNE_TYPE_CASE)) { return false; }
            if (m_ListCategory[(int)m_Category] == 6 && (rune.RuneType != RuneTypeLabel.RUNE_TYPE_OTHER)) { return false; }
        }
        if (m_Category == eCategoryType.ITEM)
        {
            // The ITEM tab has no sub-filter; any entry with an item label passes.
            if (pItemInfo.item == ItemLabel.NONE) { return false; }
        }
        return true;
    }

    /// <summary>
    /// GetListSelect.
    /// </summary>
    private ItemInfo GetListSelect()
    {
        // Turns the list cursor into an entry. A negative cursor or one at or past Count gives
        // null, and so does any cursor when the list is empty; UpdateInfo treats null by closing
        // the panels.
        int selectPos = m_Item.itemList.GetSelectPosition();
        if (selectPos < 0) { return null; }
        if (selectPos >= m_ItemInfoList.Count) { return null; }
        return m_ItemInfoList[selectPos];
    }

    //==========================================
    // 詳細情報

    /// <summary>
    /// OnListUpdate.
    /// </summary>
    private void OnListUpdate(int _index, int _selectPos, Component _item)
    {
        // Called by the scroll list for each row it draws: _index is the entry for this row and
        // _selectPos is the cursor. The row component is used as UIScrollList_ChildBase, and
        // AllDisable clears it first so a reused row shows nothing left over from its previous
        // entry.
        UIScrollList_ChildBase childbase = _item as UIScrollList_ChildBase;
        childbase.AllDisable();
        if (m_ItemInfoList.Count <= 0) { return; }
        if (_index < 0) { return; }
        if (_index >= m_ItemInfoList.Count) { return; }
        ItemInfo tempPointer = m_ItemInfoList[_index];

        // カーソル
        childbase.selectImage.SetActive(_selectPos == _index);
        // The detail panel follows the cursor because the selected row calls UpdateInfo while it
        // is being drawn.
        if (_selectPos == _index)
        {
            UpdateInfo(tempPointer);
        }

        // アイテム
        if (tempPointer.item != ItemLabel.NONE)
        {
            // Item rows show the count against the carry limit from GetHaveMax. The count turns
            // red once it reaches the limit: with a max of 99, 98 is drawn in the base colour and
            // 99 in red.
            Item item = ExcelDBController.GetData(tempPointer.item);
            WrappingText.SetLanguageText(childbase.txtName, item.ItemName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(tempPointer));
            WrappingImage.SetIcon(childbase.iconImage, item.IconName);
            int max = SingletonMonoBehaviour<GlobalParam>.I.GetHaveMax(tempPointer);
            childbase.objectItemTxtS.enabled = true;
            WrappingText.SetNum(childbase.objectItemTxtNum, tempPointer.num6, (tempPointer.num6 < max) ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED);
            WrappingText.SetNum(childbase.objectItemTxtMax, max);
        }
        // 装備
        if (tempPointer.equip != EquipLabel.NONE)
        {
            // Equipment rows use the first icon name. equip_num4 goes in the second number field,
            // with a final argument that is true only when it is above 0. num6 goes in the first
            // field.
            Equip equip = ExcelDBController.GetData(tempPointer.equip);
            WrappingText.SetLanguageText(childbase.txtName, equip.EquipName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(tempPointer));
            WrappingImage.SetIcon(childbase.iconImage, equip.IconName[0]);
            WrappingText.SetNum(childbase.object02TxtNum, tempPointer.equip_num4, SetColorLabel.COLOR_TXT_BASE, tempPointer.equip_num4 > 0);
            WrappingText.SetNum(childbase.object01TxtNum, tempPointer.num6);
        }
        // ルーン
        if (tempPointer.rune != RuneLabel.NONE)
        {
            // Rune rows show the name, the icon and num6 only.
            Rune rune = ExcelDBController.GetData(tempPointer.rune);
            WrappingText.SetLanguageText(childbase.txtName, rune.RuneName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(tempPointer));
            WrappingImage.SetIcon(childbase.iconImage, rune.IconName);
            WrappingText.SetNum(childbase.object01TxtNum, tempPointer.num6);
        }
    }


    //==========================================
    // 基本プロセス
    /// <summary>
    /// GetPhaseName.
    /// </summary>
    override protected string GetPhaseName(int no) { return ((ePhase)no).ToString(); }

    /// <summary>
    /// Senece_IAwake.
    /// </summary>
    public override System.Collections.IEnumerator Senece_IAwake()
    {
        // Only registers the phase callbacks; the start routine given to RegistPhase runs later
        // through SeqBase.
        SceneAwake_Item();
        yield break;
    }

    /// <summary>
    /// Seq_IStart.
    /// </summary>
    public override System.Collections.IEnumerator Seq_IStart()
    {
        // Caches the menu objects from the world-map scene. Every phase method reads these fields,
        // so they must be set before SeqStart_Item runs.
        m_Top						= Scene_WorldMap_Behaviour.R.MENU.top;
        m_Item = Scene_WorldMap_Behaviour.R.MENU.item;
        m_SortList					= Scene_WorldMap_Behaviour.R.MENU.sortList;

        m_Item.StartFunc();

        // The sort list stays disabled until X opens it through InitializeSortList.
        m_SortList.SetDisable();

        yield return Seq_Start_IEnd();
        yield break;
    }

    /// <summary>
    /// Seq_IEnd.
    /// </summary>
    public override System.Collections.IEnumerator Seq_IEnd()
    {
        // References are released only after the base end routine finishes, so nothing it triggers
        // reaches nulled fields.
        yield return Seq_End_IEnd();

        /* クリアー */
        m_Top						= null;
        m_Item = null;
        m_SortList					= null;
        yield break;
    }

    /// <summary>
    /// Seq_Update.
    /// </summary>
    public override void Seq_Update()
    {
        /* フェード中 */
        if (Scene_System_Behaviour.R.isFade()) { return; }

        // Phase input is skipped entirely while the system fade is active. Otherwise the base list
        // update runs.
        Seq_ListUpdate();
    }


    //==========================================
    // 変数

    private int[]						m_SortType				= new int[4];				// ソート
    /// <summary>
    /// Filter index per tab, indexed by eCategoryType, with 0 meaning all. Kept across tab switches
    /// and reset by InitializeList.
    /// </summary>
    private int[]						m_ListCategory			= new int[4];				// カテゴリー
    /// <summary>
    /// Equipment detail page, 0 or 1, toggled by Y and passed to equipInfo.SetParam.
    /// </summary>
    private int							m_EquipPage				= 0;
    /// <summary>
    /// Number of filter icons per tab, used as the wrap bound for L2/R2. It must match the icon
    /// count in SetListCategory.
    /// </summary>
    private int[]						m_ListCategoryMax		= new int[4];
    /// <summary>
    /// Filtered and sorted view for the current tab. Row indices from the scroll list index into it
    /// directly, and CreateList rebuilds it on every filter or tab change.
    /// </summary>
    private List<ItemInfo>				m_ItemInfoList			= new List<ItemInfo>(512);


    /// <summary>
    /// Starts as 0 (ITEM); InitializeList and SetCategory set it again.
    /// </summary>
    private eCategoryType               m_Category              = 0;
    /// <summary>
    /// Confirm action passed to SortListUpdate. It is invoked at the end of SortListUpdateOK, after
    /// the order has been applied.
    /// </summary>
    private System.Action				m_OnSortOK				= null;						// 適用ボタン
    /// <summary>
    /// Set in Seq_IStart and set back to null in Seq_IEnd, like the two fields below.
    /// </summary>
    private WorldMap_Menu_Top			m_Top					= null;
    private WorldMap_Menu_Item			m_Item					= null;
    private UIScrollSortList			m_SortList              = null;

}
