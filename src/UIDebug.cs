/*
 * Drives an in-game debug menu that edits live state: party members with their level, experience,
 * job ranks and skills, scenario flags, owned items, equipment and runes, known jobs, map-object
 * open values and trophy counters. Each section follows the same cycle. SeqStart_X hides the main
 * option list, sets up the shared m_Item panels and sets m_Phase. PhaseUpdate_X is polled with a
 * key-announce callback and acts only while m_Phase matches. PhaseEnd_X hides the panels, restores
 * the main list and returns to MAIN. Sections share m_Item.itemList by re-registering its row
 * callback in Setup, and edits go straight into GlobalParam and ScpManager before the lists
 * redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;
using lorriMex;
using Random = UnityEngine.Random;

public class UIDebug : MonoBehaviour
{
    /// <summary>
    /// Rows of the character list. It holds the current PlayerList members, then a freshly
    /// initialised CharaInfo for each remaining label that has a bust-up image, and it is sorted by
    /// MCompare.CharaInfoCLabel. The itemList cursor indexes this list directly, so it must be
    /// rebuilt by CreateCharaList whenever PlayerList changes.
    /// </summary>
    private List<CharaInfo> m_CharaList = new List<CharaInfo>( 64 );
    /// <summary>
    /// Job rows of the detail list for the selected character. Detail row n of 2 or more maps to
    /// m_JobList[n - 2] because rows 0 and 1 are level and experience. SetJobList rebuilds it each
    /// time the selected character row is drawn.
    /// </summary>
    private List<JobLabel> m_JobList = new List<JobLabel>( 64 );
    /// <summary>
    /// Current flag tab. It indexes m_FlagListCategory and chooses the start label in CreateList.
    /// </summary>
    private UIDebug.eFlagCategoryType m_FlagCategory = UIDebug.eFlagCategoryType.FLAG_000;
    /// <summary>
    /// Remembered sub-category per flag tab, one slot per eFlagCategoryType value below MAX.
    /// InitializeFlagList resets it to 0 each time the flag section opens.
    /// </summary>
    private int[] m_FlagListCategory = new int[4];
    private int[] m_FlagListCategoryMax = new int[4];
    /// <summary>
    /// Flag labels shown in the current tab, at most 100. CreateList rebuilds it, and the list
    /// cursor indexes it.
    /// </summary>
    private List<FlagLabel> m_FlagList = new List<FlagLabel>();
    /// <summary>
    /// Equipment info page. Y toggles it between 0 and 1 in the equipment tabs, and it is passed to
    /// equipInfo.SetParam. The flag, item and map-object starts reset it to 0.
    /// </summary>
    private int m_EquipPage;
    /// <summary>
    /// Current item tab. It also indexes the three per-tab int arrays below, which therefore need
    /// eItemCategoryType.MAX (4) slots.
    /// </summary>
    private UIDebug.eItemCategoryType m_ItemCategory = UIDebug.eItemCategoryType.ITEM;
    /// <summary>
    /// Sort setting per item tab, copied from the saved GlobalParam values whenever the item
    /// section opens.
    /// </summary>
    private int[] m_ItemSortType = new int[4];
    /// <summary>
    /// Selected sub-category per item tab. 0 means all, and higher values filter by weapon, armour
    /// or rune type in CheckItem. Each tab keeps its own value across tab switches while the
    /// section stays open.
    /// </summary>
    private int[] m_ItemListCategory = new int[4];
    /// <summary>
    /// Number of sub-categories per item tab, used to wrap L2/R2 cycling. It stays 0 for the plain
    /// item tab, which has no sub-categories and skips that cycling.
    /// </summary>
    private int[] m_ItemListCategoryMax = new int[4];
    /// <summary>
    /// Rows of the item list for the current tab and sub-category. Each row is either the held
    /// ItemInfo or a zero-count placeholder for something not owned.
    /// </summary>
    private List<ItemInfo> m_ItemInfoList = new List<ItemInfo>( 512 );
    /// <summary>
    /// Current map-object tab. It chooses the start label in CreateMapObjectList and the
    /// highlighted tab button.
    /// </summary>
    private UIDebug.eMapObjectCategoryType m_MapObjectCategory = UIDebug.eMapObjectCategoryType.TYPE_000;
    private int[] m_MapObjectListCategory = new int[2];
    private int[] m_MapObjectListCategoryMax = new int[2];
    /// <summary>
    /// Map-object labels shown in the current tab, at most 100 consecutive enum values.
    /// </summary>
    private List<MapObjectLabel> m_MapObjectList = new List<MapObjectLabel>();
    /// <summary>
    /// Trophy tab, 0 or 1, flipped by L1/R1. Its rows come from tables whose Route falls into that
    /// group.
    /// </summary>
    private int m_TrophyCategory;
    private int[] m_TrophyListCategory = new int[2];
    private int[] m_TrophyListCategoryMax = new int[2];
    /// <summary>
    /// Trophy present rows of the current tab. Several rows can belong to one trophy table, and
    /// those rows then share that table's counter.
    /// </summary>
    private List<TrophyPresentLabel> m_TrophyList = new List<TrophyPresentLabel>();
    [SerializeField]
    private lorriMex.UIAnimation m_UIAnimation;
    /// <summary>
    /// Animation types used by StartAnimation and EndAnimation. EndAnimation compares the current
    /// type with m_StartAnimation to tell whether the menu is currently shown.
    /// </summary>
    private eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;
    [SerializeField]
    private Image m_ImageBG;
    [SerializeField]
    private UISceneName_Short m_UISceneName;
    [SerializeField]
    private UIScrollOptionList m_UIScrollList;
    [SerializeField]
    private WorldMap_Menu_Item m_Item;
    private int[] m_SetParam;
    /// <summary>
    /// Current ePhase value, stored as int through SetPhase/GetPhase. Every PhaseUpdate_X checks it
    /// before reading any input.
    /// </summary>
    private int m_Phase;

    // SeqChara

    // フェイズを開始
    private void SeqStart_Chara()
    {
        // The main list is hidden first. The phase is set before InitializeCharaList, so any row
        // drawn during setup already sees CHARA1 and shows the character-list cursor.
        m_UIScrollList.EndAnimation();
        m_Item.StartFunc();
        // リストを初期化
        SetPhase( (int)ePhase.CHARA1 );
        InitializeCharaList();
    }

    // フェイズを終了
    private void PhaseEnd_Chara()
    {
        // Closes both character panels and restores the main list. Once the phase is MAIN,
        // PhaseUpdate_Chara falls through to false on later calls.
        m_Item.itemList.EndAnimation();
        m_Item.infoList.EndAnimation();
        m_UIScrollList.StartAnimation( false );
        SetPhase( (int)ePhase.MAIN );
    }

    // キーアナウンスを更新
    private void PhaseKeyAnnounceUpdate_Chara()
    {
        // The join, remove and confirm hints are enabled by whether the selected row is a party
        // member. A and Y are enabled only for members, and X only for outsiders, matching what
        // the handlers accept.
        if( GetPhase() == (int)ePhase.CHARA1 )
        {
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, GetCharaSelectParty() );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, "加入", !GetCharaSelectParty() );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, "除名", GetCharaSelectParty() );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "キャラ操作" );
        }
        if( GetPhase() == (int)ePhase.CHARA2 )
        {
            // Detail row 0 is level and row 1 is experience; both take ±1 and ±10 steps. Rows from
            // 2 up are job ranks, which take ±1 and the two bulk actions on Start and Select.
            int     _select = GetCharaList2Select();
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
            if( _select == 0 || _select == 1 )
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.K2_LEFTRIGHT, "±1", true );
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.L1, eKeyConfig.R1, "±10", true );
            }
            if( _select >= 2 )
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.K2_LEFTRIGHT, "±1", true );
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.P, "Job全解放", true );
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.M, "スキル全MAX", true );
            }
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "キャラ操作" );
        }
    }

    // フェイズ更新
    private bool PhaseUpdate_Chara( Action OnKeyAnnounceUpdate = null )
    {
        // キャラ操作
        if( GetPhase() == (int)ePhase.CHARA1 )
        {
            // While the item list reports it cannot update, the frame is swallowed with true, so
            // no key in this phase is acted on.
            if( m_Item.itemList.GetUpdateEnable() == false )
            {
                return true;
            }
            // Press gates the branch and Repeat supplies the step, so a held key moves at the
            // repeat rate. Frames between repeats still return true without moving. If U and D
            // both repeat, D is checked last and the step is +1.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
                {
                    _v = +1;
                }
                // The cursor sound and the key-announce refresh happen only when AddSelectPos
                // returns true.
                if( _v != 0 && m_Item.itemList.AddSelectPos( _v, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_CSL );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
                {
                    _v = +1;
                }
                // Page step uses the fixed argument 11. The sound and the refresh happen only when
                // AddPagePos returns true.
                if( _v != 0 && m_Item.itemList.AddPagePos( _v, 11, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_PAGE );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            // X adds the selected character to the party. A row that is already a member is
            // ignored, but the frame still counts as handled.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.X ) )
            {
                // 仲間に加える
                if( GetCharaSelectParty() == true )
                {
                    return true;
                }
                SoundManager.I.PlaySE( DF.SE_OK );
                // The stored CharaInfo is prepared before it joins. Guest and NPC flags are
                // cleared, equipment and runes are reloaded, jobs and skills are initialised from
                // its CLabel, and passive skills are auto-equipped. The add to PlayerList comes
                // after all of this.
                CharaInfo _chara_info = GetCharaListSelect();
                _chara_info.s.GuestFlag = false;
                _chara_info.s.NpcFlag = false;
                _chara_info.GetEqipItem(); 
                _chara_info.SetEquipRuneList(); 
                _chara_info.InitializeJob( _chara_info.s.CLabel, true );
                _chara_info.InitializeSkill( _chara_info.s.CLabel, -1 );
                _chara_info.SetActiveSkillList();
                _chara_info.SetPassiveSkillList();
                _chara_info.AutoEquipPassiveSkill();
                // 未加入のキャラを加入
                RLib.AddEx( SingletonMonoBehaviour<GlobalParam>.I.PlayerList, _chara_info );
                // Rebuilding marks the new member with debugPartyFlag true and re-sorts. Both
                // lists then redraw, so the row switches from the not-joined text to its Lv/Exp
                // values.
                CreateCharaList();
                m_Item.itemList.Redraw();
                m_Item.infoList.Redraw();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.Y ) )
            {
                // 仲間から外す
                if( GetCharaSelectParty() == false )
                {
                    return true;
                }
                SoundManager.I.PlaySE( DF.SE_OK );
                CharaInfo _chara_info = GetCharaListSelect();
                // After removal CreateCharaList no longer finds this label among members. If the
                // label has a bust-up image, it builds a brand-new CharaInfo for it, so the
                // removed member's edited state is not what the list shows afterwards.
                SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Remove( _chara_info );
                CreateCharaList();
                m_Item.itemList.Redraw();
                m_Item.infoList.Redraw();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
            // A opens the detail phase, but only for party members. Outsiders are ignored with
            // true.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.A ) )
            {
                // キャラの詳細
                if( GetCharaSelectParty() == false )
                {
                    return true;
                }
                SoundManager.I.PlaySE( DF.SE_OK );
                // The phase changes before the redraws, so the character list drops its cursor and
                // the detail list shows its own.
                SetPhase( (int)ePhase.CHARA2 );
                m_Item.itemList.Redraw();
                m_Item.infoList.Redraw();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
            // B leaves the character section entirely. PhaseEnd_Chara restores the main list and
            // sets MAIN.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
            {
                SoundManager.I.PlaySE( DF.SE_CANCEL );
                PhaseEnd_Chara();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
        }
        // キャラ詳細
        if( GetPhase() == (int)ePhase.CHARA2 )
        {
            // CHARA2 edits the character under the item-list cursor. The detail list's own cursor
            // chooses which value changes.
            if( m_Item.infoList.GetUpdateEnable() == false )
            {
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.infoList.AddSelectPos( _v, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_CSL );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
                {
                    _v = +1;
                }

                if( _v != 0 )
                {
                    SoundManager.I.PlaySE( DF.SE_OK );
                    // The detail row decides what changes: row 0 is level, row 1 is experience,
                    // and row 2 or above is the job at m_JobList[row - 2].
                    int _select = GetCharaList2Select();
                    CharaInfo _chara_info = GetCharaListSelect();
                    if( _select == 0 )
                    {
                        // LV
                        _chara_info.s.Lv += _v;
                        // Level is clamped to 1..DF.MAX_LV. For example, Lv 1 with L gives 0 and
                        // is raised back to 1.
                        if( _chara_info.s.Lv < 1 )
                        {
                            _chara_info.s.Lv = 1;
                        }
                        if( _chara_info.s.Lv > DF.MAX_LV )
                        {
                            _chara_info.s.Lv = DF.MAX_LV;
                        }
                        // After any level change, current HP and MP are overwritten with
                        // GetParam(HP) and GetParam(MP) as computed for the new level.
                        _chara_info.s.HpNow = _chara_info.GetParam( eCharaParam.HP );
                        _chara_info.s.MpNow = _chara_info.GetParam( eCharaParam.MP );
                    }
                    if( _select == 1 )
                    {
                        // EXP
                        _chara_info.s.Exp4 += _v;
                        // Experience is clamped to 0..100. For example, 100 with R gives 101 and
                        // stays 100.
                        if( _chara_info.s.Exp4 < 0 )
                        {
                            _chara_info.s.Exp4 = 0;
                        }
                        if( _chara_info.s.Exp4 > 100 )
                        {
                            _chara_info.s.Exp4 = 100;
                        }
                    }
                    if( _select >= 2 )
                    {
                        // JOBランク
                        JobLabel  _job_to_label = m_JobList[_select - 2];
                        CharaJobInfo _cji = _chara_info.GetJobInfo( _job_to_label );
                        int _r = 0;
                        if( _cji != null )
                        {
                            _r = _cji.Rank4;
                        }
                        _r += _v;
                        if( _r < 0 )
                        {
                            _r = 0;
                        }
                        if( _r > DF.JOB_RANK_MAX )
                        {
                            _r = DF.JOB_RANK_MAX;
                        }
                        _chara_info.SetJobRank( _job_to_label, _r );
                        // JpLvupMain and then JpLvupSub are called after every rank write made
                        // from this row.
                        _chara_info.JpLvupMain();
                        _chara_info.JpLvupSub();
                    }
                    // リスト再描画
                    ListRedraw2();
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }

                return true;
            }
            // L1/R1 step by 10 on the level and experience rows. On job rows no value changes,
            // though the sound and redraw still run. For example, Lv 5 with L1 gives -5, which is
            // clamped to 1.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( eKeyConfig.L1 ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( eKeyConfig.R1 ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) )
                {
                    _v = +1;
                }

                if( _v != 0 )
                {
                    SoundManager.I.PlaySE( DF.SE_OK );
                    int _select = GetCharaList2Select();
                    CharaInfo _chara_info = GetCharaListSelect();
                    if( _select == 0 )
                    {
                        // LV
                        _chara_info.s.Lv += _v*10;
                        if( _chara_info.s.Lv < 1 )
                        {
                            _chara_info.s.Lv = 1;
                        }
                        if( _chara_info.s.Lv > DF.MAX_LV )
                        {
                            _chara_info.s.Lv = DF.MAX_LV;
                        }
                        _chara_info.s.HpNow = _chara_info.GetParam( eCharaParam.HP );
                        _chara_info.s.MpNow = _chara_info.GetParam( eCharaParam.MP );
                    }
                    if( _select == 1 )
                    {
                        // EXP
                        _chara_info.s.Exp4 += _v*10;
                        // Experience 95 with R1 gives 105, which is clamped to 100.
                        if( _chara_info.s.Exp4 < 0 )
                        {
                            _chara_info.s.Exp4 = 0;
                        }
                        if( _chara_info.s.Exp4 > 100 )
                        {
                            _chara_info.s.Exp4 = 100;
                        }
                    }
                    // リスト再描画
                    ListRedraw2();
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }

                return true;
            }
            // Start on a job row opens every listed job. Prerequisite jobs named in JobOpen[0] and
            // JobOpen[1] are raised to their JobOpenRank through JobRankUp, then any listed job
            // still at rank 0 is set to rank 1. This branch does not return, so the A and B checks
            // below still run in the same frame.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( rPad.Start ) && GetCharaList2Select() >= 2 )
            {
                Scene_System_Behaviour.R.FlashStart( DF.CRI_FLASH_COLOR, DF.CRI_FLASH_TIME );
                SoundManager.I.PlaySE( DF.SE_OK );
                CharaInfo       _chara_info = GetCharaListSelect();
                for( int i = 0; i < m_JobList.Count; i++ )
                {
                    JobLabel  _job_to_label = m_JobList[i];
                    Job     _jdb = ExcelDBController.GetData( _job_to_label );
                    // A prerequisite slot is used only when its label is not NONE and its required
                    // rank is positive.
                    if( _jdb.JobOpen[0] != JobLabel.NONE && _jdb.JobOpenRank[0] > 0 )
                    {
                        JobRankUp( _jdb.JobOpen[0], _jdb.JobOpenRank[0] );
                    }
                    if( _jdb.JobOpen[1] != JobLabel.NONE && _jdb.JobOpenRank[1] > 0 )
                    {
                        JobRankUp( _jdb.JobOpen[1], _jdb.JobOpenRank[1] );
                    }
                    // The rank is read after the prerequisite pass. A listed job that was already
                    // raised as another job's prerequisite therefore keeps its higher rank instead
                    // of being set to 1.
                    CharaJobInfo  _cji = _chara_info.GetJobInfo( _job_to_label );
                    int           _r = 0;
                    if( _cji != null )
                    {
                        _r = _cji.Rank4;
                    }
                    if( _r == 0 )
                    {
                        _chara_info.SetJobRank( _job_to_label, 1 );
                    }
                }
                // リスト再描画
                ListRedraw2();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
            }
            // Select on a job row sets every non-NONE skill of each listed job to its Master level
            // from the skill table, plus the skills of the character's unique job. It then
            // rebuilds the active and passive skill lists. Like Start, it falls through to the A
            // and B checks.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( rPad.Select ) && GetCharaList2Select() >= 2 )
            {
                Scene_System_Behaviour.R.FlashStart( DF.CRI_FLASH_COLOR, DF.CRI_FLASH_TIME );
                SoundManager.I.PlaySE( DF.SE_OK );
                CharaInfo  _chara_info = GetCharaListSelect();
                for( int i = 0; i < m_JobList.Count; i++ )
                {
                    Job     _jdb = ExcelDBController.GetData( m_JobList[i] );
                    for( int j = 0; j < _jdb.Skill.Length; j++ )
                    {
                        SkillLabel  _skill_to_label = _jdb.Skill[j];
                        if( _skill_to_label != SkillLabel.NONE )
                        {
                            Skill     _sdb = ExcelDBController.GetData( _skill_to_label );
                            _chara_info.SetSkillLv( _skill_to_label, _sdb.Master );
                        }
                    }
                    // The unique job is handled inside the job loop, so its skills are written
                    // once per listed job with the same Master levels. If m_JobList is empty,
                    // neither pass runs and no skill changes.
                    JobLabel  _ujob = _chara_info.GetUniqueJob();
                    if( _ujob != JobLabel.NONE )
                    {
                        _jdb = ExcelDBController.GetData( _ujob );
                        for( int j = 0; j < _jdb.Skill.Length; j++ )
                        {
                            SkillLabel  _skill_to_label = _jdb.Skill[j];
                            if( _skill_to_label != SkillLabel.NONE )
                            {
                                Skill     _sdb = ExcelDBController.GetData( _skill_to_label );
                                _chara_info.SetSkillLv( _skill_to_label, _sdb.Master );
                            }
                        }
                    }
                }
                _chara_info.SetActiveSkillList();
                _chara_info.SetPassiveSkillList();
                // リスト再描画
                ListRedraw2();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
            }

            // A in the detail phase only plays the confirm sound and ends the frame.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
            {
                SoundManager.I.PlaySE( DF.SE_OK );
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
            {
                SoundManager.I.PlaySE( DF.SE_CANCEL );
                // B returns to CHARA1 and redraws both lists, so the cursor moves back to the
                // character list.
                SetPhase( (int)ePhase.CHARA1 );
                m_Item.itemList.Redraw();
                m_Item.infoList.Redraw();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
        }
        // False means no branch here ended the frame. Either the phase belongs to another section,
        // or no returning key was handled.
        return false;
    }

    // ジョブランクを変更
    private void JobRankUp( JobLabel job_label, int set_rank )
    {
        // Raises the selected character's rank in job_label to set_rank but never lowers it, and a
        // missing job entry counts as rank 0. For example, rank 2 with set_rank 3 writes 3, while
        // rank 4 is left at 4.
        CharaInfo       _chara_info = GetCharaListSelect();
        Job     _jdb = ExcelDBController.GetData( job_label );
        CharaJobInfo  _cji = _chara_info.GetJobInfo( job_label );
        int           _r = 0;
        if( _cji != null )
        {
            _r = _cji.Rank4;
        }
        if( _r < set_rank )
        {
            _chara_info.SetJobRank( job_label, set_rank );
        }
    }

    //=========================================================================
    //
    //=========================================================================

    // キャラの情報（CharaInfo）を取得
    private CharaInfo GetCharaInfo( CharaLabel chara_label )
    {
        // Linear search of m_CharaList by CLabel, returning null when the label is absent.
        // CreateCharaList calls it while filling the list, so it only sees entries already added
        // in that pass, which prevents duplicate labels.
        for( int i = 0; i < m_CharaList.Count; i++ )
        {
            if( m_CharaList[i].s.CLabel == chara_label )
            {
                return m_CharaList[i];
            }
        }
        return null;
    }


    private void InitializeCharaList()
    {
        // The rows are built first, so itemList is sized from the finished m_CharaList.Count.
        CreateCharaList();
        // リスト
        m_Item.itemList.Setup( m_CharaList.Count, OnCharaListUpdate );
        m_Item.itemList.SetAnimation( eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT );
        m_Item.itemList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_UNIT );
        m_Item.itemList.SetCategoryActive( false );
        m_Item.itemList.StartAnimation( false );
    }

    // リストを生成
    private void CreateCharaList()
    {
        // Party members get debugPartyFlag true here. The rest of the section reads that flag to
        // tell members from outsiders.
        m_CharaList.Clear();
        // 加入しているキャラ
        for( int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++ )
        {
            SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i].debugPartyFlag = true;
            m_CharaList.AddEx( SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i] );
        }
        // 未加入のキャラを追加
        for( int i = ( int )CharaLabel.CHARA_001; i < ( int )CharaLabel.Num; i++ )
        {
            // An outsider is added only when its label is not yet present and its Chara table
            // entry has a bust-up image. Each one is a fresh CharaInfo from InitCharaData, with
            // isLoad set and debugPartyFlag false.
            if( GetCharaInfo( ( CharaLabel )i ) == null )
            {
                Chara         _cdb = ExcelDBController.GetData( ( CharaLabel )i );
                if( _cdb.BustupImage != BustupLabel.NONE )
                {
                    CharaInfo       _chara_info = new CharaInfo();
                    _chara_info.InitCharaData( _cdb.CharaLabel, -1 );
                    _chara_info.isLoad = true;
                    _chara_info.debugPartyFlag = false;
                    m_CharaList.AddEx( _chara_info );
                }
            }
        }
        // ソート実行
        m_CharaList.Sort( MCompare.CharaInfoCLabel );

    }
    // リスト選択時
    private CharaInfo GetCharaListSelect()
    {
        // Returns the row under the item-list cursor, or null when the cursor lies outside
        // m_CharaList, for example position 10 in a 10-row list.
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= m_CharaList.Count )
        {
            return null;
        }
        return m_CharaList[ _select ];
    }
    // リスト選択時
    private bool GetCharaSelectParty()
    {
        // Party membership of the selected row, as set by CreateCharaList through debugPartyFlag.
        CharaInfo   chara_info = GetCharaListSelect();
        return chara_info.debugPartyFlag;
    }
    // リスト更新
    private void OnCharaListUpdate( int _index, int _selectPos, Component _item )
    {
        // AllDisable clears the reused row widget first, so an empty list or an out-of-range index
        // leaves a blank row.
        UIScrollList_ChildBase   _cp = _item as UIScrollList_ChildBase;
        _cp.AllDisable();
        if( m_CharaList.Count <= 0 )
        {
            return;
        }
        if( _index < 0 || _index >= m_CharaList.Count )
        {
            return;
        }
        // 表示データ
        CharaInfo       chara_info = m_CharaList[ _index ];
        bool            b_party = chara_info.debugPartyFlag;
        // 選択カーソル
        _cp.selectImage.SetActive( GetPhase() == (int)ePhase.CHARA1 && _selectPos == _index );
        // 情報更新
        if( _selectPos == _index )
        {
            // Drawing the selected row rebuilds the detail list for that character. Moving the
            // cursor in the character list therefore refreshes the job rows and their count.
            InitializeCharaList2();
        }
        // キャラ名
        WrappingText.SetLanguageText( _cp.txtName, chara_info.GetCharaName(), SetColorLabel.COLOR_TXT_BASE );
        // アイコン
        Equip _w1 = chara_info.GetEquipDB( eEquipSlot.WEAPON );
        Equip _w2 = chara_info.GetEquipDB( eEquipSlot.SHIELD );
        // The weapon icon variant depends on the shield slot: IconName[0] by default, IconName[1]
        // when that slot holds a SILD-type item, and IconName[2] when it holds any other type. All
        // three come from the weapon's table entry.
        WrappingImage.SetIcon( _cp.iconImage, _w1.IconName[0]);
        if( _w2 != null && _w2.EquipLabel != EquipLabel.NONE && _w2.EquipType == EquipTypeLabel.SILD )
        {
            WrappingImage.SetIcon( _cp.iconImage, _w1.IconName[1]);
        }
        if( _w2 != null && _w2.EquipLabel != EquipLabel.NONE && _w2.EquipType != EquipTypeLabel.SILD )
        {
            WrappingImage.SetIcon( _cp.iconImage, _w1.IconName[2]);
        }

        // データ
        if( b_party == true )
        {
            // LV
            _cp.object02TxtNum.enabled = true;
            // Members show level and experience. Outsiders show only the not-joined text in
            // object01TxtNum.
            _cp.object02TxtNum.SetText( "Lv." + chara_info.s.Lv, true );
            WrappingText.SetColor( _cp.object02TxtNum, SetColorLabel.COLOR_TXT_BASE );
            // EXP
            _cp.object01TxtNum.enabled = true;
            _cp.object01TxtNum.SetText( "Exp." + chara_info.s.Exp4, true );
            WrappingText.SetColor( _cp.object01TxtNum, SetColorLabel.COLOR_TXT_BASE );
        }
        else
        {
            // 加入
            _cp.object01TxtNum.enabled = true;
            _cp.object01TxtNum.SetText( "未加入" );
            WrappingText.SetColor( _cp.object01TxtNum, SetColorLabel.COLOR_TXT_BASE );
        }
    }

    // キャラ情報
    private void InitializeCharaList2()
    {
        // Job rows are rebuilt first because the detail list has m_JobList.Count + 2 rows; the two
        // extra rows are level and experience.
        SetJobList();
        // リスト
        m_Item.infoList.Setup( m_JobList.Count + 2, OnCharaList2Update );
        m_Item.infoList.SetAnimation( eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT );
        m_Item.infoList.SetWindowText( SystemTextLabel.TXT_INFO_NAME_UNIT );
        m_Item.infoList.SetCategoryActive( false );
        m_Item.infoList.StartAnimation( false );
    }
    // リスト選択時
    private int GetCharaList2Select()
    {
        // Detail-list cursor position: 0 is level, 1 is experience, and 2 or above indexes
        // m_JobList[position - 2].
        return m_Item.infoList.GetSelectPosition();
    }
    // リスト更新
    private void OnCharaList2Update( int _index, int _selectPos, Component _item )
    {
        UIScrollList_ChildBase   _cp = _item as UIScrollList_ChildBase;
        _cp.AllDisable();
        // Indices outside 0..m_JobList.Count + 1 stay blank after AllDisable.
        if( _index < 0 || _index >= m_JobList.Count + 2 )
        {
            return;
        }
        // Values are read from the character under the item-list cursor at draw time, not from a
        // stored reference.
        CharaInfo     _chara_info = GetCharaListSelect();
        // 選択カーソル
        _cp.selectImage.SetActive( GetPhase() == (int)ePhase.CHARA2 && _selectPos == _index ); 
        // LV
        if( _index == 0 )
        {
            _cp.txtName.enabled = true;
            _cp.txtName.SetText( "Lv" );
            WrappingText.SetColor( _cp.txtName, SetColorLabel.COLOR_TXT_BASE );
            WrappingImage.SetIcon( _cp.iconImage, BaseIconLabel.PARAM_LV );
            _cp.object01TxtNum.enabled = true;
            _cp.object01TxtNum.SetText( SingletonMonoBehaviour<GlobalParam>.I.GetIntString( _chara_info.s.Lv ) );
            WrappingText.SetColor( _cp.object01TxtNum, SetColorLabel.COLOR_TXT_BASE );
        }
        // EXP
        if( _index == 1 )
        {
            _cp.txtName.enabled = true;
            _cp.txtName.SetText( "Exp" );
            WrappingText.SetColor( _cp.txtName, SetColorLabel.COLOR_TXT_BASE );
            WrappingImage.SetIcon( _cp.iconImage, BaseIconLabel.PARAM_EXP );
            _cp.object01TxtNum.enabled = true;
            _cp.object01TxtNum.SetText( SingletonMonoBehaviour<GlobalParam>.I.GetIntString( _chara_info.s.Exp4 ) );
            WrappingText.SetColor( _cp.object01TxtNum, SetColorLabel.COLOR_TXT_BASE );
        }
        if( _index >= 2 )
        {
            JobLabel      _job_label = m_JobList[ _index - 2 ];
            Job     _jdb = ExcelDBController.GetData( _job_label );
            CharaJobInfo  _cji = _chara_info.GetJobInfo( _job_label );
            // ジョブ名
            bool            _rank = _chara_info.CheckJobViewRank( _job_label );
            // The job name is prefixed by three marks, 〇 for true and × for false, in the order
            // CheckJobViewRank, CheckJobView, CheckJobOpen. For example, 〇×〇 means the rank and
            // open checks pass but the view check fails.
            bool            _view = _chara_info.CheckJobView( _job_label );
            string          _open = _chara_info.CheckJobOpen( _job_label ) ? "〇" : "×"; 
            string          _type = _view ? "〇" : "×";
            string          _type2 = _rank ? "〇" : "×";
            WrappingText.SetTextEx( _cp.txtName, _type2 + _type + _open + " " + _jdb.JobName.ja, true );
            WrappingText.SetColor( _cp.txtName, SetColorLabel.COLOR_TXT_BASE );
            // アイコン
            WrappingImage.SetIcon( _cp.iconImage, _jdb.IconName );
            // ジョブポイント
            int     _jp = 0;
            // Job points and rank fall back to 0 when the character has no entry for this job.
            if( _cji != null )
            {
                _jp = _cji.Jp7;
            }
            _cp.object02TxtNum.enabled = true;
            _cp.object02TxtNum.SetText( "{0}", _jp );
            // ランク
            int     _rt = 0;
            if( _cji != null )
            {
                _rt = _cji.Rank4;
            }
            _cp.object01TxtNum.enabled = true;
            _cp.object01TxtNum.SetText( "R.{0}", _rt );
            WrappingText.SetColor( _cp.object01TxtNum, SetColorLabel.COLOR_TXT_BASE );
        }
    }

    // ジョブリストを生成
    private void SetJobList()
    {
        // Lists only jobs from the selected character's own JobList whose JobRank is not NONE and
        // whose CharaTribe equals the character's TRIBE parameter. The JobList order is kept.
        CharaInfo     _chara_info = GetCharaListSelect();
        m_JobList.Clear();
        for( int i = 0; i < _chara_info.s.JobList.Count; i++ )
        {
            Job       _jdb = ExcelDBController.GetData( _chara_info.s.JobList[i].JobLabel );
            if( _jdb.JobRank != JobRankLabel.NONE && _chara_info.GetParam( eCharaParam.TRIBE ) == ( int )_jdb.CharaTribe )
            {
                m_JobList.AddEx( _jdb.JobLabel );
            }
        }
    }

    // リストを再描画（メニュー更新時）
    private void ListRedraw2()
    {
        // Scroll and cursor positions are saved first because itemList.Redraw draws the selected
        // character row, which calls InitializeCharaList2 and sets up the detail list again.
        // Restoring the positions afterwards keeps the detail cursor on the row just edited.
        float     _sc1 = m_Item.itemList.GetScrollPosition();
        float     _sc2 = m_Item.infoList.GetScrollPosition();
        int       _select = m_Item.infoList.GetSelectPosition();
        m_Item.itemList.Redraw();
        m_Item.infoList.Redraw();
        m_Item.itemList.SetScrollPosition( _sc1 );
        // The detail cursor is restored before the detail scroll, so the saved scroll value is the
        // last one written.
        m_Item.infoList.SetSelectPos( _select );
        m_Item.infoList.SetScrollPosition( _sc2 );
    }

    // SeqFlag

    // フェイズを開始
    private void SeqStart_Flag()
    {
        // Unlike the character section, the list is built before the phase is set. Flag rows draw
        // their cursor from the position alone, not from the phase.
        m_UIScrollList.EndAnimation();
        m_Item.StartFunc();
        m_EquipPage = 0;
        // リストを初期化
        InitializeFlagList();
        SetPhase( (int)ePhase.FLAG );
    }

    // フェイズを終了
    private void PhaseEnd_Flag()
    {
        // Hides the flag list and the tab bar and returns to MAIN.
        m_Item.itemList.EndAnimation();
        m_Item.category.EndAnimation();
        m_UIScrollList.StartAnimation( false );
        SetPhase( (int)ePhase.MAIN );
    }

    // キーアナウンスを更新
    private void PhaseKeyAnnounceUpdate_Flag()
    {
        // A and X change the selected flag by one; B leaves.
        if( GetPhase() == (int)ePhase.FLAG )
        {
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, "+1", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, "-1", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "フラグ操作" );
        }
    }

    // フェイズ更新
    private bool PhaseUpdate_Flag( Action OnKeyAnnounceUpdate = null )
    {
        // フラグ操作
        if( GetPhase() == (int)ePhase.FLAG )
        {
            // The frame is swallowed while the flag list cannot update.
            if( m_Item.itemList.GetUpdateEnable() == false )
            {
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddSelectPos( _v, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_CSL );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddPagePos( _v, 11, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_PAGE );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            // L1/R1 move between the four flag tabs with wrap-around. L1 on tab 0 gives -1, which
            // wraps to MAX - 1 = 3, and R1 on tab 3 gives 4, which wraps to 0. Both keys in one
            // frame cancel out. There is no return here, so A, X and B are still checked this
            // frame.
            int _cate = ( int )m_FlagCategory;
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L1 ) )
            {
                _cate--;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R1 ) )
            {
                _cate++;
            }
            if( _cate != ( int )m_FlagCategory )
            {
                if( _cate < 0 )
                {
                    _cate = ( int )eFlagCategoryType.MAX - 1;
                }
                if( _cate >= ( int )eFlagCategoryType.MAX )
                {
                    _cate = 0;
                }
                SoundManager.I.PlaySE( DF.SE_CATEGORY );
                SetFlagCategory( ( UIDebug.eFlagCategoryType )_cate );
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
            }
            // A and X change the selected flag's value by one through ScpManager at the repeat
            // rate, with no bounds applied here. Only the list is redrawn afterwards.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.A ) )
            {
                FlagLabel   _fl = GetFlagListSelect();
                int _v = SingletonMonoBehaviour<ScpManager>.I.GetFlagParam( _fl );
                _v++;
                SingletonMonoBehaviour<ScpManager>.I.SetFlagParam( _fl, _v );
                SoundManager.I.PlaySE( DF.SE_OK );
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.X ) )
            {
                FlagLabel   _fl = GetFlagListSelect();
                int _v = SingletonMonoBehaviour<ScpManager>.I.GetFlagParam( _fl );
                _v--;
                SingletonMonoBehaviour<ScpManager>.I.SetFlagParam( _fl, _v );
                SoundManager.I.PlaySE( DF.SE_OK );
                m_Item.itemList.Redraw();
                return true;
            }
            // B ends the flag section.
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
            {
                SoundManager.I.PlaySE( DF.SE_CANCEL );
                PhaseEnd_Flag ();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
        }
        return false;
    }

    // リスト初期化
    private void InitializeFlagList()
    {
        // Each opening returns to the first tab and clears every remembered sub-category.
        m_FlagCategory = UIDebug.eFlagCategoryType.FLAG_000;
        for( int i = 0; i < m_FlagListCategory.Length; i++ )
        {
            m_FlagListCategory[i] = 0;
        }
        m_FlagListCategoryMax[0] = 100;
        m_FlagListCategoryMax[1] = 100;
        m_FlagListCategoryMax[2] = 100;
        m_FlagListCategoryMax[3] = 62;
        // Setup with zero rows only registers the row callback. CreateList later sets the real row
        // count through SetListMaxToInitPos.
        m_Item.itemList.Setup( 0, OnFlagListUpdate );
        m_Item.itemList.SetAnimation ( eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT );
        m_Item.itemList.StartAnimation ( false );
        // カテゴリー
        m_Item.category.Initialize ( ( int )eFlagCategoryType.MAX );
        // Tab labels are added in tab order, one per eFlagCategoryType value. SetButtonActive
        // later addresses them by that index.
        m_Item.category.SetButtonText ( "001～100", false );
        m_Item.category.SetButtonText ( "101～200", false );
        m_Item.category.SetButtonText ( "201～300", false );
        m_Item.category.SetButtonText ( "301～400", false );
        m_Item.category.StartAnimation ();
        // Selecting the first tab builds and draws the initial rows.
        SetFlagCategory( UIDebug.eFlagCategoryType.FLAG_000 );
    }

    // 汎用カテゴリーの切替時（汎用メソッド）
    private void SetFlagCategory( UIDebug.eFlagCategoryType categoty )
    {
        // Switches the tab, highlights its button and rebuilds the rows with that tab's remembered
        // sub-category.
        m_FlagCategory = categoty;
        m_Item.category.SetButtonActive ( (int)m_FlagCategory );
        SetFlagListCategory( m_FlagListCategory[(int)m_FlagCategory] );
    }

    // 汎用リストカテゴリーの切替時（汎用メソッド）
    private void SetFlagListCategory( int list_categoty )
    {
        // Stores the sub-category for the current tab, clears the window title and hides the
        // category strip, then rebuilds and redraws.
        m_FlagListCategory[(int)m_FlagCategory] = list_categoty;
        m_Item.itemList.SetWindowText( SystemTextLabel.NONE );
        m_Item.itemList.SetCategoryActive( false );
        CreateList();
        m_Item.itemList.Redraw();
    }

    // リストを生成
    private void CreateList()
    {
        // Each tab starts at a fixed FlagLabel and takes consecutive enum values. Whether two tabs
        // overlap or leave labels out depends only on where those start labels fall.
        m_FlagList.Clear();
        if( m_FlagCategory == UIDebug.eFlagCategoryType.FLAG_000 )
        {
            // Each flag tab takes up to 100 labels counted from its start label, and stops at
            // FlagLabel.Num.
            for( int i = ( int )FlagLabel.FlagDS01; i < ( int )FlagLabel.Num; i++ )
            {
                m_FlagList.AddEx( ( FlagLabel )i );
                if( m_FlagList.Count >= 100 )
                {
                    break;
                }
            }
        }
        if( m_FlagCategory == UIDebug.eFlagCategoryType.FLAG_100 )
        {
            for( int i = ( int )FlagLabel.WORLDMAP012; i < ( int )FlagLabel.Num; i++ )
            {
                m_FlagList.AddEx( ( FlagLabel )i );
                if( m_FlagList.Count >= 100 )
                {
                    break;
                }
            }
        }
        if( m_FlagCategory == UIDebug.eFlagCategoryType.FLAG_200 )
        {
            for( int i = ( int )FlagLabel.WORLDMAPPATH049; i < ( int )FlagLabel.Num; i++ )
            {
                m_FlagList.AddEx( ( FlagLabel )i );
                if( m_FlagList.Count >= 100 )
                {
                    break;
                }
            }
        }
        if( m_FlagCategory == UIDebug.eFlagCategoryType.FLAG_300 )
        {
            for( int i = ( int )FlagLabel.FlagDSTutorial10; i < ( int )FlagLabel.Num; i++ )
            {
                m_FlagList.AddEx( ( FlagLabel )i );
                if( m_FlagList.Count >= 100 )
                {
                    break;
                }
            }
        }
        // 情報が少ないので初期状態のカーソルリセットをOFFにしておく
        m_Item.itemList.SetListMaxToInitPos( m_FlagList.Count );
    }

    // リスト選択時
    private FlagLabel GetFlagListSelect()
    {
        // Returns FlagLabel.NONE when the cursor is outside the rows, for example on an empty tab.
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= m_FlagList.Count )
        {
            return FlagLabel.NONE;
        }
        return m_FlagList[ _select ];
    }

    // リスト更新
    private void OnFlagListUpdate( int _index, int _selectPos, Component _item )
    {
        UIScrollList_ChildBase   _cp = _item as UIScrollList_ChildBase;
        _cp.AllDisable();
        if( m_FlagList.Count <= 0 )
        {
            return;
        }
        if( _index < 0 || _index >= m_FlagList.Count )
        {
            return;
        }
        // 表示データ
        FlagLabel       flag_label = m_FlagList[ _index ];
        ExcelDBController.GetData( flag_label );
        // 選択カーソル
        _cp.selectImage.SetActive( _selectPos == _index );
        // 名前
        int       _no = (int)flag_label;
        _cp.txtName.enabled = true;
        // The row name is the label's integer padded to three digits, an underscore and the enum
        // name. For example, value 7 prints 007_ followed by the name.
        _cp.txtName.SetText( _no.ToString( "000" ) + "_" + flag_label.ToString(), true );
        // アイコン
        WrappingImage.SetIcon ( _cp.iconImage, BaseIconLabel.COMMON_OPTION );
        // データ
        WrappingText.SetNum ( _cp.object01TxtNum, SingletonMonoBehaviour<ScpManager>.I.GetFlagParam( flag_label ), SetColorLabel.COLOR_TXT_BASE );
    }

    // SeqItem

    // フェイズを開始
    private void SeqStart_Item()
    {
        // The item section also resets the equipment info page to 0 before building its lists.
        m_UIScrollList.EndAnimation();
        m_Item.StartFunc();
        m_EquipPage = 0;
        // リストを初期化
        InitializeItemList();
        SetPhase( (int)ePhase.ITEM );
    }

    // フェイズを終了
    private void PhaseEnd_Item()
    {
        // All four info panels are closed as well, since any of them may be showing for the last
        // selected row.
        m_Item.itemList.EndAnimation();
        m_Item.category.EndAnimation();
        m_Item.itemInfo.EndAnimation();
        m_Item.operationInfo.EndAnimation();
        m_Item.runeInfo.EndAnimation();
        m_Item.equipInfo.EndAnimation();
        m_UIScrollList.StartAnimation( false );
        SetPhase( (int)ePhase.MAIN );
    }

    // キーアナウンスを更新
    private void PhaseKeyAnnounceUpdate_Item()
    {
        // The Y page-switch hint appears only in the equipment tabs, where the handler accepts it.
        // The message text follows the current tab.
        if( GetPhase() == (int)ePhase.ITEM )
        {
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, "+1", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, "-1", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.P, "最大値", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.M, "0値", true );
            if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true );
            }
            if( m_ItemCategory == eItemCategoryType.ITEM )
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "アイテム操作" );
            }
            if( m_ItemCategory == eItemCategoryType.EQUIP_1 )
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "装備操作" );
            }
            if( m_ItemCategory == eItemCategoryType.EQUIP_2 )
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "装備操作" );
            }
            if( m_ItemCategory == eItemCategoryType.RUNE )
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "ルーン操作" );
            }
        }
    }

    // フェイズ更新
    private bool PhaseUpdate_Item( Action OnKeyAnnounceUpdate = null )
    {
        // アイテム操作
        if( GetPhase() == (int)ePhase.ITEM )
        {
            // The frame is swallowed while the item list cannot update.
            if( m_Item.itemList.GetUpdateEnable() == false )
            {
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddSelectPos( _v, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_CSL );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddPagePos( _v, 11, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_PAGE );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            // カテゴリーソート切替
            if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 || m_ItemCategory == eItemCategoryType.RUNE )
            {
                // L2/R2 cycle sub-categories only in tabs that have them, wrapping within
                // m_ItemListCategoryMax. For example, the rune tab at 0 with L2 gives -1 and wraps
                // to 6, and the weapon tab at 9 with R2 wraps to 0.
                int   _sort = m_ItemListCategory[(int)m_ItemCategory];
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L2 ) )
                {
                    _sort--;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R2 ) )
                {
                    _sort++;
                }
                if( _sort != m_ItemListCategory[(int)m_ItemCategory] )
                {
                    if( _sort < 0 )
                    {
                        _sort = m_ItemListCategoryMax[(int)m_ItemCategory] - 1;
                    }
                    if( _sort >= m_ItemListCategoryMax[(int)m_ItemCategory] )
                    {
                        _sort = 0;
                    }
                    SoundManager.I.PlaySE( DF.SE_LIST_CATE );
                    SetItemListCategory( _sort );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
            }
            // L1/R1 cycle the four item tabs with the same wrap rule as the flag tabs. This and
            // the sub-category change above can both happen in one frame, with the sub-category
            // applied first.
            int _cate = ( int )m_ItemCategory;
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L1 ) )
            {
                _cate--;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R1 ) )
            {
                _cate++;
            }
            if( _cate != ( int )m_ItemCategory )
            {
                if( _cate < 0 )
                {
                    _cate = ( int )eItemCategoryType.MAX - 1;
                }
                if( _cate >= ( int )eItemCategoryType.MAX )
                {
                    _cate = 0;
                }
                SoundManager.I.PlaySE( DF.SE_CATEGORY );
                SetItemCategory( ( UIDebug.eItemCategoryType )_cate );
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
            }
            // 装備情報のページ切替
            if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
            {
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
                {
                    SoundManager.I.PlaySE( DF.SE_OK );
                    // Y flips m_EquipPage between 0 and 1 and refreshes the info panel for the
                    // selected row.
                    m_EquipPage = 1 - m_EquipPage;
                    UpdateItemInfo( GetItemListSelect() );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                    return true;
                }
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.A ) )
            {
                // A adds one of the selected entry through AddHave. For a row not yet owned, the
                // zero-count placeholder is what gets passed.
                ItemInfo     _info = GetItemListSelect();
                if( _info == null )
                {
                    return true;
                }
                SingletonMonoBehaviour<GlobalParam>.I.AddHave( _info, 1 );
                SoundManager.I.PlaySE( DF.SE_OK );
                // UpdateItemListSelect then replaces the row with the held entry looked up again,
                // so later presses act on the current record.
                UpdateItemListSelect( _info );
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.X ) )
            {
                ItemInfo     _info = GetItemListSelect();
                if( _info == null )
                {
                    return true;
                }
                if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
                {
                    // For equipment, the count is not lowered when owned equals equipped in the
                    // rune-less held entry. For example, 2 owned and 2 equipped blocks X, while 3
                    // owned and 2 equipped allows one step.
                    ItemInfo _info2 = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( _info.equip, RuneLabel.NONE, RuneLabel.NONE );
                    if( _info2 != null && _info2.num6 == _info2.equip_num4 )
                    {
                        return true;
                    }
                }
                SingletonMonoBehaviour<GlobalParam>.I.AddHave( _info, -1 );
                SoundManager.I.PlaySE( DF.SE_OK );
                UpdateItemListSelect( _info );
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.Start ) )
            {
                ItemInfo     _info = GetItemListSelect();
                if( _info == null )
                {
                    return true;
                }
                // Start fills up to the maximum by adding the difference. For example, 3 owned
                // with a max of 99 calls AddHave(+96), and an entry already at the max adds 0.
                int _hv = SingletonMonoBehaviour<GlobalParam>.I.GetHaveMax( _info );
                SingletonMonoBehaviour<GlobalParam>.I.AddHave( _info, _hv - _info.num6 );
                SoundManager.I.PlaySE( DF.SE_OK );
                UpdateItemListSelect( _info );
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.Select ) )
            {
                ItemInfo     _info = GetItemListSelect();
                if( _info == null )
                {
                    return true;
                }
                if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
                {
                    // Select empties the count, but equipment stops at the equipped number. For
                    // example, 5 owned and 2 equipped calls AddHave(-3). An equipment row with no
                    // held entry, or one already at its equipped count, is left alone.
                    ItemInfo _info2 = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( _info.equip, RuneLabel.NONE, RuneLabel.NONE );
                    if( _info2 == null || _info2.num6 == _info2.equip_num4 )
                    {
                        return true;
                    }
                    SingletonMonoBehaviour<GlobalParam>.I.AddHave( _info, -( _info.num6 - _info2.equip_num4 ) );
                }
                else
                {
                    // Other tabs drop by the full count, for example 7 owned calls AddHave(-7).
                    SingletonMonoBehaviour<GlobalParam>.I.AddHave( _info, -_info.num6 );
                }
                SoundManager.I.PlaySE( DF.SE_OK );
                UpdateItemListSelect( _info );
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
            {
                SoundManager.I.PlaySE( DF.SE_CANCEL );
                PhaseEnd_Item ();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
        }
        return false;
    }

    // アイテム情報更新
    private void UpdateItemInfo( ItemInfo pIteminfo )
    {
        // With no selection, every info panel closes.
        if( pIteminfo == null )
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            return;
        }
        // The checks run in the order item, equipment, rune, and the first non-NONE label picks
        // the panel while the others close. The item case fills operationInfo alongside itemInfo.
        if( pIteminfo.item != ItemLabel.NONE )
        {
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.itemInfo.StartAnimation();
            m_Item.itemInfo.SetParam ( pIteminfo.item);
            m_Item.operationInfo.SetParam ( pIteminfo.item );
            return;
        }
        if( pIteminfo.equip != EquipLabel.NONE )
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
            m_Item.equipInfo.StartAnimation();
            // The equipment panel receives the whole ItemInfo and the current page.
            m_Item.equipInfo.SetParam( pIteminfo, m_EquipPage );
            return;
        }
        if( pIteminfo.rune != RuneLabel.NONE )
        {
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.runeInfo.StartAnimation();
            m_Item.runeInfo.SetParam( pIteminfo.rune );
        }
    }

    // リスト初期化
    private void InitializeItemList()
    {
        // Opening the item section resets to the plain item tab and loads each tab's sort setting
        // from saved data.
        m_ItemCategory = UIDebug.eItemCategoryType.ITEM;
        m_ItemSortType[(int)UIDebug.eItemCategoryType.ITEM] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemItem;
        m_ItemSortType[(int)UIDebug.eItemCategoryType.EQUIP_1] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemEquip1;
        m_ItemSortType[(int)UIDebug.eItemCategoryType.EQUIP_2] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemEquip2;
        m_ItemSortType[(int)UIDebug.eItemCategoryType.RUNE] = SingletonMonoBehaviour<GlobalParam>.I.s.Sort_ItemRune;
        for( int i = 0; i < m_ItemListCategory.Length; i++ )
        {
            m_ItemListCategory[i] = 0;
        }
        for( int i = 0; i < m_ItemListCategoryMax.Length; i++ )
        {
            m_ItemListCategoryMax[i] = 0;
        }
        // Sub-category counts match the icons added in SetItemListCategory: 10 for weapons (all
        // plus nine types), 8 for armour (all plus seven) and 7 for runes (all plus six).
        m_ItemListCategoryMax[(int)UIDebug.eItemCategoryType.EQUIP_1] = 10;
        m_ItemListCategoryMax[(int)UIDebug.eItemCategoryType.EQUIP_2] = 8;
        m_ItemListCategoryMax[(int)UIDebug.eItemCategoryType.RUNE] = 7;
        // 装備情報を確認
        for( int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++ )
        {
            if( SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip != EquipLabel.NONE )
            {
                // Each owned equipment entry goes through SetEqipNum before any row is built. The
                // equipment rows and the X and Select guards read equip_num4.
                SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum( SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i] );
            }
        }

        // Setup with zero rows registers the callback; CreateItemList sets the real count.
        m_Item.itemList.Setup( 0, OnItemListUpdate );
        m_Item.itemList.SetAnimation( eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT );
        m_Item.itemList.StartAnimation( false );
        // カテゴリー
        m_Item.category.Initialize( ( int )eItemCategoryType.MAX );
        // Tab buttons are added in eItemCategoryType order, so a button index equals its tab
        // value.
        m_Item.category.SetButtonText( SystemTextLabel.TXT_TAB_ITEM_ITEM, false );
        m_Item.category.SetButtonText( SystemTextLabel.TXT_TAB_ITEM_WEAPON, false );
        m_Item.category.SetButtonText( SystemTextLabel.TXT_TAB_ITEM_ARMOR, false );
        m_Item.category.SetButtonText( SystemTextLabel.TXT_TAB_ITEM_RUNE, false );
        m_Item.category.StartAnimation();
        // カテゴリー初期化
        SetItemCategory ( UIDebug.eItemCategoryType.ITEM );
    }

    // 汎用カテゴリーの切替時（汎用メソッド）
    private void SetItemCategory( UIDebug.eItemCategoryType categoty )
    {
        m_ItemCategory = categoty;
        // Column headings depend on the tab. The equipment tabs get a second heading for the
        // equipped count, and the others get only the owned heading.
        if( m_ItemCategory == eItemCategoryType.ITEM )
        {
            m_Item.itemList.SetLabelText( SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.NONE );
        }
        if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
        {
            m_Item.itemList.SetLabelText( SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE );
        }
        if( m_ItemCategory == eItemCategoryType.RUNE )
        {
            m_Item.itemList.SetLabelText( SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.NONE, SystemTextLabel.NONE );
        }
        m_Item.category.SetButtonActive( (int)m_ItemCategory );
        SetItemListCategory( m_ItemListCategory[(int)m_ItemCategory] );
    }

    // 汎用リストカテゴリーの切替時（汎用メソッド）
    private void SetItemListCategory( int list_categoty )
    {
        // Category icons are rebuilt from scratch for tabs with sub-categories. Icon position n is
        // the sub-category n that CheckItem tests, so their order must match.
        m_ItemListCategory[(int)m_ItemCategory] = list_categoty;
        if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 || m_ItemCategory == eItemCategoryType.RUNE )
        {
            m_Item.itemList.InitCategory();
            if( m_ItemCategory == eItemCategoryType.EQUIP_1)
            {
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_ALL );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_KNIFE );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_ONESWORD );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_TWOSWORD );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_STAFF );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_MACE );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_GLOVE );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_SPEAR );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_BOW );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_GUN );
                if( m_ItemListCategory[(int)m_ItemCategory] == 0 )
                {
                    m_Item.itemList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_WEAPON );
                }
                if( m_ItemListCategory[(int)m_ItemCategory] != 0 )
                {
                    // For a weapon sub-category, the window title comes from the EquipType entry
                    // at the same number cast to EquipTypeLabel. For example, sub-category 2 reads
                    // label value 2.
                    EquipType  _e = ExcelDBController.GetData( ( EquipTypeLabel )( m_ItemListCategory[(int)m_ItemCategory] ) );
                    m_Item.itemList.SetWindowText( _e.ListLabelName );
                }
            }
            if( m_ItemCategory == eItemCategoryType.EQUIP_2 )
            {
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_ALL );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_SHIELD );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_CLOTH );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_LIGHTARMOR );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_HEAVYARMOR );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_HELM );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_RING );
                m_Item.itemList.AddCategory( BaseIconLabel.EQUIP_SHOES );
                if( m_ItemListCategory[(int)m_ItemCategory] == 0 )
                {
                    m_Item.itemList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_ARMOR );
                }
                if( m_ItemListCategory[(int)m_ItemCategory] != 0 )
                {
                    // Armour sub-categories are shifted by 9 before the EquipType lookup.
                    // Sub-category 1 reads label value 10, and sub-category 7 reads value 16.
                    EquipType  _e = ExcelDBController.GetData( ( EquipTypeLabel )( m_ItemListCategory[(int)m_ItemCategory] + 9 ) );
                    m_Item.itemList.SetWindowText( _e.ListLabelName );
                }
            }
            if( m_ItemCategory == eItemCategoryType.RUNE )
            {
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_ALL );
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_RUNE_CATEGORY01 );
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_RUNE_CATEGORY02 );
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_RUNE_CATEGORY03 );
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_RUNE_CATEGORY04 );
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_RUNE_CATEGORY05 );
                m_Item.itemList.AddCategory( BaseIconLabel.COMMON_RUNE_CATEGORY06 );
                if( m_ItemListCategory[(int)m_ItemCategory] == 0 )
                {
                    m_Item.itemList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_RUNE );
                }
                if( m_ItemListCategory[(int)m_ItemCategory] != 0 )
                {
                    // Rune sub-categories are cast straight to RuneTypeLabel for the title.
                    RuneType  _e = ExcelDBController.GetData( ( RuneTypeLabel )( m_ItemListCategory[(int)m_ItemCategory] ) );
                    m_Item.itemList.SetWindowText( _e.ListLabelName );
                }
            }
            // The strip is applied, and its highlight set to the stored sub-category, only after
            // all icons are added.
            m_Item.itemList.SetCategory();
            m_Item.itemList.SetCategorySelect( m_ItemListCategory[(int)m_ItemCategory] );
        }
        else
        {
            // The plain item tab has no sub-categories, so the strip is hidden.
            m_Item.itemList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_ITEM );
            m_Item.itemList.SetCategoryActive( false );
        }
        // Rows are rebuilt last, so the filter sees the sub-category stored at the top of this
        // method.
        CreateItemList();
        m_Item.itemList.Redraw();
    }

    // リストを生成
    private void CreateItemList()
    {
        // Walks every label of the tab's kind except NONE. It lists the held entry, or a
        // zero-count ItemInfo when nothing is held, and keeps only what CheckItem accepts, so
        // unowned things appear too and can be added.
        m_ItemInfoList.Clear();
        ItemInfo _info = null;
        if( m_ItemCategory == eItemCategoryType.ITEM )
        {
            for( ItemLabel _il = ItemLabel.NONE; _il < ItemLabel.Num; _il++ )
            {
                if( _il != ItemLabel.NONE )
                {
                    _info = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( _il );
                    if( _info == null )
                    {
                        _info = new ItemInfo( _il, 0 );
                    }
                    if( CheckItem( _info ) )
                    {
                        m_ItemInfoList.AddEx( _info );
                    }
                }
            }
        }
        if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
        {
            for( EquipLabel _el = EquipLabel.NONE; _el < EquipLabel.Num; _el++ )
            {
                if( _el != EquipLabel.NONE )
                {
                    // The lookup passes RuneLabel.NONE for both rune arguments, the same key used
                    // by the X and Select guards and by UpdateItemListSelect.
                    _info = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( _el, RuneLabel.NONE, RuneLabel.NONE );
                    if( _info == null )
                    {
                        _info = new ItemInfo( _el, 0 );
                    }
                    if( CheckItem( _info ) )
                    {
                        m_ItemInfoList.AddEx( _info );
                    }
                }
            }
        }
        if( m_ItemCategory == eItemCategoryType.RUNE )
        {
            for( RuneLabel _rl = RuneLabel.NONE; _rl < RuneLabel.Num; _rl++ )
            {
                if( _rl != RuneLabel.NONE )
                {
                    _info = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( _rl );
                    if( _info == null )
                    {
                        _info = new ItemInfo( _rl, 0 );
                    }
                    if( CheckItem( _info ) )
                    {
                        m_ItemInfoList.AddEx( _info );
                    }
                }
            }
        }
        // リストが空になった場合、インフォメーションを終了させる
        if( m_ItemInfoList.Count <= 0 )
        {
            // An empty list has no selected row to refresh the panels, so they are closed here.
            m_Item.itemInfo.EndAnimation();
            m_Item.operationInfo.EndAnimation();
            m_Item.equipInfo.EndAnimation();
            m_Item.runeInfo.EndAnimation();
        }
        // 情報が少ないので初期状態のカーソルリセットをOFFにしておく
        m_Item.itemList.SetListMaxToInitPos( m_ItemInfoList.Count );
    }

    // ソートチェック
    private bool CheckItem( ItemInfo pItemInfo )
    {
        // Filters for the current tab and sub-category. The plain item tab filters nothing, and
        // sub-category 0 passes every entry of the tab's kind.
        if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
        {
            if( pItemInfo.equip == EquipLabel.NONE )
            {
                return false;
            }
            // The weapon tab keeps only WEAPON-slot equipment and the armour tab keeps everything
            // else. A non-zero sub-category must then match its EquipType; for example, weapon
            // sub-category 8 keeps only BOW.
            Equip      _edb = ExcelDBController.GetData( pItemInfo.equip );
            if( m_ItemCategory == eItemCategoryType.EQUIP_1 )
            {
                if( _edb.EquipSlot != eEquipSlot.WEAPON )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 1 && _edb.EquipType != EquipTypeLabel.NIFE )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 2 && _edb.EquipType != EquipTypeLabel.SOWD )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 3 && _edb.EquipType != EquipTypeLabel.WSWD )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 4 && _edb.EquipType != EquipTypeLabel.ROD )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 5 && _edb.EquipType != EquipTypeLabel.CLUB )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 6 && _edb.EquipType != EquipTypeLabel.FIST )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 7 && _edb.EquipType != EquipTypeLabel.SPEA )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 8 && _edb.EquipType != EquipTypeLabel.BOW )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 9 && _edb.EquipType != EquipTypeLabel.BOWGUN )
                {
                    return false;
                }
            }
            if( m_ItemCategory == eItemCategoryType.EQUIP_2 )
            {
                if( _edb.EquipSlot == eEquipSlot.WEAPON )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 1 && _edb.EquipType != EquipTypeLabel.SILD )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 2 && _edb.EquipType != EquipTypeLabel.BODY_CLOTH )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 3 && _edb.EquipType != EquipTypeLabel.BODY_LIGHT )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 4 && _edb.EquipType != EquipTypeLabel.BODY_HEAVY )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 5 && _edb.EquipType != EquipTypeLabel.ACCE_HELM )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 6 && _edb.EquipType != EquipTypeLabel.ACCE_RING )
                {
                    return false;
                }
                if( m_ItemListCategory[(int)m_ItemCategory] == 7 && _edb.EquipType != EquipTypeLabel.ACCE_SHOES )
                {
                    return false;
                }
            }
        }
        if( m_ItemCategory == eItemCategoryType.RUNE )
        {
            if( pItemInfo.rune == RuneLabel.NONE )
            {
                return false;
            }
            Rune      _rdb = ExcelDBController.GetData( pItemInfo.rune );
            // Rune sub-categories 1 to 6 map in order to six RuneTypeLabel values. For example, 3
            // keeps only RUNE_TYPE_RESIST.
            if( m_ItemListCategory[(int)m_ItemCategory] == 1 && _rdb.RuneType != RuneTypeLabel.RUNE_TYPE_PARAM )
            {
                return false;
            }
            if( m_ItemListCategory[(int)m_ItemCategory] == 2 && _rdb.RuneType != RuneTypeLabel.RUNE_TYPE_SPEC )
            {
                return false;
            }
            if( m_ItemListCategory[(int)m_ItemCategory] == 3 && _rdb.RuneType != RuneTypeLabel.RUNE_TYPE_RESIST )
            {
                return false;
            }
            if( m_ItemListCategory[(int)m_ItemCategory] == 4 && _rdb.RuneType != RuneTypeLabel.RUNE_TYPE_ADD )
            {
                return false;
            }
            if( m_ItemListCategory[(int)m_ItemCategory] == 5 && _rdb.RuneType != RuneTypeLabel.RUNE_TYPE_CASE )
            {
                return false;
            }
            if( m_ItemListCategory[(int)m_ItemCategory] == 6 && _rdb.RuneType != RuneTypeLabel.RUNE_TYPE_OTHER )
            {
                return false;
            }
        }
        return true;
    }

    // リスト選択時
    private ItemInfo GetItemListSelect()
    {
        // Returns null when the cursor is out of range or the list is empty. Every caller returns
        // early on null.
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= m_ItemInfoList.Count )
        {
            return null;
        }
        return m_ItemInfoList[ _select ];
    }

    // リスト更新時
    private void UpdateItemListSelect( ItemInfo pItemInfo )
    {
        // After a count change, the row under the cursor is replaced with the held entry looked up
        // again by label, or with a zero-count placeholder when it is no longer held. Only that
        // row is replaced; the other rows keep their objects.
        if( pItemInfo == null )
        {
            return;
        }
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= m_ItemInfoList.Count )
        {
            return;
        }
        if( m_ItemCategory == eItemCategoryType.ITEM )
        {
            ItemInfo     _info = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( pItemInfo.item );
            if( _info == null )
            {
                _info = new ItemInfo( pItemInfo.item, 0 );
            }
            m_ItemInfoList[ _select ] = _info;
        }
        if( m_ItemCategory == eItemCategoryType.EQUIP_1 || m_ItemCategory == eItemCategoryType.EQUIP_2 )
        {
            ItemInfo     _info = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( pItemInfo.equip, RuneLabel.NONE, RuneLabel.NONE );
            if( _info == null )
            {
                _info = new ItemInfo( pItemInfo.equip, 0 );
            }
            m_ItemInfoList[ _select ] = _info;
        }
        if( m_ItemCategory == eItemCategoryType.RUNE )
        {
            ItemInfo     _info = SingletonMonoBehaviour<GlobalParam>.I.GetHaveInfo( pItemInfo.rune );
            if( _info == null )
            {
                _info = new ItemInfo( pItemInfo.rune, 0 );
            }
            m_ItemInfoList[ _select ] = _info;
        }
        // 再描画
        m_Item.itemList.Redraw();
    }
    // リスト更新
    private void OnItemListUpdate( int _index, int _selectPos, Component _item )
    {
        UIScrollList_ChildBase   _cp = _item as UIScrollList_ChildBase;
        _cp.AllDisable();
        if( m_ItemInfoList.Count <= 0 )
        {
            return;
        }
        if( _index < 0 || _index >= m_ItemInfoList.Count )
        {
            return;
        }
        // 表示データ
        ItemInfo     _info = m_ItemInfoList[ _index ];
        // 選択カーソル
        _cp.selectImage.SetActive( _selectPos == _index ); 
        // 情報更新
        if( _selectPos == _index )
        {
            // The selected row refreshes the info panel, so the panel follows the cursor on every
            // redraw.
            UpdateItemInfo( _info );
        }
        // アイテム
        if( _info.item != ItemLabel.NONE )
        {
            Item     _idb = ExcelDBController.GetData( _info.item );
            // 表示名
            WrappingText.SetLanguageText( _cp.txtName, _idb.ItemName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor( _info, SetColorLabel.COLOR_TXT_BASE ) );
            // アイコン
            WrappingImage.SetIcon( _cp.iconImage, _idb.IconName );
            // 個数
            int   _max = SingletonMonoBehaviour<GlobalParam>.I.GetHaveMax( _info );
            _cp.objectItemTxtS.enabled = true;
            // The count turns red once it reaches the GetHaveMax limit, for example 99 of 99.
            WrappingText.SetNum( _cp.objectItemTxtNum, _info.num6, _info.num6 < _max ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED );
            WrappingText.SetNum( _cp.objectItemTxtMax, _max );
        }
        // 装備
        if( _info.equip != EquipLabel.NONE )
        {
            Equip    _edb = ExcelDBController.GetData ( _info.equip );
            // 表示名
            WrappingText.SetLanguageText( _cp.txtName, _edb.EquipName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor( _info, SetColorLabel.COLOR_TXT_BASE ) );
            // アイコン
            WrappingImage.SetIcon( _cp.iconImage, _edb.IconName[0] );
            // 個数
            WrappingText.SetNum( _cp.object02TxtNum, _info.equip_num4, SetColorLabel.COLOR_TXT_BASE, _info.equip_num4 > 0 );
            // Equipment rows show the equipped count in object02 (passed together with equip_num4
            // > 0) and the owned count in object01.
            WrappingText.SetNum( _cp.object01TxtNum, _info.num6, SetColorLabel.COLOR_TXT_BASE );
        }
        // ルーン
        if( _info.rune != RuneLabel.NONE )
        {
            Rune      _rdb = ExcelDBController.GetData ( _info.rune );
            // 表示名
            WrappingText.SetLanguageText( _cp.txtName, _rdb.RuneName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor( _info, SetColorLabel.COLOR_TXT_BASE ) );
            // アイコン
            WrappingImage.SetIcon( _cp.iconImage, _rdb.IconName );
            // 個数
            WrappingText.SetNum( _cp.object01TxtNum, _info.num6, SetColorLabel.COLOR_TXT_BASE );
        }
    }
    // フェイズを開始
    private void SeqStart_JobKnow()
    {
        // This section skips m_Item.StartFunc and the page reset; it only sets up the item list.
        m_UIScrollList.EndAnimation();
        // リストを初期化
        InitializeJobKnowList();
        SetPhase( (int)ePhase.JOB_KNOW );
    }

    // フェイズを終了
    private void PhaseEnd_JobKnow()
    {
        // Only the item list is hidden on exit, since this section uses no tab bar.
        m_Item.itemList.EndAnimation();
        m_UIScrollList.StartAnimation( false );
        SetPhase( (int)ePhase.MAIN );
    }

    // キーアナウンスを更新
    private void PhaseKeyAnnounceUpdate_JobKnow()
    {
        if( GetPhase() == (int)ePhase.JOB_KNOW )
        {
            // A toggles the selected job's known flag; B leaves.
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, "切替", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "ジョブ既知操作" );
        }
    }

    // フェイズ更新
    private bool PhaseUpdate_JobKnow( Action OnKeyAnnounceUpdate = null )
    {
        // Job既知操作
        if( GetPhase() == (int)ePhase.JOB_KNOW )
        {
            // The frame is swallowed while the list cannot update.
            if( m_Item.itemList.GetUpdateEnable() == false )
            {
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddSelectPos( _v, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_CSL );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddPagePos( _v, 11, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_PAGE );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.A ) )
            {
                // A flips the known flag of the selected job in GlobalParam.job and redraws. The
                // rows come straight from DOGList, so there is no local list to rebuild.
                JobLabel     _label = GetJobKnowSelect();
                bool  _flag = SingletonMonoBehaviour<GlobalParam>.I.job.GetJobFlag( _label );
                _flag = !_flag;
                SingletonMonoBehaviour<GlobalParam>.I.job.SetJobFlag( _label, _flag );
                SoundManager.I.PlaySE( DF.SE_OK );
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
            {
                SoundManager.I.PlaySE( DF.SE_CANCEL );
                PhaseEnd_JobKnow ();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rows are GlobalParam.job.DOGList itself, and the row count is taken from it when the section
    /// opens.
    /// </summary>
    private void InitializeJobKnowList()
    {
        m_Item.itemList.Setup( 0, OnJobKnowListUpdate );
        m_Item.itemList.SetAnimation ( eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT );
        m_Item.itemList.StartAnimation ( false );
        m_Item.itemList.SetWindowText ( SystemTextLabel.NONE );
        m_Item.itemList.SetCategoryActive ( false );
        // 情報が少ないので初期状態のカーソルリセットをOFFにしておく
        m_Item.itemList.SetListMaxToInitPos( SingletonMonoBehaviour<GlobalParam>.I.job.DOGList.Count );
    }

    // リスト選択時
    private JobLabel GetJobKnowSelect()
    {
        // Returns JobLabel.NONE when the cursor is outside DOGList.
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= SingletonMonoBehaviour<GlobalParam>.I.job.DOGList.Count )
        {
            return JobLabel.NONE;
        }
        return SingletonMonoBehaviour<GlobalParam>.I.job.DOGList[ _select ];
    }

    // リスト更新
    private void OnJobKnowListUpdate( int _index, int _selectPos, Component _item )
    {
        UIScrollList_ChildBase   _cp = _item as UIScrollList_ChildBase;
        _cp.AllDisable();
        if( _index < 0 || _index >= SingletonMonoBehaviour<GlobalParam>.I.job.DOGList.Count )
        {
            return;
        }
        // 表示データ
        JobLabel                label = SingletonMonoBehaviour<GlobalParam>.I.job.DOGList[ _index ];
        // 選択カーソル
        _cp.selectImage.SetActive( _selectPos == _index );
        Job                   info = ExcelDBController.GetData( label );
        // The mark shows 〇 in the base colour when the flag is set and × in red otherwise.
        bool                  flag = SingletonMonoBehaviour<GlobalParam>.I.job.GetJobFlag( label );
        WrappingText.SetLanguageText( _cp.txtName, info.JobName );
        WrappingImage.SetIcon ( _cp.iconImage, info.IconName );
        WrappingText.SetTextEx ( _cp.object00TxtName, flag ? "〇" : "×", true );
        WrappingText.SetColor ( _cp.object00TxtName, flag ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED );
    }
    // SeqMapObject

    // フェイズを開始
    private void SeqStart_MapObject()
    {
        m_UIScrollList.EndAnimation();
        m_Item.StartFunc();
        // Resets the equipment page like the other tabbed sections, then builds the map-object
        // list.
        m_EquipPage = 0;
        // リストを初期化
        InitializeMapObjectList();
        SetPhase( (int)ePhase.MAP_OBJECT );
    }

    // フェイズを終了
    private void PhaseEnd_MapObject()
    {
        // Hides the list and the tab bar and returns to MAIN.
        m_Item.itemList.EndAnimation();
        m_Item.category.EndAnimation();
        m_UIScrollList.StartAnimation( false );
        SetPhase( (int)ePhase.MAIN );
    }

    // キーアナウンスを更新
    private void PhaseKeyAnnounceUpdate_MapObject()
    {
        if( GetPhase() == (int)ePhase.MAP_OBJECT )
        {
            // A toggles the open value; B leaves.
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, "切り替え", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "マップオブジェクト操作" );
        }
    }

    // フェイズ更新
    private bool PhaseUpdate_MapObject( Action OnKeyAnnounceUpdate = null )
    {
        // マップオブジェクト操作
        if( GetPhase() == (int)ePhase.MAP_OBJECT )
        {
            if( m_Item.itemList.GetUpdateEnable() == false )
            {
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddSelectPos( _v, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_CSL );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddPagePos( _v, 11, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_PAGE );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            // There are two tabs: L1 on tab 0 wraps to 1, and R1 on tab 1 wraps to 0. Both keys in
            // one frame cancel out.
            int _cate = ( int )m_MapObjectCategory;
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L1 ) )
            {
                _cate--;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R1 ) )
            {
                _cate++;
            }
            if( _cate != ( int )m_MapObjectCategory )
            {
                if( _cate < 0 )
                {
                    _cate = ( int )eMapObjectCategoryType.MAX - 1;
                }
                if( _cate >= ( int )eMapObjectCategoryType.MAX )
                {
                    _cate = 0;
                }
                SoundManager.I.PlaySE( DF.SE_CATEGORY );
                SetMapObjectCategory( ( UIDebug.eMapObjectCategoryType )_cate );
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.A ) )
            {
                MapObjectLabel    _mol = GetMapObjectListSelect();
                // A toggles with 1 - value, so 0 becomes 1 and 1 becomes 0. The array is indexed
                // by the label's integer, and rows show OPEN only when the value is exactly 1.
                SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[ ( int )_mol ] = 1 - SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[ ( int )_mol ];
                SoundManager.I.PlaySE( DF.SE_OK );
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
            {
                SoundManager.I.PlaySE( DF.SE_CANCEL );
                PhaseEnd_MapObject ();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
        }
        return false;
    }

    // リスト初期化
    private void InitializeMapObjectList()
    {
        // Each opening returns to the first tab and clears the remembered sub-categories.
        m_MapObjectCategory = UIDebug.eMapObjectCategoryType.TYPE_000;
        for( int i = 0; i < m_MapObjectListCategory.Length; i++ )
        {
            m_MapObjectListCategory[i] = 0;
        }
        m_MapObjectListCategoryMax[0] = 100;
        m_MapObjectListCategoryMax[1] = 100;
        m_Item.itemList.Setup( 0, OnMapObjectListUpdate );
        m_Item.itemList.SetAnimation ( eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT );
        m_Item.itemList.StartAnimation ( false );
        // カテゴリー
        m_Item.category.Initialize ( ( int )eMapObjectCategoryType.MAX );
        m_Item.category.SetButtonText ( "001～100", false );
        m_Item.category.SetButtonText ( "101～200", false );
        m_Item.category.StartAnimation ();
        // Selecting the first tab builds and draws the initial rows.
        SetMapObjectCategory( UIDebug.eMapObjectCategoryType.TYPE_000 );
    }

    // 汎用カテゴリーの切替時（汎用メソッド）
    private void SetMapObjectCategory( UIDebug.eMapObjectCategoryType categoty )
    {
        m_MapObjectCategory = categoty;
        m_Item.category.SetButtonActive ( (int)m_MapObjectCategory );
        SetMapObjectListCategory( m_MapObjectListCategory[(int)m_MapObjectCategory] );
    }

    // 汎用リストカテゴリーの切替時（汎用メソッド）
    private void SetMapObjectListCategory( int list_categoty )
    {
        // Stores the sub-category, clears the title and category strip, then rebuilds and redraws.
        m_MapObjectListCategory[(int)m_MapObjectCategory] = list_categoty;
        m_Item.itemList.SetWindowText( SystemTextLabel.NONE );
        m_Item.itemList.SetCategoryActive( false );
        CreateMapObjectList();
        m_Item.itemList.Redraw();
    }

    // リストを生成
    private void CreateMapObjectList()
    {
        m_MapObjectList.Clear();
        if( m_MapObjectCategory == UIDebug.eMapObjectCategoryType.TYPE_000 )
        {
            // Each tab lists up to 100 consecutive labels from its start label and stops early at
            // Num. For example, DS24A_04_TRAP (101) onward gives at most 100 entries.
            for( int i = ( int )MapObjectLabel.DS01_01_BOX_R; i < ( int )MapObjectLabel.Num; i++ )
            {
                m_MapObjectList.AddEx( ( MapObjectLabel )i );
                if( m_MapObjectList.Count >= 100 )
                {
                    break;
                }
            }
        }
        if( m_MapObjectCategory == UIDebug.eMapObjectCategoryType.TYPE_100 )
        {
            for( int i = ( int )MapObjectLabel.DS24A_04_TRAP; i < ( int )MapObjectLabel.Num; i++ )
            {
                m_MapObjectList.AddEx( ( MapObjectLabel )i );
                if( m_MapObjectList.Count >= 100 )
                {
                    break;
                }
            }
        }
        // 情報が少ないので初期状態のカーソルリセットをOFFにしておく
        m_Item.itemList.SetListMaxToInitPos( m_MapObjectList.Count );
    }

    // リスト選択時
    private MapObjectLabel GetMapObjectListSelect()
    {
        // Returns MapObjectLabel.NONE when the cursor is outside the rows.
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= m_MapObjectList.Count )
        {
            return MapObjectLabel.NONE;
        }
        return m_MapObjectList[ _select ];
    }

    // リスト更新
    private void OnMapObjectListUpdate( int _index, int _selectPos, Component _item )
    {
        UIScrollList_ChildBase   _cp = _item as UIScrollList_ChildBase;
        _cp.AllDisable();
        if( m_MapObjectList.Count <= 0 )
        {
            return;
        }
        if( _index < 0 || _index >= m_MapObjectList.Count )
        {
            return;
        }
        // 表示データ
        MapObjectLabel       _mol = m_MapObjectList[ _index ];
        ExcelDBController.GetData( _mol );
        // 選択カーソル
        _cp.selectImage.SetActive( _selectPos == _index );
        // 名前
        int       _no = (int)_mol;
        _cp.txtName.enabled = true;
        // The row name follows the flag list format: the enum integer padded to three digits, an
        // underscore and the label name.
        _cp.txtName.SetText( _no.ToString( "000" ) + "_" + _mol.ToString(), true );
        // アイコン
        WrappingImage.SetIcon ( _cp.iconImage, BaseIconLabel.COMMON_OPTION );
        // データ
        WrappingText.SetTextEx ( _cp.object01TxtNum, SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[ ( int )_mol ] == 1 ? "OPEN" : "", SetColorLabel.COLOR_TXT_BASE, true );
    }
    // SeqTrophy

    // フェイズを開始
    private void SeqStart_Trophy()
    {
        // The trophy section only sets up the item list and category bar; it does not call
        // m_Item.StartFunc.
        m_UIScrollList.EndAnimation();
        // リストを初期化
        InitializeTrophyList();
        SetPhase( (int)ePhase.TROPHY );
    }

    // フェイズを終了
    private void PhaseEnd_Trophy()
    {
        // Hides the list and the tab bar and returns to MAIN.
        m_Item.itemList.EndAnimation();
        m_Item.category.EndAnimation();
        m_UIScrollList.StartAnimation( false );
        SetPhase( (int)ePhase.MAIN );
    }

    // キーアナウンスを更新
    private void PhaseKeyAnnounceUpdate_Trophy()
    {
        if( GetPhase() == (int)ePhase.TROPHY )
        {
            // Hints list the counter edits and the received-flag reset; B leaves.
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, "+1", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, "-1", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.R2, "MAX", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.L2, "MIN", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.P, "取得フラグ初期化", true );
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( "トロフィー操作" );
        }
    }

    // フェイズ更新
    private bool PhaseUpdate_Trophy( Action OnKeyAnnounceUpdate = null )
    {
        // トロフィー操作
        if( GetPhase() == (int)ePhase.TROPHY )
        {
            // The frame is swallowed while the list cannot update.
            if( m_Item.itemList.GetUpdateEnable() == false )
            {
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddSelectPos( _v, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_CSL );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
            {
                int _v = 0;
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
                {
                    _v = -1;
                }
                if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
                {
                    _v = +1;
                }
                if( _v != 0 && m_Item.itemList.AddPagePos( _v, 11, true ) )
                {
                    SoundManager.I.PlaySE( DF.SE_UI_PAGE );
                    if( OnKeyAnnounceUpdate != null )
                    {
                        OnKeyAnnounceUpdate();
                    }
                }
                return true;
            }
            // カテゴリー切替
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L1 ) ||  SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R1 ) )
            {
                // L1 and R1 both flip between the two trophy tabs, and pressing both in one frame
                // still flips only once.
                m_TrophyCategory = 1 - m_TrophyCategory;
                SoundManager.I.PlaySE( DF.SE_CATEGORY );
                SetTrophyCategory( m_TrophyCategory );
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.A ) )
            {
                TrophyTableLabel  _tol = GetTrophyTableSelect();
                TrophyTable     _ttdb = ExcelDBController.GetData( _tol );
                // Rows are presents, but the counter belongs to the owning table, because
                // trophyParam is indexed by table label. A on any present of a table raises the
                // shared value, clamped to that table's TrophyValMax; for example, 9 with a max of
                // 10 becomes 10, and 10 stays 10.
                int _d = SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )_tol ];
                _d++;
                SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )_tol ] = _d;
                if( SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )_tol ] > _ttdb.TrophyValMax )
                {
                    SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )_tol ] = _ttdb.TrophyValMax;
                }
                SoundManager.I.PlaySE( DF.SE_OK );
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.Y ) )
            {
                TrophyTableLabel tol = GetTrophyTableSelect();
                // Y lowers the shared table counter, floored at 0.
                int _d = SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )tol ];
                _d--;
                SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )tol ] = _d;
                if( SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )tol ] < 0 )
                {
                    SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )tol ] = 0;
                }
                SoundManager.I.PlaySE( DF.SE_OK );
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L2 ) )
            {
                SoundManager.I.PlaySE( DF.SE_OK );
                TrophyTableLabel tol = GetTrophyTableSelect();
                // L2 sets the table counter straight to 0.
                SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )tol ] = 0;
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R2 ) )
            {
                SoundManager.I.PlaySE( DF.SE_OK );
                TrophyTableLabel tol = GetTrophyTableSelect();
                TrophyPresent   _tpdb = ExcelDBController.GetData( GetTrophyPresentSelect() );
                // R2 sets the table counter to the selected present's own TrophyVal. Choosing a
                // later present of the same table therefore sets that present's threshold rather
                // than TrophyValMax.
                SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )tol ] = _tpdb.TrophyVal;
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.Start ) )
            {
                SoundManager.I.PlaySE( DF.SE_OK );
                TrophyTableLabel tol = GetTrophyTableSelect();
                // Start clears trophyGet for the selected table; each row's bracketed received
                // value shows it.
                SingletonMonoBehaviour<GlobalParam>.I.s.trophyGet[ ( int )tol ] = 0;
                SoundManager.I.PlaySE( DF.SE_OK );
                m_Item.itemList.Redraw();
                return true;
            }
            if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
            {
                SoundManager.I.PlaySE( DF.SE_CANCEL );
                PhaseEnd_Trophy ();
                if( OnKeyAnnounceUpdate != null )
                {
                    OnKeyAnnounceUpdate();
                }
                return true;
            }
        }
        return false;
    }

    // リスト初期化
    private void InitializeTrophyList()
    {
        m_FlagCategory = UIDebug.eFlagCategoryType.FLAG_000;
        for( int i = 0; i < m_TrophyListCategory.Length; i++ )
        {
            m_TrophyListCategory[i] = 0;
        }
        m_TrophyListCategoryMax[0] = 0;
        m_TrophyListCategoryMax[1] = 0;
        // Tables are split by Route. DS, DS_WAR and DS_TRUE go to tab 0, CS, CS_WAR and CS_TRUE go
        // to tab 1, and any other route stays at 0. Each table's TrophyMaxRank is added to its
        // tab's total.
        for( int i = 0; i < ( int )TrophyTableLabel.Num; i++ )
        {
            TrophyTable     _ttdb = ExcelDBController.GetData( ( TrophyTableLabel )i );
            int             _cate = 0;
            if( _ttdb.Route == eStoryType.DS || _ttdb.Route == eStoryType.DS_WAR || _ttdb.Route == eStoryType.DS_TRUE )
            {
                _cate = 0;
            }
            if( _ttdb.Route == eStoryType.CS || _ttdb.Route == eStoryType.CS_WAR || _ttdb.Route == eStoryType.CS_TRUE )
            {
                _cate = 1;
            }
            m_TrophyListCategoryMax[_cate] += _ttdb.TrophyMaxRank;
        }
        m_Item.itemList.Setup( 0, OnTrophyListUpdate );
        m_Item.itemList.SetAnimation ( eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT );
        m_Item.itemList.StartAnimation ( false );
        // カテゴリー
        m_Item.category.Initialize ( 2 );
        // Two tab buttons are added in tab order, matching the 0/1 values of m_TrophyCategory.
        m_Item.category.SetButtonText ( "犬編", false );
        m_Item.category.SetButtonText ( "猫編", false );
        m_Item.category.StartAnimation ();
        // Each opening starts on tab 0, which builds and draws the first rows.
        SetTrophyCategory( 0 );
    }

    // 汎用カテゴリーの切替時（汎用メソッド）
    private void SetTrophyCategory( int categoty )
    {
        // Switches the tab, highlights its button and rebuilds the rows with that tab's remembered
        // sub-category.
        m_TrophyCategory = categoty;
        m_Item.category.SetButtonActive ( m_TrophyCategory );
        SetTrophyListCategory( m_TrophyListCategory[m_TrophyCategory] );
    }

    // 汎用リストカテゴリーの切替時（汎用メソッド）
    private void SetTrophyListCategory( int list_categoty )
    {
        // Stores the sub-category, clears the title and category strip, then rebuilds and redraws.
        m_TrophyListCategory[m_TrophyCategory] = list_categoty;
        m_Item.itemList.SetWindowText( SystemTextLabel.NONE );
        m_Item.itemList.SetCategoryActive( false );
        CreateTrophyList();
        m_Item.itemList.Redraw();
    }

    // リストを生成
    private void CreateTrophyList()
    {
        m_TrophyList.Clear();
        // Uses the same Route split as InitializeTrophyList. It lists every non-NONE present of
        // each matching table, in table order and then present order.
        for( int i = 0; i < ( int )TrophyTableLabel.Num; i++ )
        {
            TrophyTable     _ttdb = ExcelDBController.GetData( ( TrophyTableLabel )i );
            int             _cate = 0;
            if( _ttdb.Route == eStoryType.DS || _ttdb.Route == eStoryType.DS_WAR || _ttdb.Route == eStoryType.DS_TRUE )
            {
                _cate = 0;
            }
            if( _ttdb.Route == eStoryType.CS || _ttdb.Route == eStoryType.CS_WAR || _ttdb.Route == eStoryType.CS_TRUE )
            {
                _cate = 1;
            }
            if( m_TrophyCategory == _cate )
            {
                for( int j = 0; j < _ttdb.TrophyPresent.Length; j++ )
                {
                    if( _ttdb.TrophyPresent[j] != TrophyPresentLabel.NONE )
                    {
                        m_TrophyList.Add( _ttdb.TrophyPresent[j] );
                    }
                }
            }
        }
        // 情報が少ないので初期状態のカーソルリセットをOFFにしておく
        m_Item.itemList.SetListMaxToInitPos( m_TrophyList.Count );
    }

    // リスト選択時
    private TrophyTableLabel GetTrophyTableSelect()
    {
        // Maps the selected present back to its table through GetTrophyTableLabel, returning NONE
        // when the cursor is off the list.
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= m_TrophyList.Count )
        {
            return TrophyTableLabel.NONE;
        }
        return SingletonMonoBehaviour<GlobalParam>.I.GetTrophyTableLabel( m_TrophyList[ _select ] );
    }

    // リスト選択時
    private TrophyPresentLabel GetTrophyPresentSelect()
    {
        // Returns the present under the cursor, or NONE when the cursor is off the list.
        int     _select = m_Item.itemList.GetSelectPosition();
        if( _select < 0 || _select >= m_TrophyList.Count )
        {
            return TrophyPresentLabel.NONE;
        }
        return m_TrophyList[ _select ];
    }

    // リスト更新
    private void OnTrophyListUpdate( int _index, int _selectPos, Component _item )
    {
        UIScrollList_ChildBase   _cp = _item as UIScrollList_ChildBase;
        _cp.AllDisable();
        if( _index < 0 || _index >= m_TrophyList.Count )
        {
            return;
        }
        // 表示データ
        TrophyPresent    _tpdb = ExcelDBController.GetData( m_TrophyList[ _index ] );
        // 選択カーソル
        _cp.selectImage.SetActive( _selectPos == _index );
        // A row whose present cannot be matched to a table, or to a position within one, stays
        // blank.
        TrophyTableLabel tol = SingletonMonoBehaviour<GlobalParam>.I.GetTrophyTableLabel( _tpdb.TrophyPresentLabel );
        int   _no = GetTrophyPresentNo( _tpdb.TrophyPresentLabel );
        if( tol == TrophyTableLabel.NONE || _no < 0 )
        {
            return;
        }
        _cp.txtName.enabled = true;
        // The displayed number is 1-based, so the third present in its table shows [3].
        _cp.txtName.SetText( "[" + ( _no + 1 ).ToString() + "] " + _tpdb.TrophyText.ja, true );
        WrappingImage.SetIcon ( _cp.iconImage, BaseIconLabel.COMMON_OPTION );
        int   _get = SingletonMonoBehaviour<GlobalParam>.I.s.trophyGet[ ( int )tol ];
        int   _v = SingletonMonoBehaviour<GlobalParam>.I.s.trophyParam[ ( int )tol ];
        // The text shows counter/threshold followed by trophyGet. The colour is base when
        // Trophy_Check passes for this 1-based position and red otherwise.
        bool  _b = SingletonMonoBehaviour<GlobalParam>.I.Trophy_Check( tol, _no + 1 );
        WrappingText.SetTextEx( _cp.object00TxtName, _v.ToString() + "/" + _tpdb.TrophyVal.ToString() + " 受[" + _get.ToString() + "]", true );
        WrappingText.SetColor ( _cp.object00TxtName, _b ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED );
    }
    /// <summary>
    /// Finds a present's position inside the first table that lists it by scanning every table in
    /// label order, returning -1 when no table lists it.
    /// </summary>
    private int GetTrophyPresentNo( TrophyPresentLabel present_label )
    {
        for( int i = 0; i < ( int )TrophyTableLabel.Num; i++ )
        {
            TrophyTable     _ttdb = ExcelDBController.GetData( ( TrophyTableLabel )i );
            for( int j = 0; j < _ttdb.TrophyPresent.Length; j++ )
            {
                if( _ttdb.TrophyPresent[j] == present_label )
                {
                    return j;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// The phase is kept as a plain int, and callers cast ePhase values in and out.
    /// </summary>
    private void SetPhase( int no )
    {
        m_Phase = no;
    }
    private int GetPhase()
    {
        return m_Phase;
    }
    //================================================
    //
    //================================================
    // 初期化
    void Awake()
    {
        // Runs once at wake-up, setting the root animation's time-scale option before any
        // StartAnimation call.
        m_UIAnimation.SetTimeScaleEnable( false );
    }
    // 完全に消去
    public void SetDisable()
    {
        // Hides every part at once. EndAnimation registers it as the callback, so it runs when the
        // closing animation ends.
        m_UIAnimation.SetDisable();
        m_UISceneName.SetDisable();
        m_UIScrollList.SetDisable();
        // 上記以外
        m_Item.EndFunc();
        m_ImageBG.enabled = false;
    }
    // アニメーション処理（開始）
    public void StartAnimation()
    {
        // Starts the opening animation only if it is not already current, so repeated calls do not
        // restart it.
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
        {
            m_UIAnimation.StartAnimation( m_StartAnimation );
        }
    }
    // アニメーション処理（終了）
    public void EndAnimation()
    {
        // Closing starts only while the opening animation is current, so a second call during or
        // after the close does nothing.
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
        {
            m_UIAnimation.StartAnimation( m_EndAnimation );
            m_UIAnimation.SetCallback( SetDisable );
            m_UISceneName.EndAnimation();
        }
    }
    // アニメーション中か確認
    public bool IsAnimation()
    {
        return m_UIAnimation.IsAnimation();
    }
    // デバック情報を初期化
    public void Initialize( bool use_bg )
    {

    }
    // リスト更新
    private void OnListUpdate( int _index, int _selectPos, Component _item )
    {
        // Row callback for the main option list. The row index is treated as an eDebugMenu value
        // and passed to FuncParam in list-update mode.
        UIScrollOptionList_Child  _oc = _item as UIScrollOptionList_Child;
        FuncParam( ( eDebugMenu )_index, true, _selectPos, _oc, false );
    }

    // キーアナウンスをセット
    public void SetKeyAnnounce()
    {
    }

    // 入力処理
    public void UpdateFunc( Action OnKeyAnnounceUpdate, Action OnEnd )
    {
    }

    // 入力処理
    public void FuncParam( eDebugMenu _index, bool list_update, int _selectPos, UIScrollOptionList_Child item, bool key_announce, bool func_update = false, rPad input_key = rPad.MAX )
    {
    }

    /// <summary>
    /// Item tabs. Their values index the four-slot per-tab arrays and the tab buttons, and MAX
    /// bounds the L1/R1 wrap.
    /// </summary>
    public enum eItemCategoryType
    {
        ITEM = 0,
        EQUIP_1,              // 武器
        EQUIP_2,              // 装備
        RUNE,                 // ルーン

        MAX,
    }

    /// <summary>
    /// Flag tabs. Value n is the index into m_FlagListCategory and the tab button index, and MAX
    /// bounds the wrap.
    /// </summary>
    public enum eFlagCategoryType
    {
        FLAG_000 = 0,
        FLAG_100,
        FLAG_200,
        FLAG_300,

        MAX,
    }

    /// <summary>
    /// Map-object tabs. Two values match the two-slot arrays, and MAX bounds the wrap.
    /// </summary>
    public enum eMapObjectCategoryType
    {
        TYPE_000 = 0,
        TYPE_100,

        MAX,
    }

    public enum eSortTypeItem
    {
        ID_1,                                 // ID順・昇順
        ID_2,                                 // ID順・降順
        NAME_1,                               // 名前順・昇順
        NAME_2,                               // 名前順・降順
        HAVE_1,                               // 所持順・昇順
        HAVE_2,                               // 所持順・降順

        MAX,
    }
    public enum eSortTypeEquip1
    {
        ID_1,                                 // ID順・昇順
        ID_2,                                 // ID順・降順
        NAME_1,                               // 名前順・昇順
        NAME_2,                               // 名前順・降順
        HAVE_1,                               // 所持順・昇順
        HAVE_2,                               // 所持順・降順

        MAX,
    }
    public enum eSortTypeEquip2
    {
        ID_1,                                 // ID順・昇順
        ID_2,                                 // ID順・降順
        NAME_1,                               // 名前順・昇順
        NAME_2,                               // 名前順・降順
        HAVE_1,                               // 所持順・昇順
        HAVE_2,                               // 所持順・降順

        MAX,
    }
    public enum eSortTypeRune
    {
        ID_1,                                 // ID順・昇順
        ID_2,                                 // ID順・降順
        NAME_1,                               // 名前順・昇順
        NAME_2,                               // 名前順・降順
        HAVE_1,                               // 所持順・昇順
        HAVE_2,                               // 所持順・降順

        MAX,
    }
    /// <summary>
    /// Menu phases stored in m_Phase. MAIN is the main option list, and CHARA1 and CHARA2 are the
    /// character list and its detail list. Each PhaseUpdate_X acts only on its own values.
    /// </summary>
    public enum ePhase
    {
        INIT = 0,
        MAIN,
        ITEM,
        FLAG,
        CHARA1,
        CHARA2,
        MAP_OBJECT,
        TROPHY,
        JOB_KNOW,

        MAX,
    }
}
