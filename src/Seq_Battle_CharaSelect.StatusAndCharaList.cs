/*
 * Runs the status screens of the battle character-select sequence and builds the sortable unit
 * list. PhaseUpdate_Status handles the STATUS command menu and its STATUS_SUB skill submenu, which
 * calls PhaseStart_StatusSkill or PhaseStart_Passive. PhaseUpdate_StatusSkill then handles
 * scrolling, paging, category changes and per-skill AISetting toggles. All three phases move the
 * viewed character through GlobalParam.I.battleOrderListSelect and refresh m_StatusChara and the
 * job fields via SetCharaInfo. StartCharaList rebuilds m_CharaCategoryList through
 * CreateCharaList, and OnCharaListUpdate draws each row and moves the map cursor to the selected
 * unit.
 */
using lorriMex;
using UnityEngine;

public partial class Seq_Battle_CharaSelect : lorriMex.SeqBase
{
    /// <summary>
    /// Returns false only when the phase is not STATUS_SKILL; inside that phase every path returns
    /// true, whether or not input was acted on. Input is read in a fixed priority order, and the
    /// first group that reacts ends the frame: up/down, left/right, L1/R1 character switch, L2/R2
    /// category, then Start/Y/A/B.
    /// </summary>
    private bool PhaseUpdate_StatusSkill()
    {
        if (GetPhase() != (int)ePhase.STATUS_SKILL)
        {
            return false;
        }

        // 操作可能ではない場合
        if (m_UIMenu.skillList.GetUpdateEnable() == false)
        {
            // While the skill list reports it cannot update, all input is ignored for this frame.
            return true;
        }

        // A language change takes priority and consumes the frame.
        if (GameSystem.I.FuncLaungageChange() == true)
        {
            return true;
        }

        // Holding up or down ends the frame even between repeat ticks, so no other key is read
        // while a direction is held. If both directions repeat in the same frame, D wins because
        // its check runs last.
        if (GameSystem.I.GetPad_Press(rPad.U) == true || GameSystem.I.GetPad_Press(rPad.D) == true)
        {
            int add = 0;
            if (GameSystem.I.GetPad_Repeat(rPad.U) == true)
            {
                add = -1;
            }

            if (GameSystem.I.GetPad_Repeat(rPad.D) == true)
            {
                add = +1;
            }

            if (add != 0)
            {
                // The sound and announce refresh happen only when AddSelectPos returns true;
                // otherwise the press is silently absorbed.
                if (m_UIMenu.skillList.AddSelectPos(add))
                {
                    SoundManager.I.PlaySE(DF.SE_UI_CSL);
                    KeyAnnounceUpdate();
                }
            }

            return true;
        }

        if (GameSystem.I.GetPad_Press(rPad.L) == true || GameSystem.I.GetPad_Press(rPad.R) == true)
        {
            // 前ページ移動
            int add = 0;
            if (GameSystem.I.GetPad_Repeat(rPad.L) == true)
            {
                add = -1;
            }

            // 次ページ移動
            if (GameSystem.I.GetPad_Repeat(rPad.R) == true)
            {
                add = +1;
            }

            if (add != 0)
            {
                if (m_UIMenu.skillList.AddPagePos(add, 6))
                {
                    SoundManager.I.PlaySE(DF.SE_UI_PAGE);
                    KeyAnnounceUpdate();
                }
            }

            return true;
        }

        // ※スキル一覧表示中はキャラ選択をしない
        if (m_SkillListType == (int)eMenuSkillList.SKILL_CATEGORY)
        {
            // キャラ選択
            int old = GlobalParam.I.battleOrderListSelect;
            // Character switching runs only in category mode, never in AI mode. L1 and R1 in the
            // same frame cancel out, and the result wraps, e.g. with 5 units -1 becomes 4 and 5
            // becomes 0.
            int select = old;
            int max = m_UIMenu.GetOrderNum();               // 選べる数
            if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1) == true)
            {
                select--;
            }
            if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1) == true)
            {
                select++;
            }

            if (select < 0)
            {
                select = max - 1;
            }
            if (select > max - 1)
            {
                select = 0;
            }
            if (old != select)
            {
                SoundManager.I.PlaySE(DF.SE_CATEGORY);

                // 数値に差異がある場合処理を行う
                GlobalParam.I.battleOrderListSelect = select;
                // The new index is stored in GlobalParam first, so PhaseStart_Status and the other
                // status phases keep showing the same character.
                m_UIMenu.SelectOrderList(select);
                // UpdateChara is passed m_StatusChara, so SetCharaInfo has to run first; the skill
                // list is rebuilt for the new character and keeps m_StatusSkillCategory.
                SetCharaInfo(m_UIMenu.GetCharaInfo(select));
                m_UIMenu.UpdateChara(m_StatusChara);

                // アビリティリストと情報も更新する
                this.InitializeStatusSkillList(eSkillCategory.ALL, m_StatusSkillCategory);
                KeyAnnounceUpdate();

                // Returning here skips category and button input for this frame.
                return true;
            }
        }

        // スキルカテゴリ選択
        int skill_select = m_StatusSkillCategory;
        // Trigger is used rather than Repeat, so a held L2 or R2 moves one category per press.
        // Wrapping happens only after a change, e.g. with 4 categories 4 becomes 0 and -1 becomes
        // 3.
        if (GameSystem.I.GetPad_Trigger(eKeyConfig.L2) == true)
        {
            skill_select--;
        }
        if (GameSystem.I.GetPad_Trigger(eKeyConfig.R2) == true)
        {
            skill_select++;
        }
        if (skill_select != m_StatusSkillCategory)
        {
            if (skill_select < 0)
            {
                skill_select = m_StatusSkillCategoryList.Count - 1;
            }
            if (skill_select >= m_StatusSkillCategoryList.Count)
            {
                skill_select = 0;
            }

            SoundManager.I.PlaySE(DF.SE_LIST_CATE);
            SetStatusSkillListCategory(skill_select);
            KeyAnnounceUpdate();
            return true;
        }

        {
            // Start enters AI mode only from category mode and only for player units (UType
            // PLAYE); with no active skills it does nothing. In AI mode the list's L/R arrows are
            // hidden and A toggles AI use per skill.
            if (m_SkillListType == (int)eMenuSkillList.SKILL_CATEGORY &&
                m_StatusChara.s.UType == eUType.PLAYE &&
                GameSystem.I.GetPad_Trigger(rPad.Start) == true)
            {
                if (m_StatusChara.ActiveSkillList.Count <= 0)
                {
                    return true;
                }

                SoundManager.I.PlaySE(DF.SE_OK);
                m_SkillListType = (int)eMenuSkillList.SKILL_AI;
                m_UIMenu.SetLRActive(false);
                m_UIMenu.skillList.Redraw();
                KeyAnnounceUpdate();
            }
            else if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y) == true)
            {
                SkillLabel pSelectSkill = GetStatusSkillListSelect();
                // Y does nothing when the selected skill has no active skill info on this
                // character.
                if (m_StatusChara.GetActiveSkillInfo(pSelectSkill) == null)
                {
                    return true;
                }

                SoundManager.I.PlaySE(DF.SE_OK);
                // Flips the info page between 0 and 1, e.g. 0 becomes 1 and 1 becomes 0, and
                // redraws the info for the same skill.
                m_StatusSkillPage = 1 - m_StatusSkillPage;
                m_UIMenu.skillInfo.SetParam(m_StatusChara, pSelectSkill, m_StatusSkillPage);
            }
            else if (m_SkillListType == (int)eMenuSkillList.SKILL_AI &&
                       GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true)
            {
                // 決定
                SkillLabel pSelectSkill = GetStatusSkillListSelect();
                // A does nothing when the selected skill is not one of this character's active
                // skills or its data has AINotUse set.
                CharaSkillInfo pSelectCharaSkill = m_StatusChara.GetActiveSkillInfo(pSelectSkill);
                if (pSelectCharaSkill == null)
                {
                    return true;
                }

                // Attackはスキル使用に変更不可
                if (ExcelDBController.GetData(pSelectSkill).AINotUse == true)
                {
                    return true;
                }

                // AISetting is flipped on the CharaSkillInfo held by m_StatusChara, so the change
                // lives on the character, not in the UI; Redraw only shows it.
                SoundManager.I.PlaySE(DF.SE_OK);

                // 状態を変更
                pSelectCharaSkill.AISetting = !pSelectCharaSkill.AISetting;
                m_UIMenu.skillList.Redraw();
            }
            else if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) == true)
            {
                SoundManager.I.PlaySE(DF.SE_CANCEL);
                // In category mode B leaves the skill list and returns to the STATUS_SUB submenu;
                // in AI mode it only returns to category mode and restores the L/R arrows.
                if (m_SkillListType == (int)eMenuSkillList.SKILL_CATEGORY)
                {
                    m_UIMenu.skillList.EndAnimation();
                    m_UIMenu.skillInfo.EndAnimation();
                    SetPhase((int)ePhase.STATUS_SUB);
                    m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_COMMAND_CHECK_SKILL);
                    UpdateMainMenu_Status(true);
                }
                else
                {
                    m_SkillListType = (int)eMenuSkillList.SKILL_CATEGORY;
                    m_UIMenu.SetLRActive(true);
                    m_UIMenu.skillList.Redraw();
                }
                KeyAnnounceUpdate();
            }

            return true;
        }
    }

    private void SceneAwake_Status()
    {
        // Registers the announce and update handlers shared by STATUS and STATUS_SUB; the first
        // slot is passed null.
        RegistPhase(null, this.PhaseKeyAnnounceUpdate_Status, this.PhaseUpdate_Status);            // 入力なし(unused)
    }

    private void PhaseKeyAnnounceUpdate_Status()
    {
        // Entries are added only in STATUS and STATUS_SUB. In STATUS the message follows the
        // highlighted command; in STATUS_SUB it is always the skill message.
        if (GetPhase() == (int)ePhase.STATUS)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            if (m_SelectMenu == (int)eStatusCommand.STATUS)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_STATUS);
            }
            if (m_SelectMenu == (int)eStatusCommand.SKILL)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_SKILL);
            }
            if (m_SelectMenu == (int)eStatusCommand.EQUIP)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_EQUIP);
            }
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }

        if (GetPhase() == (int)ePhase.STATUS_SUB)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_SKILL);

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    /// <summary>
    /// Each opening resets the command cursor to STATUS and the submenu to Active, but keeps the
    /// character and scroll position stored in GlobalParam.
    /// </summary>
    private void PhaseStart_Status(CharaInfo pSelectChara)
    {
        m_UIMenu.StartFunc();

        m_SelectMenu = (int)eStatusCommand.STATUS;
        m_SelectSubMenu = (int)eMenuCommandSkill.Active;
        SetCharaInfo(pSelectChara);

        // シーン名の表示
        m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_SCENE_STATUS);
        m_UIMenu.sceneName.StartAnimation();

        // お金
        m_UIMenu.moneyWindow.SetParam(GlobalParam.I.s.Mony);
        m_UIMenu.moneyWindow.StartAnimation();

        m_UIMenu.InitializeOrderList();
        m_UIMenu.SelectOrderList(GlobalParam.I.battleOrderListSelect);
        m_UIMenu.unitInfo1.StartAnimation();
        m_UIMenu.unitInfo2.StartAnimation();
        m_UIMenu.unitInfo3.StartAnimation();
        m_UIMenu.unitInfo4.StartAnimation();
        m_UIMenu.unitInfo5.StartAnimation();
        m_UIMenu.UpdateChara(m_StatusChara);

        // リスト
        UpdateMainMenu_Status(false);
        // The stored scroll position is applied after InitializeOrderList and SelectOrderList, so
        // it is the last setting made.
        m_UIMenu.SetOrderListScrollPosition(GlobalParam.I.battleOrderListScrollPos);

        // The phase is set before KeyAnnounceUpdate because the announce handlers in this file
        // branch on GetPhase.
        SetPhase((int)ePhase.STATUS);
        KeyAnnounceUpdate();
    }
    // キャラ情報を取得
    private void SetCharaInfo(CharaInfo pSelectChara)
    {
        // Job fields default to the character's own jobs. For a summon in OTH_SUMMON_CHARA state
        // with main job JOB_SMN_SHADOWABBARS, state param A is read as a CharaLabel, and the first
        // PlayerList entry with that CLabel supplies all three jobs; if none matches, the summon's
        // own jobs stay.
        m_StatusChara = pSelectChara;
        m_StatusMainJob = pSelectChara.GetMainJob();
        m_StatusSubJob = pSelectChara.GetSubJob();
        m_StatusUniqueJob = pSelectChara.GetUniqueJob();
        // 召喚体の場合
        if (m_StatusChara.IsState(StateLabel.OTH_SUMMON_CHARA) == true &&
            m_StatusMainJob == JobLabel.JOB_SMN_SHADOWABBARS)
        {
            // 記録しているキャラが本当の召喚体
            CharaLabel pParent = (CharaLabel)m_StatusChara.GetStateParamA(StateLabel.OTH_SUMMON_CHARA);
            for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
            {
                if (GlobalParam.I.PlayerList[i].s.CLabel == pParent)
                {
                    m_StatusMainJob = GlobalParam.I.PlayerList[i].GetMainJob();
                    m_StatusSubJob = GlobalParam.I.PlayerList[i].GetSubJob();
                    m_StatusUniqueJob = GlobalParam.I.PlayerList[i].GetUniqueJob();
                    return;
                }
            }
        }
    }
    private void UpdateMainMenu_Status(bool sub_menu)
    {
        // Main commands are always rebuilt, with the fifth argument !sub_menu: true on the main
        // menu and false while the submenu is open. Submenu entries are set and animated only when
        // sub_menu is true.
        m_UIMenu.commandChara.SetMainParam(m_SelectMenu, (int)eStatusCommand.STATUS, SystemTextLabel.TXT_COMMAND_CHECK_STATUS, true, !sub_menu, false, false, 0);
        m_UIMenu.commandChara.SetMainParam(m_SelectMenu, (int)eStatusCommand.SKILL, SystemTextLabel.TXT_COMMAND_CHECK_SKILL, true, !sub_menu, false, false, 0);
        m_UIMenu.commandChara.SetMainParam(m_SelectMenu, (int)eStatusCommand.EQUIP, SystemTextLabel.TXT_COMMAND_CHECK_EQUIP, true, !sub_menu, false, false, 0);
        m_UIMenu.commandChara.StartMainAnimation((int)eStatusCommand.MAX);

        if (sub_menu == true)
        {
            m_UIMenu.commandChara.SetSubParam(m_SelectSubMenu, (int)eMenuCommandSkill.Active, SystemTextLabel.TXT_COMMAND_ACTIVE, true, sub_menu, false, false, 0);
            m_UIMenu.commandChara.SetSubParam(m_SelectSubMenu, (int)eMenuCommandSkill.Passive, SystemTextLabel.TXT_COMMAND_PASSIVE, true, sub_menu, false, false, 0);
            m_UIMenu.commandChara.SetSubCommandPos(1);
            m_UIMenu.commandChara.StartSubAnimation((int)eMenuCommandSkill.MAX);
        }
    }


    /// <summary>
    /// Returns true on every path in STATUS and STATUS_SUB and false for any other phase. STATUS
    /// waits for menu animations to finish; STATUS_SUB does not check them.
    /// </summary>
    private bool PhaseUpdate_Status()
    {
        if (GetPhase() == (int)ePhase.STATUS)
        {
            if (m_UIMenu.IsAnimation() == true)
            {
                return true;
            }

            if (GameSystem.I.FuncLaungageChange() == true)
            {
                return true;
            }

            // The command index wraps, e.g. with MAX 3, -1 becomes 2 and 3 becomes 0. A change
            // redraws the menu and ends the frame before character switching is read.
            int old = m_SelectMenu;
            int max = (int)eStatusCommand.MAX;
            if (GameSystem.I.GetPad_Repeat(rPad.U) == true)
            {
                m_SelectMenu--;
            }

            if (GameSystem.I.GetPad_Repeat(rPad.D) == true)
            {
                m_SelectMenu++;
            }

            if (m_SelectMenu < 0)
            {
                m_SelectMenu = max - 1;
            }

            if (m_SelectMenu >= max)
            {
                m_SelectMenu = 0;
            }

            if (old != m_SelectMenu)
            {
                SoundManager.I.PlaySE(DF.SE_UI_CSL);

                UpdateMainMenu_Status(false);
                KeyAnnounceUpdate();

                return true;
            }

            // キャラ選択
            old = GlobalParam.I.battleOrderListSelect;
            int select = old;
            // max is reused here for the number of selectable units, replacing the command count.
            max = m_UIMenu.GetOrderNum();           // 選べる数
            if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1) == true)
            {
                select--;
            }
            if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1) == true)
            {
                select++;
            }

            if (select < 0)
            {
                select = max - 1;
            }
            if (select >= max)
            {
                select = 0;
            }

            if (old != select)
            {
                SoundManager.I.PlaySE(DF.SE_CATEGORY);

                // 数値に差異がある場合処理を行う
                GlobalParam.I.battleOrderListSelect = select;
                m_UIMenu.SelectOrderList(select);
                SetCharaInfo(m_UIMenu.GetCharaInfo(select));
                m_UIMenu.UpdateChara(m_StatusChara);

                return true;
            }

            // A routes by command: STATUS and EQUIP start other phases, while SKILL opens the
            // Active/Passive submenu with Active preselected.
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true)
            {
                SoundManager.I.PlaySE(DF.SE_OK);

                if (m_SelectMenu == (int)eStatusCommand.STATUS)
                {
                    PhaseStart_StatusBuff();
                }

                if (m_SelectMenu == (int)eStatusCommand.EQUIP)
                {
                    PhaseStart_Equip();
                }

                if (m_SelectMenu == (int)eStatusCommand.SKILL)
                {
                    m_SelectSubMenu = (int)eMenuCommandSkill.Active;
                    m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_COMMAND_CHECK_SKILL);
                    UpdateMainMenu_Status(true);
                    SetPhase((int)ePhase.STATUS_SUB);
                    KeyAnnounceUpdate();
                }

                return true;
            }

            // メニュー選択へ戻る
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) == true)
            {
                SoundManager.I.PlaySE(DF.SE_CANCEL);
                m_UIMenu.EndAnimation();

                // B returns to the map menu: the unit at the stored order index is selected on the
                // main UI, the map cursor moves to its position, and the status UI's scroll
                // position is saved to GlobalParam and copied to the main order list. If no unit
                // comes back, CslX and CslY keep their old values.
                CharaInfo pBackInfo = m_UIMain.SelectOrderList(GlobalParam.I.battleOrderListSelect);
                if (pBackInfo != null)
                {
                    GlobalParam.I.s.CslX = pBackInfo.s.PosX;
                    GlobalParam.I.s.CslY = pBackInfo.s.PosY;
                }
                GlobalParam.I.battleOrderListScrollPos = m_UIMenu.GetOrderListScrollPosition();
                m_UIMain.SetOrderListScrollPosition(GlobalParam.I.battleOrderListScrollPos);
                MBattle.SetCursorCharaInfo(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                CslSet_CharaSelect(true);

                PhaseStart_Menu(pBackInfo, eCharaCommand.STATUS);
                return true;
            }
            return true;
        }
        else if (GetPhase() == (int)ePhase.STATUS_SUB)
        {
            if (GameSystem.I.FuncLaungageChange() == true)
            {
                return true;
            }

            if (GameSystem.I.GetPad_Repeat(rPad.U) == true || GameSystem.I.GetPad_Repeat(rPad.D) == true)
            {
                // With only two submenu entries, either direction toggles between Active and
                // Passive.
                m_SelectSubMenu = (m_SelectSubMenu == (int)eMenuCommandSkill.Active) ?
                                        (int)eMenuCommandSkill.Passive :
                                        (int)eMenuCommandSkill.Active;

                SoundManager.I.PlaySE(DF.SE_UI_CSL);
                UpdateMainMenu_Status(true);
                KeyAnnounceUpdate();
                return true;
            }

            // キャラ選択
            int old = GlobalParam.I.battleOrderListSelect;
            int select = old;
            int max = m_UIMenu.GetOrderNum();           // 選べる数
            if (GameSystem.I.GetPad_Repeat(eKeyConfig.L1) == true)
            {
                select--;
            }
            if (GameSystem.I.GetPad_Repeat(eKeyConfig.R1) == true)
            {
                select++;
            }

            if (select < 0)
            {
                select = max - 1;
            }
            if (select > max - 1)
            {
                select = 0;
            }
            if (old != select)
            {
                SoundManager.I.PlaySE(DF.SE_CATEGORY);

                // 数値に差異がある場合処理を行う
                GlobalParam.I.battleOrderListSelect = select;

                m_UIMenu.SelectOrderList(select);
                SetCharaInfo(m_UIMenu.GetCharaInfo(select));
                m_UIMenu.UpdateChara(m_StatusChara);

                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true)
            {
                SoundManager.I.PlaySE(DF.SE_OK);
                // A opens the active skill list via PhaseStart_StatusSkill or the passive list via
                // PhaseStart_Passive.
                if (m_SelectSubMenu == (int)eMenuCommandSkill.Active)
                {
                    // アクティブスキル一覧画面へ
                    PhaseStart_StatusSkill();
                }

                if (m_SelectSubMenu == (int)eMenuCommandSkill.Passive)
                {
                    // パッシブスキル一覧画面へ
                    PhaseStart_Passive();
                }

                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) == true)
            {
                SoundManager.I.PlaySE(DF.SE_CANCEL);

                // B returns to STATUS with the main commands enabled again and the submenu
                // animated out; m_SelectMenu is unchanged, so SKILL stays highlighted.
                SetPhase((int)ePhase.STATUS);
                m_UIMenu.sceneName.Initialize(SystemTextLabel.TXT_SCENE_STATUS);
                UpdateMainMenu_Status(false);
                m_UIMenu.commandChara.EndSubAnimation((int)eMenuCommandSkill.MAX);
                KeyAnnounceUpdate();
                return true;
            }

            return true;
        }

        return false;
    }

    private void InitializeCharaList(eCharaCategory chara_tab)
    {
        // The category lists are rebuilt from GlobalParam on every call.
        CreateCharaList();

        // Starts from the int value of eCharaCategory.ALL, then takes the index in
        // m_CharaCategoryList whose category matches chara_tab; CreateCharaList adds ALL, PLAYER,
        // ENEMY in that order.
        m_CharaCategory = (int)eCharaCategory.ALL;
        for (int i = 0; i < m_CharaCategoryList.Count; i++)
        {
            if (m_CharaCategoryList[i].category == chara_tab)
            {
                m_CharaCategory = i;
                break;
            }
        }
        int max = m_CharaCategoryList[m_CharaCategory].list.Count;

        m_UIMain.scrollList1.Setup(max, OnCharaListUpdate, true);
        m_UIMain.scrollList1.SetAnimation(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
        m_UIMain.scrollList1.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_ACT_NO, SystemTextLabel.TXT_LIST_LABEL_AI, SystemTextLabel.NONE);
        m_UIMain.scrollList1.StartAnimation(false);
        m_UIMain.scrollList1.InitCategory();
        // Icons are added in the same ALL, PL, EN order as m_CharaCategoryList, so a category icon
        // index matches a list index.
        m_UIMain.scrollList1.AddCategory(BaseIconLabel.COMMON_ALL);
        m_UIMain.scrollList1.AddCategory(BaseIconLabel.COMMON_PL);
        m_UIMain.scrollList1.AddCategory(BaseIconLabel.COMMON_EN);
        m_UIMain.scrollList1.SetCategorySelect(m_CharaCategory);
        // Called with the current index, so the save step inside SetCharaListCategory first
        // records the freshly set-up list's positions for this category, then restores them.
        SetCharaListCategory(m_CharaCategory);
    }

    private void SetCharaListCategory(int list_categoty)
    {
        // Saves the outgoing category's selection and scroll into its CharaCategoryInfo, so
        // switching back to it restores them.
        m_CharaCategoryList[m_CharaCategory].select = m_UIMain.scrollList1.GetSelectPosition();
        m_CharaCategoryList[m_CharaCategory].scroll = m_UIMain.scrollList1.GetScrollPosition();

        // 表示、カテゴリ変更
        m_CharaCategory = list_categoty;
        m_UIMain.scrollList1.SetCategorySelect(m_CharaCategory);
        if (m_CharaCategoryList[m_CharaCategory].category == eCharaCategory.ALL)
        {
            m_UIMain.scrollList1.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ALLUNIT);
        }
        if (m_CharaCategoryList[m_CharaCategory].category == eCharaCategory.PLAYER)
        {
            m_UIMain.scrollList1.SetWindowText(SystemTextLabel.TXT_LIST_NAME_PLAYER);
        }
        if (m_CharaCategoryList[m_CharaCategory].category == eCharaCategory.ENEMY)
        {
            m_UIMain.scrollList1.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ENEMY);
        }
        int max = m_CharaCategoryList[m_CharaCategory].list.Count;

        // Saved select and scroll are row positions; the sort below reorders the rows afterwards,
        // so a restored position can point at a different character than before.
        m_UIMain.scrollList1.Initialize(max, false);
        m_UIMain.scrollList1.SetSelectPos(m_CharaCategoryList[m_CharaCategory].select);
        m_UIMain.scrollList1.SetScrollPosition(m_CharaCategoryList[m_CharaCategory].scroll, false);

        // リストの順序をソートして並び変える
        m_CharaCategoryList[m_CharaCategory].list.Sort(CharaListSort);

        m_UIMain.scrollList1.Redraw();
    }

    private int GetOrderID(CharaInfo pChara)
    {
        // もし行動終了している場合、最後に表示する
        int id = 0;
        // Starts at 0 and takes OrderID at the current FuncNum when that is nonzero; if the last
        // action slot (FuncMax - 1) is inactive, OrderID[0] replaces it. E.g. OrderID {3, 7} with
        // FuncNum 1 gives 7 while the last slot is active, and 3 once it is inactive.
        if (pChara.s.OrderID[pChara.s.FuncNum] != 0)
        {
            id = pChara.s.OrderID[pChara.s.FuncNum];
        }
        if (pChara.GetFuncActive(pChara.s.FuncMax - 1) == false)
        {
            id = pChara.s.OrderID[0];
        }
        return id;
    }

    private int CharaListSort(CharaInfo rInfo, CharaInfo lInfo)
    {
        // もし行動終了している場合、最後に表示する
        int l_id = GetOrderID(rInfo);
        // l_id comes from the first argument rInfo and r_id from the second, lInfo. Equal order
        // ids compare as 0, and List.Sort is not stable, so such units may end up in any relative
        // order.
        int r_id = GetOrderID(lInfo);

        if (l_id < r_id)
        {
            return MCompare.LEFT_DOWN;
        }
        if (l_id > r_id)
        {
            return MCompare.LEFT_UP;
        }

        return 0;
    }

    private CharaInfo GetCharaListSelect()
    {
        int select = m_UIMain.scrollList1.GetSelectPosition();
        // Returns null for a negative position or one past the category's end, e.g. with an empty
        // category; the key announce uses this to disable Y.
        if (select < 0 || select >= m_CharaCategoryList[m_CharaCategory].list.Count)
        {
            return null;
        }
        return m_CharaCategoryList[m_CharaCategory].list[select];
    }

    /// <summary>
    /// スクロールリスト更新
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_selectPos"></param>
    /// <param name="_item"></param>
    private void OnCharaListUpdate(int _index, int _selectPos, UnityEngine.Component _item)
    {
        // Called by scrollList1 for each row it draws. The row is cleared first, so rows outside
        // the category list stay blank.
        UIScrollList_ChildBase pUiInfo = _item as UIScrollList_ChildBase;

        // リセット
        pUiInfo.AllDisable();

        if (m_CharaCategoryList[m_CharaCategory].list.Count <= 0 ||
           _index < 0 ||
           _index >= m_CharaCategoryList[m_CharaCategory].list.Count)
        {
            return;
        }

        CharaInfo pOneInInfo = m_CharaCategoryList[m_CharaCategory].list[_index];


        // 選択カーソル
        pUiInfo.selectImage.SetActive(_selectPos == _index);
        // Drawing the selected row also moves the map cursor to that unit, so the map follows the
        // list selection.
        if (_selectPos == _index)
        {
            GlobalParam.I.s.CslX = pOneInInfo.s.PosX;
            GlobalParam.I.s.CslY = pOneInInfo.s.PosY;
            CslSet_CharaSelect(true, true);
        }

        // Names are blue for player units and red for all others.
        WrappingText.SetLanguageText(pUiInfo.txtName, pOneInInfo.GetCharaName(), (pOneInInfo.s.UType == eUType.PLAYE ? SetColorLabel.COLOR_TXT_BLUE : SetColorLabel.COLOR_TXT_RED));
        // アイコン（武具）
        Equip pEquip = pOneInInfo.GetEquipDB(eEquipSlot.WEAPON);
        Equip pEquipShield = pOneInInfo.GetEquipDB(eEquipSlot.SHIELD);
        // The icon always comes from the weapon's IconName: index 0 when the shield slot is null
        // or NONE, 1 when it holds a SILD-type item, and 2 when it holds any other type.
        WrappingImage.SetIcon(pUiInfo.iconImage, pEquip.IconName[0]);
        if (pEquipShield != null && pEquipShield.EquipLabel != EquipLabel.NONE && pEquipShield.EquipType == EquipTypeLabel.SILD)
        {
            WrappingImage.SetIcon(pUiInfo.iconImage, pEquip.IconName[1]);
        }
        if (pEquipShield != null && pEquipShield.EquipLabel != EquipLabel.NONE && pEquipShield.EquipType != EquipTypeLabel.SILD)
        {
            WrappingImage.SetIcon(pUiInfo.iconImage, pEquip.IconName[2]);
        }

        // 行動順
        int order_id = GetOrderID(pOneInInfo);
        // Units whose last action slot is active show their order number; the others show a gray
        // "E".
        if (pOneInInfo.GetFuncActive(pOneInInfo.s.FuncMax - 1) == true)
        {
            WrappingText.SetNum(pUiInfo.object01TxtNum, order_id, SetColorLabel.COLOR_TXT_BASE);
        }
        else
        {
            WrappingText.SetTextEx(pUiInfo.object01TxtNum, "E");
            WrappingText.SetColor(pUiInfo.object01TxtNum, SetColorLabel.COLOR_TXT_GRAY);
        }
        // The AI type icon is drawn only for player units.
        if (pOneInInfo.s.UType == eUType.PLAYE)
        {
            AIType ai_type_data = ExcelDBController.GetData(pOneInInfo.s.aiType);
            WrappingImage.SetIcon(pUiInfo.object02Icon, ai_type_data.IconName);
        }
    }

    /// <summary>
    /// 全部、味方、敵のリスト作成
    /// </summary>
    private void CreateCharaList()
    {
        // データ削除
        m_CharaCategoryList.Clear();

        // ALL is added first so it sits at index 0. Each kept unit goes into both its own category
        // and ALL, with players before enemies until the list is sorted.
        CharaCategoryInfo pInfoAll = new CharaCategoryInfo(eCharaCategory.ALL);
        RLib.AddEx(m_CharaCategoryList, pInfoAll);

        // プレイヤー
        CharaCategoryInfo pInfoPlayer = new CharaCategoryInfo(eCharaCategory.PLAYER);
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            CharaInfo pOneInfo = GlobalParam.I.BattlePlayerList[i];
            if (pOneInfo == null)
            {
                continue;
            }

            // Skipped units are not just left out: their FuncNum is set to FuncMax, which changes
            // their state outside this list. Null entries are skipped unchanged.
            if (pOneInfo.s.BattleFlag == eBattleChara.OFF)
            {
                // 戦闘に参加していない場合終了状態にしておく
                pOneInfo.s.FuncNum = pOneInfo.s.FuncMax;
                continue;
            }

            RLib.AddEx(pInfoPlayer.list, pOneInfo);
            RLib.AddEx(pInfoAll.list, pOneInfo);

        }
        RLib.AddEx(m_CharaCategoryList, pInfoPlayer);

        // 敵
        CharaCategoryInfo pInfoEnemy = new CharaCategoryInfo(eCharaCategory.ENEMY);
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            CharaInfo pOneInfo = GlobalParam.I.EnemyList[i];
            if (pOneInfo == null)
            {
                continue;
            }

            // An enemy is listed only if HpNow is nonzero, BattleFlag is neither NONE nor OFF, and
            // its position is not (-1, -1); failing any of these checks also sets FuncNum to
            // FuncMax.
            if (pOneInfo.s.HpNow == 0)
            {
                // HPが0の場合終了状態にしておく
                pOneInfo.s.FuncNum = pOneInfo.s.FuncMax;
                continue;
            }

            if (pOneInfo.s.BattleFlag == eBattleChara.NONE)
            {
                // 戦闘フラグが未設定の場合終了状態にしておく
                pOneInfo.s.FuncNum = pOneInfo.s.FuncMax;
                continue;
            }

            if (pOneInfo.s.BattleFlag == eBattleChara.OFF)
            {
                // 戦闘に参加していない場合終了状態にしておく
                pOneInfo.s.FuncNum = pOneInfo.s.FuncMax;
                continue;
            }

            if (pOneInfo.s.PosX == -1 && pOneInfo.s.PosY == -1)
            {
                // 死亡時は戦場から除く
                pOneInfo.s.FuncNum = pOneInfo.s.FuncMax;
                continue;
            }

            RLib.AddEx(pInfoEnemy.list, pOneInfo);
            RLib.AddEx(pInfoAll.list, pOneInfo);

        }
        RLib.AddEx(m_CharaCategoryList, pInfoEnemy);
    }

    private void SceneAwake_CharaList()
    {
        RegistPhase(null, this.PhaseKeyAnnounceUpdate_CharaList, this.PhaseUpdate_CharaList);       // 入力なし(unused)
    }

    private void PhaseKeyAnnounceUpdate_CharaList()
    {
        if (GetPhase() == (int)ePhase.SYSTEM_CHARA_LIST)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            // Y is shown enabled only while the list selection points at a unit.
            CharaInfo pSelectInfo = GetCharaListSelect();
            UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, pSelectInfo != null);
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_UNITLIST);

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    private void StartCharaList()
    {
        m_UIMain.SetOrderListLRActive(false);           // 戦闘中に戻ってきた場合は無効化する

        // 操作説明を消す
        m_UIMain.operationInfoFront.EndAnimation();
        m_UIMain.commandMenu.EndMainAnimation(GetMainMenuMax());
        m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
        m_UIMain.sceneName.EndAnimation(false);
        m_UIMain.moneyWindow.EndAnimation();

        Scene_System_Behaviour.R.SetBlur(1.0f);
        Scene_System_Behaviour.R.StartBlur(0f);
        Scene_Battle_Behaviour.R.Set3DCameraEnabled(true);
        // Time scale is reset to StaticParam's base value while the list is open.
        Time.timeScale = StaticParam.GetBaseTimeScale();

        m_UIMain.battleInfo.StartAnimation();
        m_UIMain.battleInfo.SetParam(
                           GlobalParam.I.s.CslX, GlobalParam.I.s.CslY,
                           GlobalParam.I.s.Turn,
                           GlobalParam.I.turnLimit, GlobalParam.I.s.operation, false
        );

        m_Battle.HpBarDrawAll();

        // Because the lists are rebuilt here, each visit reflects current HP, battle flags and
        // positions.
        InitializeCharaList(eCharaCategory.ALL);
        // The phase is set before KeyAnnounceUpdate because PhaseKeyAnnounceUpdate_CharaList adds
        // entries only in SYSTEM_CHARA_LIST.
        SetPhase((int)ePhase.SYSTEM_CHARA_LIST);
        KeyAnnounceUpdate();
    }
}
