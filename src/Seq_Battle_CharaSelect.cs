/*
 * Runs the battle menus where the player sets a character's AI, and adds the key help for
 * normal-attack targeting. Each sequence registers a key-help callback and an update callback
 * through RegistPhase, and each callback branches on the current phase. The AI type list and the
 * AI skill on/off list draw into the same scrollList1 through their own row callbacks, so whenever
 * the phase moves between them the list is set up again. Choices are written straight into
 * m_MenuChara: its aiType, and the AISetting flag of each of its skill entries. Most fields here
 * are state shared with the rest of the partial class.
 */
using UnityEngine;
using System.Linq;
using lorriMex;

public partial class Seq_Battle_CharaSelect : lorriMex.SeqBase
{
    //==================================================
    // シーケンス(AI)
    //==================================================

    private CharaInfo m_Target = null;

    private bool m_BuffListLeft = false;

    private ItemFuncBase m_ItemFunc = null;
    private Vector2Int m_ItemTarget = new Vector2Int(0, 0);

    private eItemSortType m_ItemSortType = eItemSortType.NAME_1;
    private System.Action m_OnItemSortOK = null;

    //メニュー中のキャラ
    private CharaInfo m_MenuChara = null;
    private JobLabel m_MainJob = 0;
    private JobLabel m_SubJob = 0;
    private JobLabel m_UniqueJob = 0;

    //コマンド選択
    private int m_CommandSelect;

    //向き制御用
    private eDirect m_MenuDirect;
    private bool m_IsGuard;         //左右ガード表示
    private int m_WaitType;         //防御か回避選択中か
    private int m_AtkType;          //攻撃タイプ
    private int m_SkillBuffDirect;  //バフ・デバフの向き

    //使用スキル情報
    private SkillFuncBase m_SkillFunc = null;
    private Vector2Int m_SkillTarget = new Vector2Int(0, 0);

    //カーソルバックアップ用
    private int m_BackCslX;
    private int m_BackCslY;

    //連撃表示
    private bool m_BonusWindowView = false;

    //フェイズ管理
    private CharaInfo m_DrawPreviewChara = null;

    private bool m_CheckDamageNum = false;
    private bool m_CheckHealNum = false;
    private eDamageTarget m_DamageType = eDamageTarget.HP;



    private int m_ParamMax;


    //スキルリストのタイプ
    private int m_SkillListType;
    /// <summary>
    /// Index into m_SkillCategoryList for the tab the skill list shows. InitializeAISkillList sets
    /// it, and the L2/R2 handler wraps it at both ends.
    /// </summary>
    private int m_SkillCategory;
    /// <summary>
    /// Page of the skill sub-info panel. The Y handler flips it between 0 and 1 and passes it to
    /// skillInfoSub.SetParam, and each row redraw reuses it.
    /// </summary>
    private int m_SkillPage;

    //スキルリストソート管理
    private eSkillSortType m_SkillSortType = eSkillSortType.NAME_1;
    private System.Action m_OnSkillSortOK = null;

    private int m_Equip_SelectSlot = 0;
    private int m_Equip_SelectPage = 0;

    private int m_Skill_SelectSlot = 0;

    private int m_StatusSkillCategory = 0;
    private int m_StatusSkillPage = 0;

    //シーケンス管理
    private int m_SelectMenu = 0;
    private int m_SelectSubMenu = -1;

    //メニュー中のキャラ
    private CharaInfo m_StatusChara = null;
    private JobLabel m_StatusMainJob = 0;
    private JobLabel m_StatusSubJob = 0;
    private JobLabel m_StatusUniqueJob = 0;

    //キャラ一覧カテゴリー
    private int m_CharaCategory;

    //アイテムカテゴリー
    private eCategoryType m_SystemItemCategory;

    //ソート開始時のコールバック
    private System.Action m_OnSortOK = null;

    //アイテム処理
    private WorldMap_Menu_Item m_Item = null;

    //ソート対象のリスト
    private UIScrollSortList m_SortList;

    //マップ上の装備メニューのタブの場所
    private int m_EquipPage = (int)eEquipWindow.CHARA;

