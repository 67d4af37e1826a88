/*
 * Runs three system sub-screens from one phase machine: a browser for owned items with tabs and a
 * sort phase, a key-configuration screen, and a load screen. Each SceneAwake_ method registers the
 * announce and update callbacks for its phases. Start methods hide the main widgets, open the
 * screen, set the phase and refresh the key prompts. End methods restore the main widgets and
 * return to a command phase. For items, CreateSystemItemList filters GlobalParam.I.s.HaveList
 * through CheckSystemItem into m_SystemItemInfoList, which the scroll list draws row by row and
 * which feeds the detail panels.
 */
using System;
using System.Text;

using UnityEngine;
using lorriMex;

public partial class Seq_Battle_CharaSelect : SeqBase
{
    /// <summary>
    /// Rebuilds the shown list for the current tab and sub-filter. An entry is skipped when it is
    /// null, when its num6 is zero or less, or when CheckSystemItem rejects it.
    /// </summary>
    void CreateSystemItemList()
    {
        // The list is cleared first so that switching tab or sub-filter replaces the entries
        // instead of adding to them.
        m_SystemItemInfoList.Clear();
        ItemInfo pItemInfo = null;
        for (int i = 0; i < GlobalParam.I.s.HaveList.Count; i++)
        {
            pItemInfo = GlobalParam.I.s.HaveList[i];
            if (pItemInfo == null) { continue; }
            if (pItemInfo.num6 <= 0) { continue; }
            if (CheckSystemItem(pItemInfo) == false) { continue; }
            m_SystemItemInfoList.AddEx(pItemInfo);
        }
        // When the list is empty, OnSystemItemListUpdate returns before it reaches
        // UpdateSystemItemInfo, so the detail panels must be closed here or they would keep
        // showing the last entry.
        if (m_SystemItemInfoList.Count <= 0)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
        }
        // The scroll list is sized from the new count, so this must come after the filtering loop.
        m_Item.itemList.SetListMaxToInitPos(m_SystemItemInfoList.Count);
    }
    /// <summary>
    /// Accepts or rejects one entry for the current tab. The sub-filter is m_SystemItemListCategory
    /// indexed by the tab's enum value. A sub-filter of 0 matches no branch, so every entry of the
    /// tab's kind passes. Example: EQUIP_1 with sub-filter 2 keeps only SOWD weapons, and EQUIP_2
    /// with sub-filter 6 keeps only ACCE_RING.
    /// </summary>
    bool CheckSystemItem(ItemInfo pItemInfo)
    {
        //装備
        if (m_SystemItemCategory == eCategoryType.EQUIP_1
            || m_SystemItemCategory == eCategoryType.EQUIP_2)
        {
            // An equip id of zero marks a non-equipment entry, so items and runes never appear on
            // either equipment tab. The table lookup below runs only after this check.
            if (pItemInfo.equip == 0) { return false; }
            Equip pData = ExcelDBController.GetData(pItemInfo.equip);
            if (m_SystemItemCategory == eCategoryType.EQUIP_1)
            {
                // Weapons are the equipment entries whose EquipSlot is WEAPON. EQUIP_2 below
                // takes every entry that has a slot, so the two tabs split all equipment between
                // them.
                if (pData.EquipSlot != eEquipSlot.WEAPON) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 1
                    && pData.EquipType != EquipTypeLabel.NIFE) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 2
                    && pData.EquipType != EquipTypeLabel.SOWD) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 3
                    && pData.EquipType != EquipTypeLabel.WSWD) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 4
                    && pData.EquipType != EquipTypeLabel.ROD) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 5
                    && pData.EquipType != EquipTypeLabel.CLUB) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 6
                    && pData.EquipType != EquipTypeLabel.FIST) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 7
                    && pData.EquipType != EquipTypeLabel.SPEA) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 8
                    && pData.EquipType != EquipTypeLabel.BOW) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 9
                    && pData.EquipType != EquipTypeLabel.BOWGUN) { return false; }
            }
            if (m_SystemItemCategory == eCategoryType.EQUIP_2)
            {
                // This test is the exact opposite of the WEAPON test for EQUIP_1, so an entry can
                // pass the slot test of only one of the two tabs.
                if (pData.EquipSlot == eEquipSlot.WEAPON) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 1
                    && pData.EquipType != EquipTypeLabel.SILD) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 2
                    && pData.EquipType != EquipTypeLabel.BODY_CLOTH) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 3
                    && pData.EquipType != EquipTypeLabel.BODY_LIGHT) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 4
                    && pData.EquipType != EquipTypeLabel.BODY_HEAVY) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 5
                    && pData.EquipType != EquipTypeLabel.ACCE_HELM) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 6
                    && pData.EquipType != EquipTypeLabel.ACCE_RING) { return false; }
                if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 7
                    && pData.EquipType != EquipTypeLabel.ACCE_SHOES) { return false; }
            }
        }
        //ルーン
        if (m_SystemItemCategory == eCategoryType.RUNE)
        {
            // A rune id of zero rejects every non-rune entry. The sub-filters 1 to 6 each require
            // one RuneType.
            if (pItemInfo.rune == 0) { return false; }
            Rune pData = ExcelDBController.GetData(pItemInfo.rune);
            if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 1
                && pData.RuneType != RuneTypeLabel.RUNE_TYPE_PARAM) { return false; }
            if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 2
                && pData.RuneType != RuneTypeLabel.RUNE_TYPE_SPEC) { return false; }
            if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 3
                && pData.RuneType != RuneTypeLabel.RUNE_TYPE_RESIST) { return false; }
            if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 4
                && pData.RuneType != RuneTypeLabel.RUNE_TYPE_ADD) { return false; }
            if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 5
                && pData.RuneType != RuneTypeLabel.RUNE_TYPE_CASE) { return false; }
            if (m_SystemItemListCategory[(int)m_SystemItemCategory] == 6
                && pData.RuneType != RuneTypeLabel.RUNE_TYPE_OTHER) { return false; }
        }
        //その他
        if (m_SystemItemCategory == eCategoryType.ITEM
            && pItemInfo.item == 0) { return false; }
        // Entries reach this point only after passing the checks for their tab. On the ITEM tab,
        // the only requirement is a nonzero item id.
        return true;
    }
    /// <summary>
    /// Returns null when the list's select position is negative or past the end, for example on an
    /// empty list. UpdateSystemItemInfo treats null as an instruction to close every panel.
    /// </summary>
    ItemInfo GetSystemItemListSelect()
    {
        int nSelect = m_Item.itemList.GetSelectPosition();
        if (nSelect < 0 || nSelect >= m_SystemItemInfoList.Count) { return null; }
        return m_SystemItemInfoList[nSelect];
    }
    /// <summary>
    /// Callback for each visible row. _index is the data index of that row, and _selectPos is the
    /// selected data index.
    /// </summary>
    void OnSystemItemListUpdate(int _index, int _selectPos, Component _item)
    {
        UIScrollList_ChildBase pItem = _item as UIScrollList_ChildBase;
        // The row is cleared before any early return. Reused rows therefore keep no stale name or
        // icon, and rows past the end of the list stay blank.
        pItem.AllDisable();
        if (m_SystemItemInfoList.Count <= 0
            || _index < 0 || _index >= m_SystemItemInfoList.Count) { return; }
        ItemInfo pIteminfo = m_SystemItemInfoList[_index];
        pItem.selectImage.SetActive(_selectPos == _index);
        // The detail panel is refreshed from inside the row draw, so it follows the selection
        // whenever the scroll list redraws the selected row.
        if (_selectPos == _index) { UpdateSystemItemInfo(pIteminfo); }
        if (pIteminfo.item != 0)
        {
            Item pData = ExcelDBController.GetData(pIteminfo.item);
            WrappingText.SetLanguageText(pItem.txtName, pData.ItemName, GlobalParam.I.GetNameColor(pIteminfo, SetColorLabel.COLOR_TXT_BASE));
            WrappingImage.SetIcon(pItem.iconImage, pData.IconName);
            int HaveMax = GlobalParam.I.GetHaveMax(pIteminfo);
            pItem.objectItemTxtS.enabled = true;
            // The count turns red once num6 reaches the cap from GetHaveMax. For example, with a
            // cap of 99, a count of 98 draws in the base colour and 99 draws red.
            WrappingText.SetNum(pItem.objectItemTxtNum, pIteminfo.num6,
                pIteminfo.num6 < HaveMax ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED);
            WrappingText.SetNum(pItem.objectItemTxtMax, HaveMax);
        }
        if (pIteminfo.equip != 0)
        {
            Equip pData = ExcelDBController.GetData(pIteminfo.equip);
            WrappingText.SetLanguageText(pItem.txtName, pData.EquipName, GlobalParam.I.GetNameColor(pIteminfo, SetColorLabel.COLOR_TXT_BASE));
            // For equipment, IconName is indexed and its first element is used. Items and runes
            // pass IconName directly.
            WrappingImage.SetIcon(pItem.iconImage, pData.IconName[0]);
            // The final argument is the flag equip_num4 > 0, so a zero value is passed with that
            // flag false.
            WrappingText.SetNum(pItem.object02TxtNum, pIteminfo.equip_num4, SetColorLabel.COLOR_TXT_BASE
                , pIteminfo.equip_num4 > 0);
            WrappingText.SetNum(pItem.object01TxtNum, pIteminfo.num6, SetColorLabel.COLOR_TXT_BASE);
        }
        if (pIteminfo.rune != 0)
        {
            Rune pData = ExcelDBController.GetData(pIteminfo.rune);
            WrappingText.SetLanguageText(pItem.txtName, pData.RuneName, GlobalParam.I.GetNameColor(pIteminfo, SetColorLabel.COLOR_TXT_BASE));
            WrappingImage.SetIcon(pItem.iconImage, pData.IconName);
            WrappingText.SetNum(pItem.object01TxtNum, pIteminfo.num6, SetColorLabel.COLOR_TXT_BASE);
        }
    }
    void SceneAwake_SystemItem()
    {
        // Only the key-announce and update slots are filled; the other two are null.
        RegistPhase(null, PhaseKeyAnnounceUpdate_SystemItem, PhaseUpdate_SystemItem, null);
    }
    /// <summary>
    /// Builds the key prompts for whichever item phase is active. On the list phase the message is
    /// chosen by tab, and the Y prompt appears only on the two equipment tabs, matching where
    /// PhaseUpdate_SystemItem reacts to Y.
    /// </summary>
    void PhaseKeyAnnounceUpdate_SystemItem()
    {
        if (GetPhase() == (int)ePhase.SYSTEM_ITEM)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);
            if (m_SystemItemCategory == eCategoryType.EQUIP_1
                || m_SystemItemCategory == eCategoryType.EQUIP_2)
            {
                UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE);
            }
            if (m_SystemItemCategory == eCategoryType.ITEM)
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_ITEM);
            if (m_SystemItemCategory == eCategoryType.EQUIP_1)
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_WEAPON);
            if (m_SystemItemCategory == eCategoryType.EQUIP_2)
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_ARMOR);
            if (m_SystemItemCategory == eCategoryType.RUNE)
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM_RUNE);
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
        if (GetPhase() == (int)ePhase.SYSTEM_ITEM_SORT)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }
    void StartSystemItem()
    {
        // m_Item and m_SortList are cached first because every later call in this method, and the
        // whole item code path, reads them.
        m_Item = m_UIMain.systemItem;
        m_SortList = m_UIMain.systemSortList;
        m_UIMain.operationInfoFront.EndAnimation();
        m_UIMain.commandMenu.EndMainAnimation(GetMainMenuMax());
        m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
        m_UIMain.moneyWindow.EndAnimation();
        m_Item.StartFunc();
        m_Item.systemBGAnimation.SetTimeScaleEnable(false);
        m_Item.systemBGAnimation.StartAnimation(eUIAnimation.ALPHA_IN);
        // All detail panels start disabled. They are reopened only when a row is drawn as
        // selected.
        m_SortList.SetDisable();
        m_Item.itemInfo.SetDisable();
        m_Item.operationInfo.SetDisable();
        m_Item.runeInfo.SetDisable();
        m_Item.equipInfo.SetDisable();
        // The list is set up before the phase changes, so the first update and the first prompt
        // build already see filled state.
        InitializeSystemItemList();
        SetPhase((int)ePhase.SYSTEM_ITEM);
        KeyAnnounceUpdate();
    }
    /// <summary>
    /// Reverses StartSystemItem: the main widgets are restored, the item widgets are animated out,
    /// and the phase returns to SYSTEM_COMMAND.
    /// </summary>
    void EndSystemItem()
    {
        m_UIMain.operationInfoFront.StartAnimation();
        m_UIMain.operationInfoFront.SetParam(GlobalParam.I.s.operation);
        m_UIMain.commandMenu.StartMainAnimation(GetMainMenuMax());
        // SetWinLoseMessage is called before winMessage and loseMessage are read, so the two
        // windows show text for GlobalParam.I.s.StageNow.
        GlobalParam.I.SetWinLoseMessage(GlobalParam.I.s.StageNow);
        m_UIMain.winLose.SetWindowParam(0, eUIAnimation.MOVE_RIGHT_IN,
            SystemTextLabel.TXT_DIALOG_NAME_WIN, GlobalParam.I.winMessage);
        m_UIMain.winLose.SetWindowParam(1, eUIAnimation.MOVE_LEFT_IN,
            SystemTextLabel.TXT_DIALOG_NAME_LOSE, GlobalParam.I.loseMessage);
        m_UIMain.winLose.StartAnimation(false);
        m_UIMain.moneyWindow.SetParam(GlobalParam.I.s.Mony);
        m_UIMain.moneyWindow.StartAnimation();
        m_Item.itemList.EndAnimation();
        m_Item.category.EndAnimation();
        m_Item.itemInfo.EndAnimation();
        m_Item.operationInfo.EndAnimation();
        m_Item.runeInfo.EndAnimation();
        m_Item.equipInfo.EndAnimation();
        m_Item.systemBGAnimation.StartAnimation(eUIAnimation.ALPHA_OUT);
        SetPhase((int)ePhase.SYSTEM_COMMAND);
        KeyAnnounceUpdate();
    }
    /// <summary>
    /// Returns true whenever one of its two phases is active, even if no input was acted on, and
    /// returns false for any other phase.
    /// </summary>
    bool PhaseUpdate_SystemItem()
    {
        if (GetPhase() == (int)ePhase.SYSTEM_ITEM)
        {
            // Input is ignored until the scroll list reports it can update, but the frame still
            // counts as handled.
            if (m_Item.itemList.GetUpdateEnable() == false) { return true; }
            //言語切替
            if (GameSystem.I.FuncLaungageChange()) { return true; }
            //リスト移動
            if (GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D))
            {
                int nValue = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.U)) { nValue = -1; }
                if (GameSystem.I.GetPad_Repeat(rPad.D)) { nValue = 1; }
                if (nValue != 0 && m_Item.itemList.AddSelectPos(nValue))
                {
                    SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
                    KeyAnnounceUpdate();
                }
                return true;
            }
            if (GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R))
            {
                int nValue = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.L)) { nValue = -1; }
                if (GameSystem.I.GetPad_Repeat(rPad.R)) { nValue = 1; }
                // A page step moves 11 rows. The sound and prompt refresh happen only when
                // AddPagePos reports a change.
                if (nValue != 0 && m_Item.itemList.AddPagePos(nValue, 11))
                {
                    SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
                    KeyAnnounceUpdate();
                }
                return true;
            }
            //カテゴリ切替
            if (m_SystemItemCategory == eCategoryType.EQUIP_1
                || m_SystemItemCategory == eCategoryType.EQUIP_2
                || m_SystemItemCategory == eCategoryType.RUNE)
            {
                // Sub-filters wrap around. With a maximum of 10, going back from 0 gives 9 and
                // going forward from 9 gives 0. Pressing L2 and R2 together cancels out, and
                // nothing happens.
                int n = m_SystemItemListCategory[(int)m_SystemItemCategory];
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.L2)) { --n; }
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.R2)) { ++n; }
                if (n != m_SystemItemListCategory[(int)m_SystemItemCategory])
                {
                    if (n < 0) { n = m_SystemItemListCategoryMax[(int)m_SystemItemCategory] - 1; }
                    if (n >= m_SystemItemListCategoryMax[(int)m_SystemItemCategory]) { n = 0; }
                    SoundManager.I.PlaySE((int)DF.SE_LIST_CATE);
                    SetSystemItemListCategory(n);
                    KeyAnnounceUpdate();
                }
            }
            // Tab cycling wraps from 0 back to RUNE and from MAX to 0. It runs in the same frame
            // as a sub-filter change, so both can apply at once.
            int nCategory = (int)m_SystemItemCategory;
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.L1)) { --nCategory; }
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.R1)) { ++nCategory; }
            if (nCategory != (int)m_SystemItemCategory)
            {
                if (nCategory < 0) { nCategory = (int)eCategoryType.RUNE; }
                if (nCategory >= (int)eCategoryType.MAX) { nCategory = 0; }
                SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
                SetSystemItemCategory((eCategoryType)nCategory);
                KeyAnnounceUpdate();
            }
            //Y情報切替
            if (m_SystemItemCategory == eCategoryType.EQUIP_1
                || m_SystemItemCategory == eCategoryType.EQUIP_2)
            {
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y))
                {
                    SoundManager.I.PlaySE((int)DF.SE_OK);
                    // Flips m_EquipPage between 0 and 1. The equipment panel is then redrawn for
                    // the current selection, which may be null.
                    m_EquipPage = 1 - m_EquipPage;
                    UpdateSystemItemInfo(GetSystemItemListSelect());
                    return true;
                }
            }
            //ソートへ遷移
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.X))
            {
                SoundManager.I.PlaySE((int)DF.SE_OK);
                // The sort list is initialised before the phase is switched, so the sort phase
                // never runs on an unset list.
                InitializeSystemItemSortList();
                SetPhase((int)ePhase.SYSTEM_ITEM_SORT);
                KeyAnnounceUpdate();
                return true;
            }
            //戻る
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
                EndSystemItem();
                return true;
            }
            // Unmatched input on the list phase still returns true, so this handler keeps owning
            // the frame.
            return true;
        }
        //ソート画面
        if (GetPhase() == (int)ePhase.SYSTEM_ITEM_SORT)
        {
            //言語切替
            if (GameSystem.I.FuncLaungageChange()) { return true; }
            // The sort list receives the prompt refresh, and two callbacks that both return to
            // SYSTEM_ITEM, so confirming and backing out of the sort land on the same phase.
            SystemItemSortListUpdate(KeyAnnounceUpdate,
                () => { SetPhase((int)ePhase.SYSTEM_ITEM); },
                () => { SetPhase((int)ePhase.SYSTEM_ITEM); }
            );
            return true;
        }
        return false;
    }
    /// <summary>
    /// Opens exactly one info panel, with item taking priority over equip and equip over rune. A
    /// null entry closes every panel. Items set both itemInfo and operationInfo. Equipment also
    /// passes m_EquipPage, so the Y toggle selects which page is drawn.
    /// </summary>
    void UpdateSystemItemInfo(ItemInfo pIteminfo)
    {
        if (pIteminfo == null)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            return;
        }
        if (pIteminfo.item != 0)
        {
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.itemInfo.StartAnimation();
            m_Item.itemInfo.SetParam(pIteminfo.item);
            m_Item.operationInfo.SetParam(pIteminfo.item);
        }
        else if (pIteminfo.equip != 0)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.StartAnimation();
            m_Item.equipInfo.SetParam(pIteminfo, m_EquipPage);
        }
        else if (pIteminfo.rune != 0)
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.runeInfo.StartAnimation();
            m_Item.runeInfo.SetParam(pIteminfo.rune);
        }
    }
    void SceneAwake_KeyConfig()
    {
        RegistPhase(null, PhaseKeyAnnounceUpdate_KeyConfig, PhaseUpdate_KeyConfig, null);
    }
    void PhaseKeyAnnounceUpdate_KeyConfig()
    {
        if (GetPhase() == (int)ePhase.SYSTEM_KEY_CONFIG)
        {
            m_UIMain.keyConfig.SetKeyAnnounce();
        }
    }
    /// <summary>
    /// Unlike the other Start methods, this one also closes the sub menu. EndKeyConfig matches this
    /// by rebuilding the sub menu and returning to SYSTEM_COMMAND_SUB rather than SYSTEM_COMMAND.
    /// </summary>
    void StartKeyConfig()
    {
        m_UIMain.operationInfoFront.EndAnimation();
        m_UIMain.commandMenu.EndMainAnimation(GetMainMenuMax());
        m_UIMain.commandMenu.EndSubAnimation(5);
        m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
        m_UIMain.moneyWindow.EndAnimation();
        m_UIMain.keyConfig.StartAnimation();
        // The screen is filled from StaticParam.system.Data.keyConfig.
        m_UIMain.keyConfig.Initialize(StaticParam.system.Data.keyConfig);
        SetPhase((int)ePhase.SYSTEM_KEY_CONFIG);
        KeyAnnounceUpdate();
    }
    void EndKeyConfig()
    {
        m_UIMain.operationInfoFront.StartAnimation();
        m_UIMain.operationInfoFront.SetParam(GlobalParam.I.s.operation);
        m_UIMain.commandMenu.StartMainAnimation(GetMainMenuMax());
        UpdateSubMenu(true);
        GlobalParam.I.SetWinLoseMessage(GlobalParam.I.s.StageNow);
        m_UIMain.winLose.SetWindowParam(0, eUIAnimation.MOVE_RIGHT_IN,
            SystemTextLabel.TXT_DIALOG_NAME_WIN, GlobalParam.I.winMessage);
        m_UIMain.winLose.SetWindowParam(1, eUIAnimation.MOVE_LEFT_IN,
            SystemTextLabel.TXT_DIALOG_NAME_LOSE, GlobalParam.I.loseMessage);
        m_UIMain.winLose.StartAnimation(false);
        m_UIMain.moneyWindow.SetParam(GlobalParam.I.s.Mony);
        m_UIMain.moneyWindow.StartAnimation();
        m_UIMain.keyConfig.EndAnimation();
        SetPhase((int)ePhase.SYSTEM_COMMAND_SUB);
        KeyAnnounceUpdate();
    }
    /// <summary>
    /// On the config phase, keyConfig.UpdateFunc handles input, and its second callback moves to
    /// the save phase. The save phase polls every frame and closes the screen only once
    /// UISave.I.IsBusy() returns false.
    /// </summary>
    bool PhaseUpdate_KeyConfig()
    {
        if (GetPhase() == (int)ePhase.SYSTEM_KEY_CONFIG)
        {
            m_UIMain.keyConfig.UpdateFunc(KeyAnnounceUpdate,
                () => { SetPhase((int)ePhase.SYSTEM_KEY_CONFIG_SAVE); });
            return true;
        }
        if (GetPhase() == (int)ePhase.SYSTEM_KEY_CONFIG_SAVE)
        {
            if (UISave.I.IsBusy()) { return true; }
            EndKeyConfig();
            return true;
        }
        return false;
    }
    void SceneAwake_Load()
    {
        RegistPhase(null, PhaseKeyAnnounceUpdate_Load, PhaseUpdate_Load, null);
    }
    void PhaseKeyAnnounceUpdate_Load()
    {
        if (GetPhase() == (int)ePhase.SYSTEM_LOAD)
        {
            // The list selection indexes slotHeader directly. The slot's isSave is passed as the
            // third argument of the confirm prompt.
            int n = m_UIMain.saveLoad.GetListSelect();
            SaveSlotHeader pHeader = StaticParam.system.Data.slotHeader[n];
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, pHeader.isSave);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            // Category 0 and category 1 each choose a message. Any other value leaves the message
            // unset.
            int t = m_UIMain.saveLoad.GetCategory();
            if (t == 0) { UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_LOAD); }
            if (t == 1) { UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CONTINUE_LOAD); }
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
        if (GetPhase() == (int)ePhase.SYSTEM_LOAD_DIALOG)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }
    void StartLoad()
    {
        // Two selection and scroll entries are reset, so each visit to the load screen starts from
        // slot 0 with no scroll.
        for (int i = 0; i < 2; ++i)
        {
            m_SlotSelect[i] = 0;
            m_SlotScroll[i] = 0f;
        }
        m_UIMain.operationInfoFront.EndAnimation();
        m_UIMain.commandMenu.EndMainAnimation(GetMainMenuMax());
        m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
        m_UIMain.moneyWindow.EndAnimation();
        m_UIMain.saveLoad.StartAnimation();
        // Initialised after the slot state reset above, and before the phase is set.
        m_UIMain.saveLoad.Initialize(SystemTextLabel.TXT_SCENE_LOAD, true, true);
        SetPhase((int)ePhase.SYSTEM_LOAD);
        KeyAnnounceUpdate();
    }
    /// <summary>
    /// Mirrors StartLoad. It restores the same main widgets as EndSystemItem and returns to
    /// SYSTEM_COMMAND.
    /// </summary>
    void EndLoad()
    {
        m_UIMain.operationInfoFront.StartAnimation();
        m_UIMain.operationInfoFront.SetParam(GlobalParam.I.s.operation);
        m_UIMain.commandMenu.StartMainAnimation(GetMainMenuMax());
        GlobalParam.I.SetWinLoseMessage(GlobalParam.I.s.StageNow);
        m_UIMain.winLose.SetWindowParam(0, eUIAnimation.MOVE_RIGHT_IN,
            SystemTextLabel.TXT_DIALOG_NAME_WIN, GlobalParam.I.winMessage);
        m_UIMain.winLose.SetWindowParam(1, eUIAnimation.MOVE_LEFT_IN,
            SystemTextLabel.TXT_DIALOG_NAME_LOSE, GlobalParam.I.loseMessage);
        m_UIMain.winLose.StartAnimation(false);
        m_UIMain.moneyWindow.SetParam(GlobalParam.I.s.Mony);
        m_UIMain.moneyWindow.StartAnimation();
        m_UIMain.saveLoad.EndAnimation();
        SetPhase((int)ePhase.SYSTEM_COMMAND);
        KeyAnnounceUpdate();
    }
}
