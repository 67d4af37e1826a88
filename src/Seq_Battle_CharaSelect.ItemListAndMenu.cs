/*
 * Builds and drives the battle command menu and the item sub-menu for the character under the
 * cursor. PhaseStart_Menu picks the character's jobs, sets the attack and wait slot variants, then
 * calls SetCommand to fill m_CommandList and label each entry; PhaseKeyAnnounceUpdate_Menu repeats
 * the same enable rules for the highlighted entry. For items, CreateItemList collects the held
 * usable items, InitializeItemList binds them to scrollList1 with OnItemListUpdate as the row
 * callback, and SetSortType reorders and redraws them. SetCslRangeDamageItem scores one map cell
 * for the selected item and moves the shared cursor to the best cell seen so far.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;
using UnityEngine.EventSystems;

public partial class Seq_Battle_CharaSelect : SeqBase
{
    /// <summary>
    /// Scores one candidate cell for the currently selected item and moves GlobalParam's cursor
    /// there only if it beats m_ParamMax. m_ParamMax lives outside this call, so calling it over
    /// many cells leaves the cursor on the first cell that reached the highest score. Cells outside
    /// the item's reach are ignored.
    /// </summary>
    private void SetCslRangeDamageItem(MapInfo pMap)
    {
        if (pMap == null)
        {
            return;
        }

        if (!m_Active.IsLenItem(pMap.x, pMap.y))
        {
            return;
        }

        // The item comes from the scroll list's current row, so the list selection must already be
        // set before cells are scored.
        ItemLabel _label   = GetItemListSelect();
        Item      _item    = ExcelDBController.GetData(_label);

        // スキル範囲を取得する
        m_Active.SetRangeItem(_label, pMap.x, pMap.y);
        List<Vector2Int> _list = m_Active.GetRangeItemList();

        // 方向転換
        if (m_CheckDamageNum)
        {
            // Facing is changed on every call that passes the reach check, even when the cell is
            // later not kept.
            m_Active.s.Direct = m_Active.GetLookDirect(pMap.x, pMap.y);
        }

        int _param = 0;
        // Each cell in the area is counted only when it allows range targets, passes the item's
        // target check and holds a character.
        for (int i = 0; i < _list.Count; i++)
        {
            MapInfo _map = m_Battle.GetMapData(_list[i].x, _list[i].y);

            if (_map.SkillRangeTargetEnable == false)
            {
                continue;
            }

            if (m_ItemFunc.TargetCheck(m_Active, _map, eTargetType.NONE) == false)
            {
                continue;
            }

            CharaInfo _chara = _map.GetCharaInfo(true);

            if (_chara == null)
            {
                continue;
            }

            if (m_CheckDamageNum)
            {
                // Damage is capped at what the target still has: 50 HP damage against 40 current
                // HP counts as 40, plus the capped MP damage.
                m_DamageTest.SetParamItem(m_Active, _chara, _label);
                int _dam_hp = m_DamageTest.GetDamageHP();
                int _dam_mp = m_DamageTest.GetDamageMP();
                if (_dam_hp > _chara.s.HpNow) _dam_hp = _chara.s.HpNow;
                if (_dam_mp > _chara.s.MpNow) _dam_mp = _chara.s.MpNow;
                _param += (_dam_hp + _dam_mp);
            } else if (m_CheckHealNum)
            {
                // The item has two damage target slots; each HP or MP slot can raise the running
                // score to that stat's missing percentage.
                for (int i2 = 0; i2 < 2; i2++)
                {
                    eDamageTarget _damage_target = _item.DamageTarget[i2];
                    if (_damage_target == eDamageTarget.HP)
                    {
                        // Integer percent of HP missing: 30 of 120 HP gives 30*100/120 = 25, so
                        // the value is 75.
                        int _heal = (100 - (_chara.s.HpNow * 100 / _chara.GetParam(eCharaParam.HP))); // 100%を万全とする
                        if (_param < _heal) _param = _heal;
                    }

                    if (_damage_target == eDamageTarget.MP)
                    {
                        int _heal = (100 - (_chara.s.MpNow * 100 / _chara.GetParam(eCharaParam.MP)));
                        if (_param < _heal) _param = _heal;
                    }
                }
            } else
            {

                // Items that neither damage nor heal in this check still earn 1 for each target
                // they touch.
                _param++;   // 影響を与えられるのでボーナスをつける
            }

            // The item function's extra score for this target is added in every mode, on top of
            // the mode's own value.
            _param += m_ItemFunc.GetBestScore(m_Active, _chara);
        }
        if (m_CheckDamageNum)
        {
            // Only a strictly higher score replaces the stored best, so ties keep the earlier
            // cell.
            if (m_ParamMax >= _param)
            {
                return;
            }
            m_ParamMax = _param;
        } else
        {
            // A total of 1 or less, for example one plain target with no extra score, is not worth
            // moving the cursor for.
            if (_param <= 1) return;    // 掠りもしないならボツ
            if (m_ParamMax >= _param)
            {
                return;
            }
            m_ParamMax = _param;
        }


        GlobalParam.I.s.CslX = pMap.x;
        GlobalParam.I.s.CslY = pMap.y;
    }

    // 範囲ターゲット　選択処理
    private bool SetItemRangeTargetCsl(int select)
    {
        // Returns true only when the selection actually moves to a new, valid index; an empty
        // list, an out-of-range index or the current index all return false with nothing changed.
        if (m_ItemTargetList.Count <= 0)
        {
            return false;
        }

        if (select < 0 || select >= m_ItemTargetList.Count)
        {
            return false;
        }

        if (select != m_ItemTargetNo)
        {
            m_ItemTargetNo = select;

            // The target's map position is copied so the camera and the info panel follow the
            // chosen character.
            m_ItemTarget.x = m_ItemTargetList[m_ItemTargetNo].s.PosX;
            m_ItemTarget.y = m_ItemTargetList[m_ItemTargetNo].s.PosY;
            CharaInfo _chara = m_ItemTargetList[m_ItemTargetNo];

            Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_ItemTarget.x, m_ItemTarget.y);

            m_UIMain.battleInfo.StartAnimation();
            m_UIMain.battleInfo.SetParam(m_ItemTarget.x, m_ItemTarget.y, GlobalParam.I.s.Turn, GlobalParam.I.turnLimit, GlobalParam.I.s.operation,false);
            m_DrawPreviewChara = _chara;

            // The chosen character is also highlighted in the turn order list, against
            // GlobalParam's battle target list.
            m_UIMain.SelectOrderListSkill(_chara, GlobalParam.I.BattleTargetCharaList);

            // Outlines are reset before the new target's outline color and width are set, so the
            // reset cannot undo the new highlight.
            m_Battle.ResetOutlineColor();
            _chara.Model.SetOutLineColor(DF.OUTLINE_SELECT);
            _chara.Model.SetOutLineWidth(DF.OUTLINE_SELECT_WIDTH);
            return true;
        }

        return false;
    }

    private void EndBuffList_Item()
    {
        // Closing the buff list goes back to the item reach phase, then restores the cursor, the
        // preview and the key hints for that phase.
        SetPhase((int)ePhase.ITEM_LEN);    // メニューに戻る

        CslSet_Item();
        DrawPreviewWindow_Item();
        KeyAnnounceUpdate();
    }

    private void InitializeItemList()
    {
        // The last sort choice is kept in GlobalParam, so the list opens in the same order as last
        // time.
        m_ItemSortType = (eItemSortType)GlobalParam.I.s.Sort_BattleUseItem;
        // The list must be built before Setup so the row count passed to the scroll list matches
        // it.
        CreateItemList();

        int _num = m_ItemList.Count;

        m_UIMain.scrollList1.Setup(_num, OnItemListUpdate);
        m_UIMain.scrollList1.SetAnimation(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
        m_UIMain.scrollList1.SetLabelText(SystemTextLabel.TXT_INFO_LABEL_OWN, SystemTextLabel.TXT_LIST_LABEL_POW);

        // With no items there is no row to describe, so the item info panel is closed.
        if (_num <= 0)
        {
            m_UIMain.ItemInfo.EndAnimation();
        }
        m_UIMain.scrollList1.StartAnimation(false);
        m_UIMain.scrollList1.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ITEM);
        m_UIMain.scrollList1.SetSelectPos(0);

        // Sorting last both orders m_ItemList and redraws the already set up scroll list.
        SetSortType(m_ItemSortType);
    }

    private void InitializeItemSortList()
    {
        m_UIMain.sortList.Initialize();

        // One text per sort type is added in enum order from ID_1 up to, but not including, MAX;
        // the picked position is later cast straight back to eItemSortType, so this order is what
        // maps rows to sort types.
        for (eItemSortType _type = eItemSortType.ID_1; _type < eItemSortType.MAX; _type++)
        {
            m_UIMain.sortList.AddSortText(GetSortTextLabel(_type));
        }

        var _pos = m_UIMain.scrollList1.GetParentPosition();
        // The saved sort choice is the initial selection, and the popup is placed from the item
        // list's parent position.
        m_UIMain.sortList.Setup(GlobalParam.I.s.Sort_BattleUseItem, _pos);
    }

    public void ItemSortListUpdate(Action OnKeyAnnounceUpdate, Action OnSortOK, Action OnBack)
    {
        // The caller's OK callback is stored so ItemSortListUpdateOK can run it after the new
        // order is applied.
        m_OnItemSortOK = OnSortOK;

        m_UIMain.sortList.UpdateFunc(OnKeyAnnounceUpdate, ItemSortListUpdateOK, OnBack);
    }

    public void ItemSortListUpdateOK()
    {
        // The picked row is saved first so the next InitializeItemList opens with the same sort.
        GlobalParam.I.s.Sort_BattleUseItem = m_UIMain.sortList.GetSelectPosition();    // ソート情報をローカルに保持
        SetSortType((eItemSortType)GlobalParam.I.s.Sort_BattleUseItem);
        m_OnItemSortOK?.Invoke();
    }

    public SystemTextLabel GetSortTextLabel(eItemSortType sort_type)
    {
        // MAX or any other value outside the six sort types gives NONE.
        if (sort_type == eItemSortType.ID_1) return SystemTextLabel.TXT_COMMON_SORT_ID01;

        if (sort_type == eItemSortType.ID_2) return SystemTextLabel.TXT_COMMON_SORT_ID02;

        if (sort_type == eItemSortType.POWER_1) return SystemTextLabel.TXT_COMMON_SORT_POW01;

        if (sort_type == eItemSortType.POWER_2) return SystemTextLabel.TXT_COMMON_SORT_POW02;

        if (sort_type == eItemSortType.NAME_1) return SystemTextLabel.TXT_COMMON_SORT_NAME01;

        if (sort_type == eItemSortType.NAME_2) return SystemTextLabel.TXT_COMMON_SORT_NAME02;

        return SystemTextLabel.NONE;
    }

    public void SetSortType(eItemSortType sort_type)
    {
        m_ItemSortType = sort_type;
        // The X key hint on the list shows the name of the sort now in use.
        m_UIMain.scrollList1.SetSortKey(eKeyConfig.X, GetSortTextLabel(m_ItemSortType));

        if (m_ItemSortType == eItemSortType.ID_1)
        {
            m_ItemList.Sort(MCompare.ItemInfoItemID);
        }
        if (m_ItemSortType == eItemSortType.ID_2)
        {
            m_ItemList.Sort(MCompare.ItemInfoItemID);
            // Each _2 type sorts with the same comparer as its _1 type and then reverses the
            // result, so it is always the exact reverse of the _1 order, ties included.
            m_ItemList.Reverse();
        }

        if (m_ItemSortType == eItemSortType.POWER_1)
        {
            m_ItemList.Sort(MCompare.ItemInfoItemPower);
        }
        if (m_ItemSortType == eItemSortType.POWER_2)
        {
            m_ItemList.Sort(MCompare.ItemInfoItemPower);
            m_ItemList.Reverse();
        }

        if (m_ItemSortType == eItemSortType.NAME_1)
        {
            m_ItemList.Sort(MCompare.ItemInfoItemName);
        }
        if (m_ItemSortType == eItemSortType.NAME_2)
        {
            m_ItemList.Sort(MCompare.ItemInfoItemName);
            m_ItemList.Reverse();
        }

        // Redraw makes the scroll list fetch its rows again through OnItemListUpdate, so the new
        // order is shown.
        m_UIMain.scrollList1.Redraw();
    }

    #region アイテム、使用アイテムのリスト作成
    private ItemLabel GetItemListSelect()
    {
        // Returns NONE when the scroll position is outside m_ItemList, for example when the list
        // is empty.
        int _select = m_UIMain.scrollList1.GetSelectPosition();
        if (_select < 0 || _select >= m_ItemList.Count)
        {
            return ItemLabel.NONE;
        }
        return m_ItemList[_select].item;
    }

    // アイテムのリスト
    private void OnItemListUpdate(int _index, int _selectPos, Component _item)
    {
        // Called by the scroll list for each visible row; everything is disabled first so a reused
        // row never keeps content from another item.
        UIScrollList_ChildBase _child = _item as UIScrollList_ChildBase;
        _child.AllDisable();

        if (m_ItemList.Count <= 0)
        {
            return;
        }
        if (_index < 0 || _index >= m_ItemList.Count)
        {
            return;
        }

        ItemInfo _haveInfo  = m_ItemList[_index];
        ItemLabel _label    = _haveInfo.item;
        // The item data is read before the NONE check; an empty label shows nothing but still
        // closes the info panel.
        Item _data          = ExcelDBController.GetData(_label);

        _child.selectImage.SetActive(_selectPos == _index);

        // empty
        if (_label == ItemLabel.NONE)
        {
            m_UIMain.ItemInfo.EndAnimation();
            return;
        }

        // Only the selected row updates the info panel and the map preview, so moving the
        // selection redraws the reach and area tiles.
        if (_selectPos == _index)
        {
            m_UIMain.ItemInfo.StartAnimation();
            m_UIMain.ItemInfo.SetParam(_label);

            m_Active.InitLenItem();
            // The reach is built from these fixed arguments, and the area is then placed on the
            // acting character's own cell for the preview.
            m_Active.SetLenItem(_label, -99999, -99999);
            m_Active.SetRangeItem(_label, m_Active.s.PosX, m_Active.s.PosY);

            Scene_Battle_Behaviour.R.mapChip.InitializeParam();
            // Reach cells are drawn in the attack color and area cells in the range color;
            // UpdateParam applies both registrations.
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetLenItemList(), MapChipColorLabel.ATTACK);
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetRangeItemList(), MapChipColorLabel.RANGE);
            Scene_Battle_Behaviour.R.mapChip.UpdateParam();

            // The character's canvas text is switched to this item, with no skill.
            m_Battle.SetCharaCanvasFont(m_Active, SkillLabel.NONE, _label);

        }

        // Items the character cannot use now are grayed out but stay in the list.
        bool _use = m_Active.UseItemCheck(_label);

        SetColorLabel _param_color  = _use ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_GRAY;
        SetColorLabel _num_color    = _use ? GlobalParam.I.GetNameColor(_label) : SetColorLabel.COLOR_TXT_GRAY;

        WrappingText.SetLanguageText(_child.txtName, _data.ItemName, _num_color);
        WrappingImage.SetIcon(_child.iconImage, _data.IconName);
        // Items with no power show a gray placeholder text instead of a number.
        if (_data.Power <= 0)
        {
            WrappingText.SetLanguageText(_child.object02TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY);
        } else
        {
            WrappingText.SetNum(_child.object02TxtNum, _data.Power, _param_color);
        }

        // num6 is the held count shown in this column; CreateItemList only adds entries where it
        // is above 0.
        WrappingText.SetNum(_child.object01TxtNum, _haveInfo.num6, _param_color);
    }

    private void CreateItemList()
    {
        m_ItemList.Clear();

        // Every item label is checked in enum order; NONE, items with no skill type, items with no
        // held info and items with a count of 0 or less are left out.
        for (ItemLabel _label = ItemLabel.NONE; _label < ItemLabel.Num; _label++)
        {
            if (_label == ItemLabel.NONE)
            {
                continue;
            }

            if (ExcelDBController.GetData(_label).SkillType == SkillTypeLabel.NONE)
            {
                continue;
            }

            ItemInfo _haveInfo = GlobalParam.I.GetHaveInfo(_label);
            if (_haveInfo == null)
            {
                continue;
            }

            if (_haveInfo.num6 <= 0)
            {
                continue;
            }

            m_ItemList.AddEx(_haveInfo);
        }
    }
    #endregion

    private void SceneAwake_Menu()
    {
        // The menu phase gets the key hint handler and PhaseUpdate_Menu; the other two slots are
        // left null.
        RegistPhase(null,
            () =>
            {
                PhaseKeyAnnounceUpdate_Menu();
            }
            , PhaseUpdate_Menu, null);
    }

    private void PhaseKeyAnnounceUpdate_Menu()
    {
        // メインメニュー
        if (GetPhase() == (int)ePhase.COMMAND)
        {
            // Decides whether A can confirm the highlighted command; the rules match the per-entry
            // checks in SetCommand, so both must change together.
            bool _decide = true;

            // サーチ先がない場合
            if (m_CommandList[m_CommandSelect] == eCharaCommand.SEARCH)
            {
                // Search needs at least one object or event in range.
                if (m_SearchObjectList.Count + m_SearchEventList.Count <= 0)
                {
                    _decide = false;
                }
            }

            // いどう　策敵　攻撃　スキル　アイテムが選択不可になるのは　プレイヤー以外
            if (!m_FuncActv)
            {
                // 攻撃　は無効
                if (m_CommandList[m_CommandSelect] == eCharaCommand.ATTACK)
                {
                    _decide = false;
                }
                // 策敵　は無効
                if (m_CommandList[m_CommandSelect] == eCharaCommand.SEARCH)
                {
                    _decide = false;
                }

                if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_MAIN)
                {
                    _decide = false;
                }
                if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_SUB)
                {
                    _decide = false;
                }
                if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_UNIQUE)
                {
                    _decide = false;
                }
                if (m_CommandList[m_CommandSelect] == eCharaCommand.ITEM)
                {
                    _decide = false;
                }

                if (m_CommandList[m_CommandSelect] == eCharaCommand.DEFENSE)
                {
                    _decide = false;
                }
            }

            // Silence blocks only the three skill entries, while the skill and item ban state
            // blocks skills and items alike.
            bool _skill = true;
            bool _item  = true;
            if (m_MenuChara.IsState(StateLabel.BAD_SILENCE))
            {
                _skill = false;
            }
            if (m_MenuChara.IsState(StateLabel.DEB_SKILL_ITEM_NG))
            {
                _skill = false;
                _item = false;
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_MAIN)
            {
                if (_skill == false) _decide = false;
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_SUB)
            {
                if (_skill == false) _decide = false;
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_UNIQUE)
            {
                if (_skill == false) _decide = false;
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.ITEM)
            {
                if (_item == false) _decide = false;
            }

            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, _decide);
            // Back is enabled only while the acting character's move flag is set.
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, m_Active.s.FuncMove);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);

            // メッセージ
            if (m_CommandList[m_CommandSelect] == eCharaCommand.STATUS)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_STATUS);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.AI)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_AI);
            }
            // The WAIT and ATTACK entries show different hints depending on m_WaitType and
            // m_AtkType, which PhaseStart_Menu sets.
            if (m_CommandList[m_CommandSelect] == eCharaCommand.WAIT && m_WaitType == 0)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_WAIT);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.WAIT && m_WaitType == 1)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_DEFENSE);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.ATTACK && m_AtkType == 0)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ATTACK);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.ATTACK && m_AtkType == 1)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SEARCH);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_MAIN)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SKILL);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_SUB)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SKILL_SUB);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.SKILL_UNIQUE)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SKILL_UNIQUE);
            }
            if (m_CommandList[m_CommandSelect] == eCharaCommand.ITEM)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ITEM);
            }

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }

        if (GetPhase() == (int)ePhase.DIRECT)
        {
            // In the direction phase A, B and Y are always enabled, and the shared map cursor and
            // stick hints are added after them.
            CharaInfo _chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);

            m_Battle.PhaseKeyAnnounceUpdate_Map();  // 共通でカーソル周りの物
            m_Battle.PhaseKeyAnnounceUpdate_Stick(true);
        }
    }

    private void PhaseStart_Menu(CharaInfo pCursolChara, eCharaCommand init_command = eCharaCommand.MAX)
    {
        // The menu is built for the character under the cursor, which may differ from the acting
        // character m_Active.
        m_MenuChara             = pCursolChara;
        m_MainJob               = m_MenuChara.GetMainJob();
        m_SubJob                = m_MenuChara.GetSubJob();
        m_UniqueJob             = m_MenuChara.GetUniqueJob();

        // Shadow幻装剣　のメインジョブはプレイヤー依存
        if (m_MenuChara.IsState(StateLabel.OTH_SUMMON_CHARA) && (m_MainJob == JobLabel.JOB_SMN_SHADOWABBARS))
        {
            // A summon in this state takes its three jobs from the player whose CLabel matches the
            // state's first parameter; the first match wins, and with no match the summon keeps
            // its own jobs.
            CharaLabel _summ_chara = (CharaLabel)m_MenuChara.GetStateParamA(StateLabel.OTH_SUMMON_CHARA);
            for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
            {
                if (GlobalParam.I.PlayerList[i].s.CLabel == _summ_chara)
                {
                    // 召喚先のプレイヤーのジョブを取得
                    m_MainJob = GlobalParam.I.PlayerList[i].GetMainJob();
                    m_SubJob = GlobalParam.I.PlayerList[i].GetSubJob();
                    m_UniqueJob = GlobalParam.I.PlayerList[i].GetUniqueJob();
                    break;
                }
            }
        }

        // Both types start at 0 and are only raised when m_FuncActv is set: the attack slot
        // becomes search when there is something to search, and the wait slot becomes defense.
        m_WaitType              = 0;
        m_AtkType               = 0;

        m_CommandSelect         = 0;
        m_IsGuard               = false;

        SetSearchList();

        if (m_FuncActv)
        {
            if (m_SearchObjectList.Count + m_SearchEventList.Count > 0)
            {
                m_AtkType = 1;
            }
        }

        if (m_FuncActv)
        {
            m_WaitType = 1;
        }

        // SetCommand reads the jobs and both slot types, so they must be set before it runs;
        // m_CommandSelect is 0 here unless init_command is found.
        SetCommand(init_command);

        // The damage test is prepared for the menu character before the command phase starts.
        m_Battle.InitializeDamageTest(m_MenuChara);

        m_Battle.SelectBlinkStop();
        m_Battle.HpBarDrawAll();
        SetPhase((int)ePhase.COMMAND);
        KeyAnnounceUpdate();
    }

    private void SetCommand(eCharaCommand init_command = eCharaCommand.MAX)
    {
        // The search lists are refreshed here because the search counts below decide both the
        // enable state and an extra flag on the attack entry.
        SetSearchList();

        m_CommandList.Clear();

        #region 操作系キャラ
        // Only the acting character gets action commands, and only while m_FuncActv is set; for
        // example a player with a main job but no sub or unique job gets ATTACK, SKILL_MAIN, ITEM,
        // STATUS, AI and WAIT.
        if (m_MenuChara == m_Active)
        {
            // 戦闘終了の場合は項目を減らす
            if (m_FuncActv)
            {
                m_CommandList.AddEx(eCharaCommand.ATTACK);
                if (m_MainJob != JobLabel.NONE) m_CommandList.AddEx(eCharaCommand.SKILL_MAIN);
                if (m_SubJob != JobLabel.NONE) m_CommandList.AddEx(eCharaCommand.SKILL_SUB);
                if (m_UniqueJob != JobLabel.NONE) m_CommandList.AddEx(eCharaCommand.SKILL_UNIQUE);
                m_CommandList.AddEx(eCharaCommand.ITEM);
            }

            m_CommandList.AddEx(eCharaCommand.STATUS);      // ステータス
            if (m_MenuChara.s.UType == eUType.PLAYE)
            {
                m_CommandList.AddEx(eCharaCommand.AI);          // AI
            }
            m_CommandList.AddEx(eCharaCommand.WAIT);        // 待機
        }

        #endregion
        #region 操作不可キャラ
        else
        {
            // Other players can only be inspected or have their AI changed, enemies can only be
            // inspected, and other unit types get an empty menu.
            if (m_MenuChara.s.UType == eUType.PLAYE)
            {
                m_CommandList.AddEx(eCharaCommand.STATUS);      // ステータス
                m_CommandList.AddEx(eCharaCommand.AI);          // AI
            }
            else if (m_MenuChara.s.UType == eUType.ENEMY)
            {
                m_CommandList.AddEx(eCharaCommand.STATUS);      // ステータス
            }
        }
        #endregion

        // When init_command appears in the list its index becomes the selection; otherwise the
        // current selection is kept.
        if (init_command != eCharaCommand.MAX)
        {
            for (int i = 0; i < m_CommandList.Count; i++)
            {
                if (m_CommandList[i] == init_command)
                {
                    m_CommandSelect = i;
                }
            }
        }

        // スキルが使用不可能か
        bool _skill = true;
        // Same blocking rules as the key hint check: silence turns off skills, and the skill and
        // item ban turns off both.
        bool _item = true;
        if (m_MenuChara.IsState(StateLabel.BAD_SILENCE))
        {
            _skill = false;
        }
        if (m_MenuChara.IsState(StateLabel.DEB_SKILL_ITEM_NG))
        {
            _skill = false;
            _item = false;
        }

        for (int i = 0; i < m_CommandList.Count; i++)
        {
            // Text color is always on here; only the enable flag changes per entry.
            bool _color = true;
            bool _decide = true;

            // サーチ先がない場合
            if (m_CommandList[i] == eCharaCommand.SEARCH)
            {
                if (m_SearchObjectList.Count + m_SearchEventList.Count <= 0)
                {
                    _decide = false;
                }
            }

            // いどう　策敵　攻撃　スキル　アイテムが選択不可になるのは　プレイヤー以外
            if (!m_FuncActv)
            {
                // 攻撃　は無効
                if (m_CommandList[i] == eCharaCommand.ATTACK)
                {
                    _decide = false;
                }
                // 策敵　は無効
                if (m_CommandList[i] == eCharaCommand.SEARCH)
                {
                    _decide = false;
                }

                if (m_CommandList[i] == eCharaCommand.SKILL_MAIN)
                {
                    _decide = false;
                }
                if (m_CommandList[i] == eCharaCommand.SKILL_SUB)
                {
                    _decide = false;
                }
                if (m_CommandList[i] == eCharaCommand.SKILL_UNIQUE)
                {
                    _decide = false;
                }
                if (m_CommandList[i] == eCharaCommand.ITEM)
                {
                    _decide = false;
                }

                // 待機は無効
                if (m_CommandList[i] == eCharaCommand.DEFENSE)
                {
                    _decide = false;
                }
            }

            if (m_CommandList[i] == eCharaCommand.SKILL_MAIN)
            {
                if (_skill == false) _decide = false;
            }
            if (m_CommandList[i] == eCharaCommand.SKILL_SUB)
            {
                if (_skill == false) _decide = false;
            }
            if (m_CommandList[i] == eCharaCommand.SKILL_UNIQUE)
            {
                if (_skill == false) _decide = false;
            }
            if (m_CommandList[i] == eCharaCommand.ITEM)
            {
                if (_item == false) _decide = false;
            }

            #region ラベル設定
            // ステータス
            if (m_CommandList[i] == eCharaCommand.STATUS)
            {
                // Each entry's label is sent with the current selection and its own index, so the
                // menu can mark the selected row.
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, SystemTextLabel.TXT_COMMAND_STATUS, _decide, _color);
            }

            // AI
            if (m_CommandList[i] == eCharaCommand.AI)
            {
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, SystemTextLabel.TXT_COMMAND_AI, _decide, _color);

            }

            // 待機
            if (m_CommandList[i] == eCharaCommand.WAIT && m_WaitType == 0)
            {
                // The WAIT slot shows the wait or the defense label depending on m_WaitType, and
                // also passes m_FuncActv.
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, SystemTextLabel.TXT_COMMAND_WAIT, _decide, _color, m_FuncActv);
            }

            // 防御
            if (m_CommandList[i] == eCharaCommand.WAIT && m_WaitType == 1)
            {
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, SystemTextLabel.TXT_COMMAND_DEFENSE, _decide, _color, m_FuncActv);
            }

            // 攻撃
            if (m_CommandList[i] == eCharaCommand.ATTACK && m_AtkType == 0)
            {
                // The ATTACK slot shows the attack or the search label depending on m_AtkType, and
                // also passes whether any search target exists.
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, SystemTextLabel.TXT_COMMAND_ATTACK, _decide, _color, (m_SearchObjectList.Count + m_SearchEventList.Count > 0));
            }

            // 策敵
            if (m_CommandList[i] == eCharaCommand.ATTACK && m_AtkType == 1)
            {
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, SystemTextLabel.TXT_COMMAND_SEARCH, _decide, _color, (m_SearchObjectList.Count + m_SearchEventList.Count > 0));
            }

            // アイテム
            if (m_CommandList[i] == eCharaCommand.ITEM)
            {
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, SystemTextLabel.TXT_COMMAND_ITEM, _decide, _color);
            }

            // スキル
            // ユニーク
            if (m_CommandList[i] == eCharaCommand.SKILL_MAIN)
            {
                // Skill entries use the command name from the job's data, so each job decides its
                // own menu text.
                var data = ExcelDBController.GetData(m_MainJob);
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, data.CommandName, _decide, _color, false, false);
            }
            if (m_CommandList[i] == eCharaCommand.SKILL_SUB)
            {
                var data = ExcelDBController.GetData(m_SubJob);
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, data.CommandName, _decide, _color, false, false);
            }
            if (m_CommandList[i] == eCharaCommand.SKILL_UNIQUE)
            {
                var data = ExcelDBController.GetData(m_UniqueJob);
                m_UIMain.commandMenu.SetMainParam(m_CommandSelect, i, data.CommandName, _decide, _color, false, false);
            }
            #endregion
        }

        // The menu animation starts with the final entry count, after every entry has been
        // labeled.
        m_UIMain.commandMenu.StartMainAnimation(m_CommandList.Count);
    }
}