    //どのメニューを選択したのか
    private eSystemCommand m_SystemCommandSelect;
    private eWorldMapSystemMenu m_SystemCommandSubSelect;

    //撤退メッセージ表示フラグ
    private bool m_RetireEnable = false;

    //ユニット情報確認終了時のコールバック
    private System.Action m_OnUnitStatusEnd;
    private int m_BackCharaInfoPage = 0;
    private int m_UnitStatusSelect = 0;

    //====================================
    // View先
    //====================================
    private Battle_UIMain m_UIMain;
    /// <summary>
    /// Used here to read the character under the map cursor and to add the map and stick key help.
    /// </summary>
    private Battle_Controller m_Battle;
    private Battle_UIMenu m_UIMenu;

    //====================================
    // 一時情報
    //====================================
    private CharaInfo m_Active;
    private eDirect m_StartDirect;

    private float m_WaitTime; // YY入力待ち後、少しウエイトを入れる


    void SceneAwake_AI()
    {
        // PhaseUpdate_AI returns false for any phase other than the three AI phases.
        RegistPhase(null, PhaseKeyAnnounceUpdate_AI, PhaseUpdate_AI);
    }

    /// <summary>
    /// Fills the key help for whichever AI phase is current. It reads the list selection, so it
    /// runs again after every cursor, page or category move.
    /// </summary>
    void PhaseKeyAnnounceUpdate_AI()
    {
        if (GetPhase() == (int)ePhase.AI_LIST)
        {
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);       // 決定
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);          // 戻る
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.P, KeyTextLabel.KEY_AI_SKILL);    // AI：スキル設定

            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_AI);  // 戦闘中に動的にAIを変更できます。
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }
        if (GetPhase() == (int)ePhase.AI_SKILL_LIST)
        {
            // The confirm key is only shown as usable when the selected skill is learned and the
            // AI is not barred from it. These are the same checks the A handler in phase AI_SKILL_LIST uses
            // before it toggles the setting.
            bool canOpen = true;
            SkillLabel select = this.GetSkillListSelect();
            if (this.m_MenuChara.GetActiveSkillInfo(select) == null)
            {
                canOpen = false;
            }
            if (ExcelDBController.GetData(select).AINotUse)
            {
                canOpen = false;
            }

            // The third argument shows the confirm key as enabled only when canOpen is true.
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_MODIFY, canOpen);                      // 変更
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyIconLabel.P, KeyTextLabel.KEY_BACK);                 // 戻る
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT);                                  // ソート
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE);                           // 情報切替

            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SKILL_ONOFF);  // スキルを選択するとズームした情報を切替られます。
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }
        if (GetPhase() == (int)ePhase.AI_SKILL_SORT)
        {
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);                               // 決定
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);                                  // 戻る

            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);  // ソートするリストを選んでください。
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    /// <summary>
    /// Returns true when this frame's input was used or the list is not ready. In phases AI_LIST
    /// and AI_SKILL_LIST, a frame with no matching key falls through to the final return false,
    /// while phase AI_SKILL_SORT always returns true.
    /// </summary>
    bool PhaseUpdate_AI()
    {
        // Phase AI_LIST is the AI type list, phase AI_SKILL_LIST the AI skill on/off list, and phase AI_SKILL_SORT the skill
        // sort list. Phases AI_LIST and AI_SKILL_LIST share scrollList1.
        if (GetPhase() == (int)ePhase.AI_LIST)
        {
            //AILsit
            //スクロールリストの更新可能条件を満たしていない時は、ここ以下を実行しない
            if (!m_UIMain.scrollList1.GetUpdateEnable())
            {
                // While scrollList1 is not ready, for example during its open or close animation,
                // all input is swallowed so the selection cannot change under it.
                return true;
            }

            // A language-change press uses up the frame, so no other key is read with it.
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
            {
                return true;
            }

            // 上下
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) ||
                lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
            {
                // Press decides that an up or down key is held, and Repeat decides whether this
                // frame moves. On held frames where Repeat does not fire, dir stays 0 and the
                // frame still returns true, so no other key is read while up or down is held. If
                // both repeat in the same frame, down wins because it is checked last.
                int dir = 0;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
                {
                    dir = -1;
                }
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
                {
                    dir = +1;
                }
                if (dir != 0)
                {
                    // The sound and key help refresh only when AddSelectPos reports a move, so
                    // pushing past the end of the list is silent.
                    if (m_UIMain.scrollList1.AddSelectPos(dir, true))
                    {
                        lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }
            // 左右
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) ||
                lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
            {
                int dir = 0;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
                {
                    dir = -1;
                }
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
                {
                    dir = +1;
                }
                if (dir != 0)
                {
                    // Same pattern as up/down, but it moves a whole page.
                    if (m_UIMain.scrollList1.AddPagePos(dir))
                    {
                        lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }

            // PADSTART：スキル設定へ
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.Start))
            {
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
                // The list is disabled and the AI info panel closed before InitializeAISkillList
                // loads skill rows into the same scrollList1.
                m_UIMain.scrollList1.SetDisable();
                m_UIMain.AIInfo.EndAnimation();
                // Opens on the ALL tab if the character's category list has one, and otherwise on
                // tab 0.
                InitializeAISkillList(eSkillCategory.ALL);
                SetPhase((int)ePhase.AI_SKILL_LIST);
                KeyAnnounceUpdate();
                return true;
            }

            // PADA：決定
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
            {
                // GetAIListSelect yields NONE when the cursor is out of range.
                AITypeLabel select = GetAIListSelect();
                // Choosing the type already set does nothing, with no sound.
                if (this.m_MenuChara.s.aiType == select)
                {
                    return true;
                }
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
                // The new type goes straight onto the character. Redraw moves the check mark, and
                // the map HP bar is redrawn for the same character.
                this.m_MenuChara.s.aiType = select;
                m_UIMain.scrollList1.Redraw();
                this.m_MenuChara.HpBarDrawMap(-1);
                return true;
            }

            // PADB：戻る
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
            {
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
                m_UIMain.scrollList1.EndAnimation();
                m_UIMain.AIInfo.EndAnimation();
                // Leaves the AI menu for the command phase, and the character selection is opened
                // again on the way out.
                this.SetCommand(eCharaCommand.MAX);
                SetPhase((int)ePhase.COMMAND);
                this.CslSet_CharaSelect(true, true); // スキル設定で戻って来たときの対策で、キャラ選択を開く必要がある
                KeyAnnounceUpdate();
                return true;
            }
        }
        if (GetPhase() == (int)ePhase.AI_SKILL_LIST)
        {
            //スクロールリストの更新可能条件を満たしていない時は、ここ以下を実行しない
            if (!m_UIMain.scrollList1.GetUpdateEnable())
            {
                return true;
            }

            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
            {
                return true;
            }

            // 上下
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) ||
                lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
            {
                // Same Press/Repeat gating as in phase AI_LIST: down wins if both repeat, and held
                // frames return true even without a move.
                int dir = 0;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
                {
                    dir = -1;
                }
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
                {
                    dir = +1;
                }
                if (dir != 0)
                {
                    if (m_UIMain.scrollList1.AddSelectPos(dir, true))
                    {
                        lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }
            // 左右
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) ||
                lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
            {
                int dir = 0;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
                {
                    dir = -1;
                }
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
                {
                    dir = +1;
                }
                if (dir != 0)
                {
                    if (m_UIMain.scrollList1.AddPagePos(dir))
                    {
                        lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }

            // L2/R2で種類切り替え
            int nextCategory = m_SkillCategory;
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
            {
                nextCategory--;
            }
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2))
            {
                nextCategory++;
            }
            if (nextCategory != m_SkillCategory)
            {
                if (nextCategory < 0)
                {
                    nextCategory = m_SkillCategoryList.Count - 1;
                }
                if (nextCategory >= m_SkillCategoryList.Count)
                {
                    nextCategory = 0;
                }

                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CATEGORY);
                // SetSkillListCategory applies the new tab; InitializeAISkillList makes the same
                // call when the list first opens.
                SetSkillListCategory(nextCategory);
                KeyAnnounceUpdate();
                return true;
            }

            // PADX：ソート呼び出し
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
            {
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
                // The sort list is set up before the phase changes, so the AI_SKILL_SORT key help
                // and update find it ready.
                InitializeSkillSortList();
                SetPhase((int)ePhase.AI_SKILL_SORT);
                KeyAnnounceUpdate();
                return true;
            }

            // PADY：AIサブ情報の情報切り替え
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
            {
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
                // Flips 0 to 1 and 1 to 0. Only the selected skill's panel is refreshed now; other
                // rows pick up the page when they are next drawn.
                m_SkillPage = 1 - m_SkillPage;
                SkillLabel select = GetSkillListSelect();
                m_UIMain.skillInfoSub.SetParam(this.m_MenuChara, select, m_SkillPage);
                return true;
            }

            // PADA：決定
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
            {
                // Uses the same two checks as the confirm-key help: a skill with no active entry,
                // or one marked AINotUse, is ignored silently.
                SkillLabel select = GetSkillListSelect();
                CharaSkillInfo csi = this.m_MenuChara.GetActiveSkillInfo(select);
                if (csi == null)
                {
                    return true;
                }
                if (ExcelDBController.GetData(select).AINotUse)
                {
                    return true;
                }
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK);
                // The flag is flipped on the character's own skill entry. Redraw then greys or
                // restores the row's name, numbers and icon through OnAISkillListUpdate.
                csi.AISetting = !csi.AISetting;
                m_UIMain.scrollList1.Redraw();
                return true;
            }

            // PADB：戻る
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
            {
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
                // Disabling the list and closing the skill sub-panel come before InitializeAIList
                // reloads the shared list with AI type rows.
                m_UIMain.scrollList1.SetDisable();
                m_UIMain.skillInfoSub.EndAnimation();
                InitializeAIList();
                SetPhase((int)ePhase.AI_LIST);
                // Going back rebuilds the AI type list before returning to phase AI_LIST, since the
                // shared scrollList1 was last set up with skill rows.
                this.CslSet_CharaSelect(true, true); // スキル設定で戻って来たときの対策で、キャラ選択を開く必要がある
                KeyAnnounceUpdate();
                return true;
            }
        }
        if (GetPhase() == (int)ePhase.AI_SKILL_SORT)
        {
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
            {
                return true;
            }

            // SkillSortListUpdate drives the sort list. Its second and third callbacks both return
            // to phase AI_SKILL_LIST, so either way out of the sort list leads back to the skill
            // list.
            SkillSortListUpdate(KeyAnnounceUpdate, delegate ()
            {
                SetPhase((int)ePhase.AI_SKILL_LIST);
            }, delegate ()
            {
                SetPhase((int)ePhase.AI_SKILL_LIST);
            });
            return true;
        }
        // Reached for phases other than the three AI phases, and for AI_LIST or AI_SKILL_LIST
        // frames that handled no key.
        return false;
    }



    /// <summary>
    /// Rebuilds m_AITypeList from the AI type labels whose int value is below 10, skipping any
    /// whose VisibleFlag is false, and binds scrollList1 to OnAIListUpdate. selectPos is the list
    /// count at the moment the character's current type is added, which is the number of visible
    /// labels before it. If the current type is hidden, the cursor stays on row 0.
    /// </summary>
    void InitializeAIList()
    {
        m_AITypeList.Clear();
        int selectPos = 0;
        for (AITypeLabel i = AITypeLabel.NONE; (int)i < 10; i++)
        {
            if (!ExcelDBController.GetData(i).VisibleFlag)
            {
                continue;
            }
            // 起動時、プレイヤーは何も選んでいない傾向が多いので、デフォルトを選択する
            if (this.m_MenuChara.s.aiType == i)
            {
                selectPos = m_AITypeList.Count;
            }
            m_AITypeList.AddEx(i);
        }

        m_UIMain.scrollList1.Setup(
            m_AITypeList.Count,
            OnAIListUpdate,
            true
            );

        m_UIMain.scrollList1.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);

        m_UIMain.scrollList1.SetLabelText(SystemTextLabel.TXT_CHILD_JOB_SET);

        m_UIMain.scrollList1.StartAnimation(false);

        m_UIMain.scrollList1.SetWindowText(SystemTextLabel.TXT_LIST_NAME_AI);

        // Moves the cursor to the current type's row and scrolls it into view as the list opens.
        m_UIMain.scrollList1.SetSelectPosToScroll(selectPos); // 選択位置を起動時に画面中央へ
    }

    /// <summary>
    /// Turns the scroll position into an AI type. An empty list, or a position of -1 or past the
    /// end, yields NONE, and callers treat NONE like any other label.
    /// </summary>
    AITypeLabel GetAIListSelect()
    {
        int selectPos = m_UIMain.scrollList1.GetSelectPosition();
        if (selectPos < 0 || selectPos >= m_AITypeList.Count)
        {
            return AITypeLabel.NONE;
        }
        return m_AITypeList[selectPos];
    }

    //==================================================
    // AIリストアップデート
    //==================================================
    void OnAIListUpdate(int _index, int _selectPos, Component _item)
    {
        //初期化
        UIScrollList_ChildBase child = _item as UIScrollList_ChildBase;
        // The same row objects are drawn by every list bound to scrollList1, so each row is
        // cleared before anything is set. A row left out by the range checks below stays blank.
        child.AllDisable();

        //有効範囲チェック
        if (m_AITypeList.Count <= 0)
        {
            return;
        }
        if (_index < 0 || _index >= m_AITypeList.Count)
        {
            return;
        }

        // 表示
        AITypeLabel aiLabel = m_AITypeList[_index];
        AIType data = ExcelDBController.GetData(aiLabel);
        child.selectImage.SetActive(_selectPos == _index);
        // A NONE row shows only its select frame. Any NONE row that is drawn, selected or not,
        // also closes the AI info panel.
        if (aiLabel == AITypeLabel.NONE)
        {
            m_UIMain.AIInfo.EndAnimation();
            return;
        }
        // Only the selected row feeds the AI info panel, so moving the cursor and redrawing keeps
        // the panel in step.
        if (_selectPos == _index)
        {
            m_UIMain.AIInfo.SetParam(aiLabel);
        }

        //AI名
        WrappingText.SetLanguageText(child.txtName, data.name_text , SetColorLabel.COLOR_TXT_BASE, true);
        WrappingImage.SetIcon(child.iconImage, data.IconName, true);
        child.iconImage.SetAlpha(1.0f);

        // The check icon marks the type the character currently has, not the cursor row.
        if (this.m_MenuChara.s.aiType == aiLabel)
        {
            WrappingImage.SetIcon(child.object01Icon, BaseIconLabel.COMMON_CHECK, true);
            child.object01Icon.SetAlpha(1.0f);
        }
    }


    /// <summary>
    /// Builds the character's skill categories through CreateSkillList, picks the tab matching
    /// skill_tab (index 0 if none matches), reloads the sort type from GlobalParam, and binds
    /// scrollList1 to OnAISkillListUpdate with that tab's row count. At least one category must
    /// exist, because index m_SkillCategory is read right after.
    /// </summary>
    void InitializeAISkillList(eSkillCategory skill_tab)
    {
        this.CreateSkillList(m_MenuChara);

        this.m_SkillCategory = 0;

        this.m_SkillSortType = (eSkillSortType)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Sort_BattleUseSkill;

        for (int i = 0; i < m_SkillCategoryList.Count; i++)
        {
            if (m_SkillCategoryList[i].category == skill_tab)
            {
                this.m_SkillCategory = i;
                break;
            }
        }

        int count = m_SkillCategoryList[this.m_SkillCategory].list.Count;

        m_UIMain.scrollList1.Setup(
            count,
            OnAISkillListUpdate,
            true
            );

        m_UIMain.scrollList1.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);

        //テキスト設定
        m_UIMain.scrollList1.SetLabelText(SystemTextLabel.TXT_INFO_LABEL_MP, SystemTextLabel.TXT_LIST_LABEL_POW);

        // With no rows, no row becomes selected to refresh the skill sub-panel, so the panel is
        // closed here.
        if (count <= 0)
        {
            m_UIMain.skillInfoSub.EndAnimation();
        }
        m_UIMain.scrollList1.StartAnimation(false);

        m_UIMain.scrollList1.InitCategory();
        // Adds one tab icon per category: the common icon for ALL, and the job icon for MAIN, SUB
        // and UNIQUE. Categories of any other kind add no icon.
        for (int i = 0; i < m_SkillCategoryList.Count; i++)
        {
            if (m_SkillCategoryList[i].category == eSkillCategory.ALL)
            {
                m_UIMain.scrollList1.AddCategory(BaseIconLabel.COMMON_ALL);
            }
            if (m_SkillCategoryList[i].category == eSkillCategory.MAIN ||
                m_SkillCategoryList[i].category == eSkillCategory.SUB ||
                m_SkillCategoryList[i].category == eSkillCategory.UNIQUE)
            {
                m_UIMain.scrollList1.AddCategory(m_SkillCategoryList[i].job);
            }
        }
        m_UIMain.scrollList1.SetCategorySelect(this.m_SkillCategory);
        this.SetSkillListCategory(this.m_SkillCategory);
    }

    //==================================================
    // スキルリストアップデート
    //==================================================
    void OnAISkillListUpdate(int _index, int _selectPos, Component _item)
    {
        //初期化
        UIScrollList_ChildBase child = _item as UIScrollList_ChildBase;
        // Rows come from the tab at m_SkillCategory, so that index must match the tab the list was
        // set up with. The row is cleared first, as in the AI list.
        child.AllDisable();

        //有効範囲チェック
        if (m_SkillCategoryList[m_SkillCategory].list.Count <= 0)
        {
            return;
        }
        if (_index < 0 || _index >= m_SkillCategoryList[m_SkillCategory].list.Count)
        {
            return;
        }

        // 表示
        CharaSkillInfo info = m_SkillCategoryList[m_SkillCategory].list[_index];
        SkillLabel skillLabel = info.SkillLabel;
        Skill data = ExcelDBController.GetData(skillLabel);
        int lv = info.GetLv();
        child.selectImage.SetActive(_selectPos == _index);
        if (skillLabel == SkillLabel.NONE)
        {
            m_UIMain.skillInfoSub.EndAnimation();
            return;
        }

        // The equipped weapon is read once and used both for greying the row and for the cost
        // column.
        Equip weapon = m_MenuChara.GetEquipDB(eEquipSlot.WEAPON);
        if (_selectPos == _index)
        {
            m_UIMain.skillInfoSub.StartAnimation();
            m_UIMain.skillInfoSub.SetParam(this.m_MenuChara, skillLabel, m_SkillPage);
        }
        SetColorLabel color = SetColorLabel.COLOR_TXT_BASE;
        // Arms is indexed by weapon type minus one; for example, EquipType 1 reads Arms[0]. A
        // skill the weapon cannot use is greyed.
        if (!data.Arms[(int)weapon.EquipType - 1])
        {
            color = SetColorLabel.COLOR_TXT_GRAY;
        }
        // A skill the AI is switched off for, or one marked AINotUse, is also greyed. Either
        // reason alone is enough.
        if (!info.AISetting || data.AINotUse)
        {
            color = SetColorLabel.COLOR_TXT_GRAY;
        }

        //スキル名
        WrappingText.SetLanguageText(child.txtName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillName(skillLabel), color, true);

        //スキルレベル
        if (lv >= 0)
        {
            // The level is shown one-based, and a star replaces the number once it reaches Master.
            // For example, with Master 5, lv 3 shows 4 and lv 4 shows the star. A negative lv
            // leaves the slot empty.
            if (lv + 1 < data.Master)
            {
                WrappingText.SetNum(child.iconNum, lv + 1, SetColorLabel.COLOR_TXT_WHITE, true);
            }
            if (lv + 1 >= data.Master)
            {
                WrappingText.SetTextEx(child.iconNum, "★", SetColorLabel.COLOR_TXT_YELLOW, true);
            }
        }

        //スキルアイコン
        string iconName = data.IconName;
        // Skills of the weapon element take the character's element icon, and AI-disabled skills
        // then get a fixed icon in its place.
        if (data.ElementType == ElementTypeLabel.WEPON)
        {
            iconName = m_MenuChara.GetElementIconName();
        }
        if (!info.AISetting || data.AINotUse)
        {
            iconName = "icon_0142";
        }
        WrappingImage.SetIcon(child.iconImage, iconName, true);

        //攻撃力
        if (data.Power[info.GetLv()] <= 0)
        {
            WrappingText.SetLanguageText(child.object02TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY, true);
        } else
        {
            WrappingText.SetNum(child.object02TxtNum, data.Power[info.GetLv()], color, true);
        }

        //使用可能
        if (data.Arms[(int)weapon.EquipType - 1])
        {
            if (data.SpecialSkill <= 0)
            {
                int useMP = m_MenuChara.GetUseMP(skillLabel, -1);
                WrappingText.SetNum(child.object01TxtNum, useMP, color, true);
            } else
            {
                if (data.SpecialSkill == 1)
                {
                    WrappingImage.SetIcon(child.object01Icon, BaseIconLabel.USE_BP1, true);
                }
                if (data.SpecialSkill == 2)
                {
                    WrappingImage.SetIcon(child.object01Icon, BaseIconLabel.USE_BP2, true);
                }
                if (data.SpecialSkill == 3)
                {
                    WrappingImage.SetIcon(child.object01Icon, BaseIconLabel.USE_BP3, true);
                }
                if (data.SpecialSkill == 4)
                {
                    WrappingImage.SetIcon(child.object01Icon, BaseIconLabel.USE_BP4, true);
                }
                if (data.SpecialSkill == 5)
                {
                    WrappingImage.SetIcon(child.object01Icon, BaseIconLabel.USE_BP5, true);
                }
                child.object01Icon.SetAlpha(1.0f);
            }
        } else
        {
            // If the weapon cannot use the skill, the weapon's first icon is shown at half alpha
            // instead of a cost.
            WrappingImage.SetIcon(child.object01Icon, weapon.IconName[0], true); // 使用できないなら武器を使うようにして、(BP1)を表示しない
            child.object01Icon.SetAlpha(0.5f);
        }
    }

    //==================================================
    // シーケンス(通常攻撃)
    //==================================================

    void SceneAwake_Atk()
    {
        // Registers the key-help and update handlers for normal-attack targeting.
        RegistPhase(null, PhaseKeyAnnounceUpdate_Atk, PhaseUpdate_Atk);
    }

    void PhaseKeyAnnounceUpdate_Atk()
    {
        // In phase ATK_LEN, the confirm key is enabled as CheckCursolOK_Atk decides for the
        // current cursor cell.
        if (GetPhase() == (int)ePhase.ATK_LEN)
        {
            CharaInfo info = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, CheckCursolOK_Atk());          // 決定

            // Without a damage preview, Y switches info only when a character is under the cursor.
            // With the preview shown, Y is labelled as the correction-effects toggle and drawn as
            // enabled only while m_BonusWindowView is on.
            if (!m_UIMain.damageTestL.IsView() && info != null)
            {
                //ボーナス表示非表示
                lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE);                               // 情報切替
            }

            if (m_UIMain.damageTestL.IsView())
            {
                lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_CORRECTION_EFFECTS, m_BonusWindowView);      // 補正表示
            }

            //連撃
            bool enableScatter = true;
            if (!m_UIMain.damageTestL.IsView())
            {
                enableScatter = false;
            }
            if (m_UIMain.damageTestL.GetDefIconNum() <= 0 && m_UIMain.damageTestR.GetDefIconNum() <= 0)
            {
                enableScatter = false;
            }
            if (!m_BonusWindowView)
            {
                enableScatter = false;
            }
            if (enableScatter)
            {
                lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_INFO_CHANGE);                               // 情報切替
            }

            // The map and stick key help are added after the attack-specific keys.
            m_Battle.PhaseKeyAnnounceUpdate_Map();
            m_Battle.PhaseKeyAnnounceUpdate_Stick(true, false);
        }
    }
}
