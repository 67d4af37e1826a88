/*
 * Runs the formation page of the world-map menu as a phase machine. It has a four-entry top
 * sub-menu: choosing an operation, recruiting from CharaAddList, dismissing from PlayerList and
 * reordering PlayerList, plus a skill-check view reached from recruiting. Senece_IAwake registers
 * one phase group per screen, and Seq_IStart caches the m_Top and m_Force UI roots that every
 * handler dereferences until Seq_IEnd clears them. Each frame Seq_Update waits out fades and then
 * defers to Seq_ListUpdate; each update handler returns false when the current phase is not its
 * own. Screens are entered through a PhaseStart_* method and left through a PhaseEnd_* method,
 * which animate panels, set the phase and refresh the key announce, while selection indices, the
 * skill category lists and the bust-up portrait are shared between screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

/// <summary>
/// ワールドマップメニュー[編成]
/// </summary>
public class Seq_WorldMap_MenuForce : SeqBase
{
	/// <summary>
    /// 進行フェーズ
    /// </summary>
    private enum ePhase
    {
        INIT,
        /// <summary>
        /// The four-entry sub-menu driven by m_SelectMenu. SeqStart_Top enters it, and
        /// PhaseEnd_Operation, PhaseEnd_CharaAdd, PhaseEnd_CharaDel and PhaseEnd_CharaSort each
        /// return to it.
        /// </summary>
        TOP,
        /// <summary>
        /// A list of the OperationLabel values whose level is above 0; pressing A stores the
        /// highlighted one in s.operation without leaving the phase.
        /// </summary>
        OPERATION,

        /// <summary>
        /// Browses CharaAddList. X opens the skill check for the highlighted candidate, and A opens
        /// a confirmation dialog when the cost and party size allow it.
        /// </summary>
        CHARA_ADD,

        /// <summary>
        /// Shows the learned non-passive skills of the candidate highlighted in the recruit list,
        /// split into tabs; B returns to CHARA_ADD.
        /// </summary>
        CHARA_ADD_SKILL,

        /// <summary>
        /// Waits while UIDialogTraining is active, then reads its selection: 0 recruits and 1
        /// returns to CHARA_ADD.
        /// </summary>
        CHARA_ADD_DIALOG,

        /// <summary>
        /// Browses the current party through sortList with wrap-around; A opens a dismissal dialog
        /// unless the character is a unique unit.
        /// </summary>
        CHARA_DEL,

        /// <summary>
        /// Same wait-then-read pattern as CHARA_ADD_DIALOG, but it uses UIDialogCommon and removes
        /// the character from PlayerList on 0.
        /// </summary>
        CHARA_DEL_DIALOG,

        /// <summary>
        /// One phase with two modes chosen by m_LockChara. With -1 the cursor only browses; with
        /// any other value the held character is swapped along with each cursor step.
        /// </summary>
        CHARA_SORT,

        /// <summary>
        /// Set by PhaseUpdate_Top right after PhaseEnd_Top has asked the world-map sequence to
        /// change back to the Menu sequence.
        /// </summary>
        END
    }

    /// <summary>
    /// 進行フェーズ名を取得する
    /// </summary>
    /// <returns>進行フェーズ名</returns>
    protected override string GetPhaseName(int no)
    {
        // Casts the phase number back to ePhase and returns its member name; a number with no
        // matching member comes back as its decimal digits, as Enum.ToString does for undefined
        // values.
        return ((ePhase)no).ToString();
    }

	// 技能チェック情報
	private int						m_StatusSkillCategory;		// 選択中の技能カテゴリ
	/// <summary>
	/// Toggled between 0 and 1 by Y in the skill check. PhaseStart_SkillCheck does not reset it, so
	/// the page last chosen stays when the skill check is opened again.
	/// </summary>
	private int						m_StatusSkillPage;			// 技能スロットの表示ページ

	// 立ち絵情報
	private GameObject				m_BustupObject;
	/// <summary>
	/// Reset to 0 each time BustupCreate builds a new portrait and passed to SetFaceNo.
	/// </summary>
	private int						m_BustupFace;
	/// <summary>
	/// Component on the rented portrait object; set in BustupCreate and nulled with the object in
	/// BustupDestroy.
	/// </summary>
	private CharaBustupController	m_BustupCon;
	/// <summary>
	/// Label of the portrait currently shown. BustupCreate skips rebuilding when the requested
	/// label equals it, and BustupDestroy sets it to NONE so the next request always rebuilds.
	/// </summary>
	private BustupLabel				m_BustupLabel;

	// なかま選択情報
	private int						m_SelectChara;
	/// <summary>
	/// -1 means no row is held in the sort screen; any other value is the sortList row of the held
	/// character, which follows the cursor as swaps happen.
	/// </summary>
	private int						m_LockChara;

	// 上画面の選択番号
	private int						m_SelectMenu;

	// 画面情報
	private WorldMap_Menu_Top		m_Top;
	/// <summary>
	/// Both UI roots are valid only between Seq_IStart and Seq_IEnd; every phase method
	/// dereferences them without a null check.
	/// </summary>
	private WorldMap_Menu_Force		m_Force;
	
	// 技能チェック用 
	private List<SkillCategoryInfo>	m_StatusSkillCategoryList = new List<SkillCategoryInfo>();

	// 立ち絵演出情報
	private eUIAnimation			m_BustupAnimationStart = eUIAnimation.MOVE_RIGHT_IN;		// 立ち絵演出タイプ[開始]
	/// <summary>
	/// BustupEndAnimation compares bustupParent's current animation type with
	/// m_BustupAnimationStart to decide whether a portrait is showing, so the start and end values
	/// must stay distinct.
	/// </summary>
	private eUIAnimation			m_BustupAnimationEnd   = eUIAnimation.MOVE_RIGHT_OUT;		// 立ち絵演出タイプ[終了]
	
    /// <summary>
    /// シーン起動時処理
    /// </summary>
    public override IEnumerator Senece_IAwake()
    {
        // Registers one phase group per screen. Only the top group passes a sequence-start
        // callback (SeqStart_Top), and only the dismiss and sort groups pass a sequence-end
        // callback, both of which return the portrait to the pool.
        SceneAwake_Top();
        SceneAwake_Operation();
        SceneAwake_CharaAdd();
        SceneAwake_CharaDel();
        SceneAwake_CharaSort();
		SceneAwake_SkillCheck();
        yield break;
    }

    /// <summary>
    /// シーケンス開始処理
    /// </summary>
	public override IEnumerator Seq_IStart()
	{
        // Fetched first because SeqStart_Top and every phase handler dereference m_Top and
        // m_Force.
        m_Top   = Scene_WorldMap_Behaviour.R.MENU.top;
        m_Force = Scene_WorldMap_Behaviour.R.MENU.force;
        // StartFunc on the formation UI runs before Seq_Start_IEnd.
        m_Force.StartFunc();
        yield return Seq_Start_IEnd();
	}

    /// <summary>
    /// シーケンス終了処理
    /// </summary>
	public override IEnumerator Seq_IEnd()
	{
        yield return Seq_End_IEnd();
        // Cleared only after Seq_End_IEnd has finished, because SeqEnd_CharaDel and
        // SeqEnd_CharaSort call BustupDestroy, which dereferences m_Force.
        m_Top = null;
        m_Force = null;
	}

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Seq_Update()
	{
		// No input is read while the system fade is running; the whole frame is skipped.
		if (Scene_System_Behaviour.R.isFade()) { return; }
        Seq_ListUpdate();
	}

    #region 技能チェック
	// 技能チェック構築
	private void SceneAwake_SkillCheck()
	{
		// No start callback is given; the skill check is entered only through
		// PhaseStart_SkillCheck, which the X handler of CHARA_ADD calls.
		RegistPhase(null, PhaseKeyAnnounceUpdate_SkillCheck, PhaseUpdate_SkillCheck);
	}
	
	// キーアナウンスの更新
	private void PhaseKeyAnnounceUpdate_SkillCheck()
	{
		// Adds announce entries only in CHARA_ADD_SKILL, so this callback contributes nothing
		// while other phases are active.
		if (GetPhase() == (int)ePhase.CHARA_ADD_SKILL)
		{
			// 表示情報を設定
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CHECK_SKILL);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}
	
	// フェーズの開始処理
	private void PhaseStart_SkillCheck()
	{
        // The recruit list and the unitInfo6 panel are animated out so the skill list can take
        // their place, then the tabs are rebuilt for the current candidate, opening on the MAIN
        // tab.
        m_Force.charaAddList.EndAnimation();
        m_Force.unitInfo6.EndAnimation();
        // When the character has no main job there is no MAIN entry, and the search in
        // InitializeSkillCheckList falls back to index 0, the ALL tab.
        InitializeSkillCheckList( eSkillCategory.MAIN );
		// キーアナウンス
        KeyAnnounceUpdate();
	}
	
	// フェーズの終了処理
	private void PhaseEnd_SkillCheck()
	{
        // Reverses PhaseStart_SkillCheck. The B handler sets the phase to CHARA_ADD before calling
        // this, so the KeyAnnounceUpdate here shows the recruit keys.
        m_Force.charaAddList.StartAnimation(false);
        m_Force.unitInfo6.StartAnimation();
        m_Force.skillList.EndAnimation();
        m_Force.skillInfo.EndAnimation();
        KeyAnnounceUpdate();
	}

	// フェーズの更新処理
	private bool PhaseUpdate_SkillCheck()
	{
		// Returning false leaves the frame to the other phase groups.
		if (GetPhase() != (int)ePhase.CHARA_ADD_SKILL) { return false; }

        // While skillList reports that it is not ready for updates, the frame is consumed and no
        // input is read.
        if (!m_Force.skillList.GetUpdateEnable()) { return true; }
		
		// 言語コンフィグ変更
		if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
			
		// カーソル移動
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
		{
			int ptr = 0;
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) { ptr = -1; }
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) { ptr = 1; }
			if (ptr != 0)
			{
				// The cursor sound and announce refresh happen only when AddSelectPos reports that
				// the cursor actually moved.
				if (m_Force.skillList.AddSelectPos(ptr))
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
					KeyAnnounceUpdate();
				}
			}
			return true;
		}

		// Same press/repeat pattern for paging with L and R; 6 is passed as the second argument of
		// AddPagePos.
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) ) { int ptr=0;
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { ptr = -1; }
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { ptr = 1; }
			if (ptr != 0)
			{
				if (m_Force.skillList.AddPagePos(ptr, 6))
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_PAGE);
					KeyAnnounceUpdate();
				}
			}
			return true;
		}

		// タブ切替
		int ptr_category = m_StatusSkillCategory;
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2)) { ptr_category--; }
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2)) { ptr_category++; }
		if (ptr_category != m_StatusSkillCategory)
		{
			// Wraps at both ends. With four tabs, -1 becomes 3 and 4 becomes 0.
			if (ptr_category < 0) { ptr_category = m_StatusSkillCategoryList.Count-1; }
			if (ptr_category >= m_StatusSkillCategoryList.Count) { ptr_category = 0; }
			SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_LIST_CATE);
			// SetSkillCheckListCategory saves the outgoing tab's cursor and scroll before
			// switching, so each tab keeps its own position.
			SetSkillCheckListCategory(ptr_category);
			KeyAnnounceUpdate();
			return true;
		}
	
		// 技能スロットの表示ページを変更
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
			// Flips 0 to 1 and 1 to 0.
			m_StatusSkillPage = 1-m_StatusSkillPage;
			var skill_no = GetSkillCheckListSelect();
			var charaInfo = GetCharaAddListSelect();
            // Only the info panel is redrawn with the new page; the list rows stay as they are.
            m_Force.skillInfo.SetParam(charaInfo, skill_no, m_StatusSkillPage);
			return true;
		}

		// もどる
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
			// The phase is changed before PhaseEnd_SkillCheck runs so that its KeyAnnounceUpdate
			// builds the CHARA_ADD announce.
			SetPhase((int)ePhase.CHARA_ADD);
			PhaseEnd_SkillCheck();
			return true;
		}
		// Any other input in this phase is swallowed.
		return true;
	}
	
	// 技能チェックの共通処理
	private void InitializeSkillCheckList(eSkillCategory skill_tab)
	{
		// 命令処理
		CreateSkillCheckList();
		// スキルタブ
		m_StatusSkillCategory = 0;
		// Picks the first tab whose category matches skill_tab; if none matches,
		// m_StatusSkillCategory stays 0, the ALL tab.
		for (int i = 0; i < m_StatusSkillCategoryList.Count; i++) {
            if (m_StatusSkillCategoryList[i].category == skill_tab) {
                m_StatusSkillCategory = i;
                break;
            }
		}

		// The row count comes from the chosen tab, and OnSkillCheckListUpdate is registered to
		// draw each row.
		int max = m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count;
        m_Force.skillList.Setup( max, OnSkillCheckListUpdate );
        m_Force.skillList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN,eUIAnimation.MOVE_RIGHT_OUT);
        m_Force.skillList.SetLabelText(SystemTextLabel.TXT_INFO_LABEL_MP, SystemTextLabel.TXT_LIST_LABEL_POW);
        // An empty tab has no row that would start the info panel, so the panel is closed here.
        if (max <= 0) { m_Force.skillInfo.EndAnimation(); }
		m_Force.skillList.StartAnimation(false);
        m_Force.skillList.InitCategory();
        // Builds the tab bar in the same order as m_StatusSkillCategoryList, so a tab index is
        // also a list index. ALL gets the COMMON_ALL icon and job tabs get their job label.
        for (int i = 0; i < m_StatusSkillCategoryList.Count; i++)
        {
            if (m_StatusSkillCategoryList[i].category == eSkillCategory.ALL) { m_Force.skillList.AddCategory(BaseIconLabel.COMMON_ALL); }
            if (m_StatusSkillCategoryList[i].category == eSkillCategory.MAIN 
            || m_StatusSkillCategoryList[i].category == eSkillCategory.SUB 
            || m_StatusSkillCategoryList[i].category == eSkillCategory.UNIQUE) {
				m_Force.skillList.AddCategory(m_StatusSkillCategoryList[i].job);
            }
        }
        m_Force.skillList.SetCategorySelect( m_StatusSkillCategory );
		// Applies the title, row count and stored cursor of the chosen tab.
		SetSkillCheckListCategory(m_StatusSkillCategory);
	}
	
	private void SetSkillCheckListCategory(int list_categoty)
	{
        // Before the index changes, the list's current cursor and scroll are stored in the
        // outgoing tab. For example, row 3 on ALL, then R2 to MAIN, then L2 back, shows row 3
        // again.
        m_StatusSkillCategoryList[m_StatusSkillCategory].select = m_Force.skillList.GetSelectPosition();
        m_StatusSkillCategoryList[m_StatusSkillCategory].scroll = m_Force.skillList.GetScrollPosition();
		m_StatusSkillCategory = list_categoty;
        m_Force.skillList.SetCategorySelect( m_StatusSkillCategory );
        // ALL uses a fixed title, while job tabs use the SkillListName of their job from
        // ExcelDBController.
        if (m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.ALL) 
		{
            m_Force.skillList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_ALLSKILL);
        }
        if (m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.MAIN 
         || m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.SUB 
         || m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.UNIQUE) 
		{
            var data = ExcelDBController.GetData(m_StatusSkillCategoryList[m_StatusSkillCategory].job);
			m_Force.skillList.SetWindowText(data.SkillListName);
        }
		
		int max = m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count;

        // Resets the list to the new tab's row count before restoring that tab's saved cursor and
        // scroll.
        m_Force.skillList.Initialize(max, false);
        if (max <= 0) { m_Force.skillInfo.EndAnimation(); }
        m_Force.skillList.SetSelectPos( m_StatusSkillCategoryList[m_StatusSkillCategory].select );
        m_Force.skillList.SetScrollPosition( m_StatusSkillCategoryList[m_StatusSkillCategory].scroll );
	}
	
	// 技能チェックの選択している技能を取得する
	private SkillLabel GetSkillCheckListSelect()
	{
        int pos = m_Force.skillList.GetSelectPosition();
        // Out-of-range positions, including any position on an empty tab, yield SkillLabel.NONE.
        if (pos < 0 || pos >= m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count) { return SkillLabel.NONE; }
		return m_StatusSkillCategoryList[m_StatusSkillCategory].list[pos].SkillLabel;
	}

	// 技能チェックの技能の全消去の更新処理
    private void OnSkillCheckListUpdate(int _index, int _selectPos, Component _item)
	{
		bool isOperation = true;
        UIScrollList_ChildBase item = (object)_item as UIScrollList_ChildBase;
        // The recycled row is cleared before the early returns so that rows past the end stay
        // blank instead of showing stale data.
        item.AllDisable();
        if (m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count <= 0) { return; }
        if (_index < 0
         || _index >= m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count) { return; }
        var charaSkillInfo = m_StatusSkillCategoryList[m_StatusSkillCategory].list[_index];
		var skillLabel = charaSkillInfo.SkillLabel;
		var skill = ExcelDBController.GetData(skillLabel);
		var skill_lv = charaSkillInfo.GetLv();
        // Only the highlighted row drives the skill info panel; the other rows only draw
        // themselves.
        item.selectImage.SetActive(_selectPos == _index);
        // A NONE entry closes the info panel and leaves the row blank apart from the select image.
        if (skillLabel == SkillLabel.NONE)
        {
            m_Force.skillInfo.EndAnimation();
            return;
        }
        if (_selectPos == _index) { 
            m_Force.skillInfo.StartAnimation(); 
            m_Force.skillInfo.SetParam(GetCharaAddListSelect(), skillLabel, m_StatusSkillPage);
        }
        var charaInfo = GetCharaAddListSelect();
        var weaponData = charaInfo.GetEquipDB(eEquipSlot.WEAPON);
        var shieldData = charaInfo.GetEquipDB(eEquipSlot.SHIELD);
		// 使用BPを取得
		var use_mp = charaInfo.GetUseMP(skillLabel);
		// isOperation is set to true above, so wark_label resolves to COLOR_TXT_BASE here.
		SetColorLabel wark_label = (isOperation == false) ?SetColorLabel.COLOR_TXT_GRAY : SetColorLabel.COLOR_TXT_BASE;
        WrappingText.SetLanguageText(item.txtName, SingletonMonoBehaviour<GlobalParam>.I.GetSkillName(skillLabel), wark_label);
		//属性にかかわらず、レベルは数字で表記する。
		if (skill_lv >= 0)
		{
			// GetLv is zero-based and shown plus one. With Master 5, level 2 shows "3", while
			// level 4 gives 5 ≥ 5 and shows a yellow star. Negative levels show nothing.
			if (skill_lv + 1 < skill.Master) { WrappingText.SetNum(item.iconNum, skill_lv + 1, SetColorLabel.COLOR_TXT_WHITE); }
			if (skill_lv + 1 >= skill.Master) { WrappingText.SetTextEx(item.iconNum, "★", SetColorLabel.COLOR_TXT_YELLOW); }
		}
		string iconName = skill.IconName;
		//属性をつける
		if(skill.ElementType == ElementTypeLabel.WEPON)
		{
			iconName = charaInfo.GetElementIconName();
		}
        WrappingImage.SetIcon(item.iconImage, iconName);
		// 威力
        if (skill.Power[charaSkillInfo.GetLv()] <= 0) 
		{ 
			WrappingText.SetLanguageText(item.object02TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY);
		}
		else
		{
	        WrappingText.SetNum(item.object02TxtNum, skill.Power[charaSkillInfo.GetLv()], wark_label);
		}
		// Arms is indexed by the weapon's EquipType minus one. A usable weapon shows either the MP
		// cost (SpecialSkill 0 or less, returning before the icon code) or a BP icon for values 1
		// to 5, drawn at full alpha.
		if( skill.Arms[ (int)weaponData.EquipType-1 ] )
		{
			//無条件攻撃
			if(skill.SpecialSkill <= 0)
			{
				WrappingText.SetNum(item.object01TxtNum, use_mp, wark_label);
				return;
			}
			else if( skill.SpecialSkill == 1 )
			{
		        WrappingImage.SetIcon(item.object01Icon, BaseIconLabel.USE_BP1);
			}
			else if( skill.SpecialSkill == 2 )
			{
		        WrappingImage.SetIcon(item.object01Icon, BaseIconLabel.USE_BP2);
			}
			else if( skill.SpecialSkill == 3 )
			{
		        WrappingImage.SetIcon(item.object01Icon, BaseIconLabel.USE_BP3);
			}
			else if( skill.SpecialSkill == 4 )
			{
		        WrappingImage.SetIcon(item.object01Icon, BaseIconLabel.USE_BP4);
			}
			else if( skill.SpecialSkill == 5 )
			{
		        WrappingImage.SetIcon(item.object01Icon, BaseIconLabel.USE_BP5);
			}
			RLib.SetAlpha(item.object01Icon, 1f);
		}
		else
		{
	        // When the equipped weapon type cannot use the skill, the weapon's first icon is shown
	        // at half alpha instead of a cost.
	        WrappingImage.SetIcon(item.object01Icon, weaponData.IconName[0]);
			RLib.SetAlpha(item.object01Icon, 0.5f);
		}
	}

	// 技能チェックの技能一覧を作成する
	private void CreateSkillCheckList()
	{
		// Rebuilt from nothing on every entry; ALL is added first, so it is always index 0.
		m_StatusSkillCategoryList.Clear();
        // Uses the candidate highlighted in the recruit list, the same source as the row drawing
        // and the Y handler.
        var charaInfo = GetCharaAddListSelect();

		// 全技能
		SkillCategoryInfo category_all = new SkillCategoryInfo(eSkillCategory.ALL, JobLabel.NONE);
		RLib.AddEx(m_StatusSkillCategoryList, category_all);

		// メインジョブ
		JobLabel jobLabel = charaInfo.GetMainJob();
		// Each of the main, sub and unique jobs adds a tab only when its label is not NONE. The
		// same five filters drop empty slots, skills the character lacks, negative levels,
		// DebugGet entries and passive skills, and every kept skill also goes into ALL, so ALL
		// lists main, then sub, then unique skills.
		if( jobLabel != JobLabel.NONE )
		{
			SkillCategoryInfo category_info = new SkillCategoryInfo(eSkillCategory.MAIN, jobLabel);
			Job jobInfo = ExcelDBController.GetData(jobLabel);
			for (int i = 0; i < jobInfo.Skill.Length; i++)
			{
            	if (jobInfo.Skill[i] == SkillLabel.NONE) { continue; }
				CharaSkillInfo charaSkillInfo = charaInfo.GetCharaSkillInfo((SkillLabel)jobInfo.Skill[i]);
				//覚えてない
            	if (charaSkillInfo == null) { continue; }
                if (charaSkillInfo.GetLv() < 0) { continue; }
                if (charaSkillInfo.DebugGet) { continue; }
                if (SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(charaSkillInfo.SkillLabel).GetDB().SkillType == SkillTypeLabel.PASSIVE ) { continue; }
				RLib.AddEx(category_info.list, charaSkillInfo);
				RLib.AddEx(category_all.list, charaSkillInfo);
			}
			// The tab is added even when no skill passed the filters, which gives an empty tab.
			RLib.AddEx(m_StatusSkillCategoryList, category_info);
		}

		// サブジョブ
		jobLabel = charaInfo.GetSubJob();
		if( jobLabel != JobLabel.NONE )
		{
			SkillCategoryInfo category_info = new SkillCategoryInfo(eSkillCategory.SUB, jobLabel);
			Job jobInfo = ExcelDBController.GetData(jobLabel);
			for (int i = 0; i < jobInfo.Skill.Length; i++)
			{
            	if (jobInfo.Skill[i] == SkillLabel.NONE) { continue; }
				CharaSkillInfo charaSkillInfo = charaInfo.GetCharaSkillInfo((SkillLabel)jobInfo.Skill[i]);
				//覚えてない
            	if (charaSkillInfo == null) { continue; }
                if (charaSkillInfo.GetLv() < 0) { continue; }
                if (charaSkillInfo.DebugGet) { continue; }
                if (SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(charaSkillInfo.SkillLabel).GetDB().SkillType == SkillTypeLabel.PASSIVE ) { continue; }

      			RLib.AddEx(category_info.list, charaSkillInfo);
				RLib.AddEx(category_all.list, charaSkillInfo);
			}
			RLib.AddEx(m_StatusSkillCategoryList, category_info);
		}

		// 特技
		jobLabel = charaInfo.GetUniqueJob();
		if( jobLabel != JobLabel.NONE )
		{
			SkillCategoryInfo category_info = new SkillCategoryInfo(eSkillCategory.UNIQUE, jobLabel);
			Job jobInfo = ExcelDBController.GetData(jobLabel);
			for (int i = 0; i < jobInfo.Skill.Length; i++)
			{
            	if (jobInfo.Skill[i] == SkillLabel.NONE) { continue; }
				CharaSkillInfo charaSkillInfo = charaInfo.GetCharaSkillInfo((SkillLabel)jobInfo.Skill[i]);
				//覚えてない
            	if (charaSkillInfo == null) { continue; }
                if (charaSkillInfo.GetLv() < 0) { continue; }
                if (charaSkillInfo.DebugGet) { continue; }
                if (SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(charaSkillInfo.SkillLabel).GetDB().SkillType == SkillTypeLabel.PASSIVE ) { continue; }

				RLib.AddEx(category_info.list, charaSkillInfo);
				RLib.AddEx(category_all.list, charaSkillInfo);
			}
			RLib.AddEx(m_StatusSkillCategoryList, category_info);
		}
	}
	#endregion

    #region 編成[なかま加入画面]	

	// なかま加入構築
	private void SceneAwake_CharaAdd()
	{
		// No start callback; recruiting is entered through PhaseStart_CharaAdd from the top menu.
		RegistPhase(null, PhaseKeyAnnounceUpdate_CharaAdd, PhaseUpdate_CharaAdd);
	}

	// キーアナウンスの更新
	private void PhaseKeyAnnounceUpdate_CharaAdd()
	{
		if (GetPhase() == (int)ePhase.CHARA_ADD)
		{
			// 表示情報を設定
			//加入
			CharaInfo charaInfo = GetCharaAddListSelect();
			bool isOperation = true;
			// With no candidate selected, the cost becomes int.MaxValue, so A is greyed unless
			// funds are also int.MaxValue.
			int money = int.MaxValue;
			if(charaInfo != null)
			{
				money = charaInfo.GetCharaAddMoney();
			}
			if(money > SingletonMonoBehaviour<GlobalParam>.I.s.Mony)
			{
				isOperation = false;
			}
			// A is also greyed once the party count equals the unit maximum. These are the same
			// checks the A handler applies, so the announce and the behaviour agree.
			if (SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum() == SingletonMonoBehaviour<GlobalParam>.I.GetUnitMax()) { isOperation = false; }
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, isOperation);
			//もどる
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			//技能チェック
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SKILL_CHECK, true);
			//メッセージ
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_CHARA_ADD01);
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// The dialog phase always shows confirm and back as enabled.
		if (GetPhase() == (int)ePhase.CHARA_ADD_DIALOG)
		{
            // もどる
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// フェーズの更新処理
	private bool PhaseUpdate_CharaAdd()
	{
		if (GetPhase() == (int)ePhase.CHARA_ADD)
		{
            // The frame is consumed without reading input while the recruit list reports that it
            // is not ready for updates.
            if (!m_Force.charaAddList.GetUpdateEnable()) { return true; }
			
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
				
			// カーソル移動
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				// Same press/repeat cursor pattern as the skill check: D wins when both repeat,
				// and a held key without a repeat still consumes the frame.
				int sel = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) { sel = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) { sel = 1; }
				if (sel != 0)
				{
					if (m_Force.charaAddList.AddSelectPos(sel))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}

			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) ) {
				int ptr=0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { ptr = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { ptr = 1; }
				if (ptr != 0)
				{
					if (m_Force.charaAddList.AddPagePos(ptr, 6))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}

			// X swaps to the skill-check view; PhaseStart_SkillCheck builds tabs from the
			// currently highlighted candidate.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
                SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
                SetPhase((int)ePhase.CHARA_ADD_SKILL);
				PhaseStart_SkillCheck();
				return true;
			}

			// 決定
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				// Invalid selection, too little money or a full party make A do nothing, with no
				// sound, matching the greyed announce.
				var selected = GetCharaAddListSelect();
				if (selected == null) { return true; }
				if (selected.GetCharaAddMoney() > SingletonMonoBehaviour<GlobalParam>.I.s.Mony) { return true; }
				if (SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum() == SingletonMonoBehaviour<GlobalParam>.I.GetUnitMax()) { return true; }
				
				// The phase switches before the dialog opens so the next frames are handled by the
				// dialog branch.
				SetPhase((int)ePhase.CHARA_ADD_DIALOG);
				
				SingletonMonoBehaviour<UIDialogTraining>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM);
				SingletonMonoBehaviour<UIDialogTraining>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_CHARA_ADD);
				SingletonMonoBehaviour<UIDialogTraining>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
				// The dialog line shows the candidate's cost next to the current funds.
				SingletonMonoBehaviour<UIDialogTraining>.I.SetChildParam(SystemTextLabel.TXT_INFO_LABEL_CHARA_ADD_MONEY, selected.GetCharaAddMoney(), SingletonMonoBehaviour<GlobalParam>.I.s.Mony);
				SingletonMonoBehaviour<UIDialogTraining>.I.StartDialog();
				KeyAnnounceUpdate();
				return true;
			}

			// とじる
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
				PhaseEnd_CharaAdd();
				return true;
			}
			return true;
		}
		else if(GetPhase() == (int)ePhase.CHARA_ADD_DIALOG)
		{
				
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
				
			// Nothing is decided until the dialog closes; the selection is read on the first frame
			// it is inactive.
			if(SingletonMonoBehaviour<UIDialogTraining>.I.GetActive() == true) 
			{
				return true;
			}
				
			// 0 recruits and 1 returns to the list; any other value leaves the phase unchanged.
			var sel = SingletonMonoBehaviour<UIDialogTraining>.I.GetSelectPos();
			
			if(sel == 0) 
			{
				// はい
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(32); 

				// The candidate is taken again from the list cursor, which cannot move while the
				// dialog branch is running.
				var charaInfo = GetCharaAddListSelect();
				var money = charaInfo.GetCharaAddMoney();
				//料金を消費する
				SingletonMonoBehaviour<GlobalParam>.I.AddMony(-money);
				m_Top.moneyWindow.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.Mony);
				// 装備を個別で装備させる
				charaInfo.GetEqipItem();
				//加入リストから追加する
				RLib.AddEx(SingletonMonoBehaviour<GlobalParam>.I.PlayerList, charaInfo);
				//フラグを立てる
				SingletonMonoBehaviour<GlobalParam>.I.job.SetJobFlag(charaInfo);
				//リストから削除する
				SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Remove(charaInfo);
				//表示の更新
                m_Force.charaNum.SetParam (SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum(), SingletonMonoBehaviour<GlobalParam>.I.GetUnitMax() );
				
				// With candidates left, the list is shrunk to the new count and stays open.
				// Otherwise UpdateSubMenu_Top greys the recruit entry and the screen closes to
				// TOP.
				if(SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count > 0) 
				{
					SetPhase((int)ePhase.CHARA_ADD);
					SetCharaAddListMax();
					// キーアナウンス
					KeyAnnounceUpdate();
				}
				else
				{
                    UpdateSubMenu_Top();
					PhaseEnd_CharaAdd();
				}
			}
			else if(sel == 1) 
			{
				// いいえ
				SetPhase((int)ePhase.CHARA_ADD);
				// キーアナウンス
				KeyAnnounceUpdate();
			}
			return true;
		}
		// Neither recruit phase is active, so the frame is left to other groups.
		return false;
	}

	// フェーズの開始処理
	private void PhaseStart_CharaAdd()
	{
        // The operation canvas is hidden and the character canvas shown; PhaseStart_Operation does
        // the opposite.
        m_Force.operationCanvas.alpha = 0.0f;
        m_Force.charaCanvas.alpha = 1.0f;
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION_CHARA_ADD);
		// The top command menu and operation info are animated out; the matching PhaseEnd_* calls
		// StartMainAnimation(9) and StartSubAnimation(4) to bring them back.
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
        // The add, dismiss and sort screens all use this same label and the same current-count and
        // maximum pair.
        m_Force.charaNum.SetLabel(SystemTextLabel.TXT_DIALOG_NAME_CHARA_ADD);
		m_Force.charaNum.SetParam (SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum(), SingletonMonoBehaviour<GlobalParam>.I.GetUnitMax() );
		m_Force.charaNum.StartAnimation();
        EnableCharaInfo();
        InitializeCharaAddList();
		// The phase is set last, after the list exists, so the KeyAnnounceUpdate that follows can
		// read the selected candidate.
		SetPhase((int)ePhase.CHARA_ADD);
		// キーアナウンス
		KeyAnnounceUpdate();
	}

	// フェーズの終了処理
	private void PhaseEnd_CharaAdd()
	{
		// シーン名を表示する
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION);
		//メニュー
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
		//操作情報
		m_Top.operationInfo.StartAnimation();
		m_Force.charaNum.EndAnimation();
        DisableCharaInfo();
        m_Force.charaAddList.EndAnimation();
		// The portrait is animated out, and BustupDestroy runs as the animation callback rather
		// than immediately.
		BustupEndAnimation();
		SetPhase((int)ePhase.TOP);
		// キーアナウンス
		KeyAnnounceUpdate();
	}

	// なかま加入、リストを初期化する
	private void InitializeCharaAddList()
	{
        // The list is set up empty, then SetListMaxToInitPos sizes it to the candidate count with
        // the cursor at its initial position.
        m_Force.charaAddList.Setup( 0, OnCharaAddListUpdate );
        m_Force.charaAddList.SetAnimation(eUIAnimation.MOVE_RIGHT_IN,eUIAnimation.MOVE_RIGHT_OUT);
        m_Force.charaAddList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_UNIT);
        m_Force.charaAddList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_LV, SystemTextLabel.TXT_LIST_LABEL_CHARA_ADD_MONEY);
        m_Force.charaAddList.StartAnimation(false);
        m_Force.charaAddList.SetListMaxToInitPos(SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count, true);
	}

	// なかま加入、リスト　最大数を更新する
	private void SetCharaAddListMax()
	{
        // Called after a recruitment so the list matches the shorter CharaAddList.
        m_Force.charaAddList.SetListMax(SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count);
	}

	// なかま加入、リストの選択番号を取得する
	private CharaInfo GetCharaAddListSelect()
	{
        int idx = m_Force.charaAddList.GetSelectPosition();
		// Returns null for any cursor outside CharaAddList, including when the list is empty.
		if (idx < 0 || idx >= SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count) { return null; }
		return SingletonMonoBehaviour<GlobalParam>.I.CharaAddList[idx];
	}

	// なかま加入、リストの全消去の更新処理
    private void OnCharaAddListUpdate(int _index, int _selectPos, Component _item)
	{
	    UIScrollList_ChildBase item = (object)_item as UIScrollList_ChildBase;
        // Cleared first so rows past the end of CharaAddList appear empty.
        item.AllDisable();
        if (SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count <= 0) { return; }
        if (_index < 0 || _index >= SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count) { return; }

		CharaInfo charaInfo = SingletonMonoBehaviour<GlobalParam>.I.CharaAddList[ _index ];
		var char_data = ExcelDBController.GetData(charaInfo.s.CLabel);
		var job_data = charaInfo.GetJobInfo(charaInfo.s.JobLabel[0]);

        item.selectImage.SetActive(_selectPos == _index);
        // Drawing the highlighted row also refreshes the portrait and every unit info panel
        // through UpdateChara.
        if (_selectPos == _index) { UpdateChara(charaInfo); }

		//表示処理
        WrappingText.SetLanguageText(item.txtName, charaInfo.GetCharaName());
		//武器と盾を合成
		var weaponData = charaInfo.GetEquipDB(eEquipSlot.WEAPON);
		var shieldData = charaInfo.GetEquipDB(eEquipSlot.SHIELD);
	    // The icon is built from the weapon's icon set: IconName[0] with no off-hand, [1] when the
	    // off-hand type is SILD and [2] for any other off-hand type.
	    WrappingImage.SetIcon(item.iconImage, weaponData.IconName[0], true);
		if(shieldData != null && shieldData.EquipLabel != EquipLabel.NONE) 
		{ 	
			if(shieldData.EquipType == EquipTypeLabel.SILD) 
			{
	    		WrappingImage.SetIcon(item.iconImage, weaponData.IconName[1], true);
			}
			if(shieldData.EquipType != EquipTypeLabel.SILD) 
			{
	    		WrappingImage.SetIcon(item.iconImage, weaponData.IconName[2], true);
			}
		}
		// 加入金
		int money = charaInfo.GetCharaAddMoney();
		// The cost turns red only when it exceeds funds; for example, a cost of 500 with 500 in
		// hand stays white.
		SetColorLabel mental_color = (money <= SingletonMonoBehaviour<GlobalParam>.I.s.Mony) ?SetColorLabel.COLOR_TXT_WHITE : SetColorLabel.COLOR_TXT_RED;
		WrappingText.SetNum(item.object02TxtNum, money, mental_color);
		// レベル
        WrappingText.SetNum(item.object01TxtNum, charaInfo.s.Lv);
	}

	// 立ち絵の生成
	private void BustupCreate(CharaInfo pChara)
	{
        // Three outcomes. A NONE label animates the current portrait out, the label already shown
        // keeps it as is, and any other label replaces it.
        BustupLabel new_bustup = pChara.GetBustupLabel();
		Bustup data = ExcelDBController.GetData(new_bustup);
		if(data.BustupLabel == BustupLabel.NONE) { BustupEndAnimation(); return; }
		if(m_BustupLabel == data.BustupLabel) { return; }
		//古い立ち絵の破棄
		BustupDestroy();
		//立ち絵の生成
		if( !string.IsNullOrEmpty(data.BustupFileName) )
		{
			//リソースを貸し借りする
			m_BustupObject = SingletonMonoBehaviour<PrefabPoolManager>.I.Rental_Bustup(new_bustup, m_Force.bustupParent.transform);
			m_BustupObject.transform.localPosition = Vector3.zero;
			m_BustupObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			m_BustupCon = m_BustupObject.GetComponent<CharaBustupController>();
			m_BustupFace = 0;
			m_BustupCon.SetFaceNo(m_BustupFace);
			m_BustupCon.SetColor( Color.white );
			// Starting with m_BustupAnimationStart marks the portrait as shown for
			// BustupEndAnimation.
			m_Force.bustupParent.StartAnimation(m_BustupAnimationStart, 1,1,1);
			m_BustupLabel = data.BustupLabel;
		}
		else
		{
            // A label with an empty file name hides the parent and records NONE.
            m_Force.bustupParent.SetDisable();
            m_BustupLabel = BustupLabel.NONE;
		}
	}
	
	private void BustupEndAnimation()
	{
		// Acts only while the start animation type is current, so a second call during the out
		// animation does not restart it or register the callback again.
		if(m_Force.bustupParent.GetAnimationType() == m_BustupAnimationStart)
		{
	        m_Force.bustupParent.SetCallback(BustupDestroy);
	        m_Force.bustupParent.StartAnimation(m_BustupAnimationEnd, 1,1,1);
		}
	}
	
	private void BustupDestroy()
	{
        m_Force.bustupParent.SetDisable();
		//リソースを返却する
		if( SingletonMonoBehaviour<PrefabPoolManager>.IsActive() ) { SingletonMonoBehaviour<PrefabPoolManager>.I.Return_Bustup(m_BustupObject); }
		m_BustupObject = null;
		m_BustupCon = null;
		m_BustupLabel = BustupLabel.NONE;
	}
    #endregion

    #region 編成[なかま削除画面]
	// なかま削除画面構築
	private void SceneAwake_CharaDel()
	{
		// The sequence-end callback returns the portrait when the whole menu sequence ends.
		RegistPhase(null, PhaseKeyAnnounceUpdate_CharaDel, PhaseUpdate_CharaDel, SeqEnd_CharaDel);
	}

	// シーケンス終了処理
	private IEnumerator SeqEnd_CharaDel()
	{
		//立ち絵の破棄
		BustupDestroy();
        yield break;
	}

	// キーアナウンスの更新
	private void PhaseKeyAnnounceUpdate_CharaDel()
	{
		if (GetPhase() == (int)ePhase.CHARA_DEL)
		{
			// A is greyed for unique units, which the A handler also refuses.
			CharaInfo charaInfo = m_Force.sortList.GetChara( m_SelectChara );
			// 表示情報を設定
			//削除
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_DISMISSAL, !charaInfo.IsUniqueUnit());
			//もどる
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			//なかま情報読み替え
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_UNIT_INFO, true);
			//メッセージ
			SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_CHARA_DEL01);
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.CHARA_DEL_DIALOG) 
		{
            // もどる
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// フェーズの更新処理
	private bool PhaseUpdate_CharaDel()
	{
		// なかま削除　操作
		if (GetPhase() == (int)ePhase.CHARA_DEL)
		{
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
				
			// L/R and L1/R1 both step the cursor, and their steps add up. If L and L1 repeat
			// together from row 0 of 5, the cursor goes to -2, then wraps to 4.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(eKeyConfig.L1) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(eKeyConfig.R1))
			{
				int select_no = m_SelectChara;
				int max = m_Force.sortList.GetNum();
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { select_no -= 1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { select_no += 1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(eKeyConfig.L1)) { select_no -= 1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(eKeyConfig.R1)) { select_no += 1; }
				if (select_no < 0) { select_no = max - 1; }
				if (select_no >= max) { select_no = 0; }
				if (select_no != m_SelectChara)
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
					m_SelectChara = select_no;
					// The selected row is passed as both arguments of SetSelect.
					m_Force.sortList.SetSelect(m_SelectChara, m_SelectChara);
					UpdateDelListChara(m_SelectChara);
					KeyAnnounceUpdate();
				}
				return true;
			}
			
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
                // Y only switches the unitInfo6 panel's animation; the selection is unchanged.
                m_Force.unitInfo6.ChangeAnimation();
				return true;
			}

            //削除
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				var selected=m_Force.sortList.GetChara( m_SelectChara );
				if( selected == null ) { return true; }
				// Unique units cannot be dismissed, and the press is swallowed without sound.
				if( selected.IsUniqueUnit() == true ) { return true; }
				SetPhase((int)ePhase.CHARA_DEL_DIALOG);
                SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM);
                SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_CHARA_DEL);
                SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES,SystemTextLabel.TXT_BUTTON_NO);
                SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
                KeyAnnounceUpdate();
				return true;
			}
			
			// とじる
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
				PhaseEnd_CharaDel();
				return true;
			}
			return true;
		}
		else if(GetPhase() == (int)ePhase.CHARA_DEL_DIALOG) 
		{
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
			
			if(SingletonMonoBehaviour<UIDialogCommon>.I.GetActive() == true) 
			{
				return true;
			}
			
			var sel=SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
			if(sel == 0) 
			{
				//「はい」
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(33);
				// The character is removed by reference from PlayerList, and the list is rebuilt
				// with the old cursor index.
				var charaInfo=m_Force.sortList.GetChara( m_SelectChara );
				SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Remove( charaInfo );
				//表示の更新
	            m_Force.charaNum.SetParam (SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum(),SingletonMonoBehaviour<GlobalParam>.I.GetUnitMax() );
				m_Force.sortList.InitializeList(m_SelectChara, m_SelectChara,true);
				int max = m_Force.sortList.GetNum();
				// The cursor is clamped to the shorter list; for example, removing the last of 5
				// at index 4 leaves max 4, so the cursor moves to 3.
				if (m_SelectChara < 0) { m_SelectChara = 0; }
				if (m_SelectChara >= max) { m_SelectChara = max - 1; }
				m_Force.sortList.SetSelect(m_SelectChara, m_SelectChara);
				UpdateDelListChara(m_SelectChara);
				// When only unique units remain, nothing more can be dismissed, so the screen
				// closes instead of returning to CHARA_DEL.
				if(SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum() == SingletonMonoBehaviour<GlobalParam>.I.GetUniqueUnitNum())
				{
					//特技付きだけになった場合は抜ける
					PhaseEnd_CharaDel();
				}
				else
				{
					SetPhase((int)ePhase.CHARA_DEL);
					// キーアナウンス
					KeyAnnounceUpdate();
				}
			}
			else if(sel == 1) 
			{
				// 「いいえ」
				SetPhase((int)ePhase.CHARA_DEL);
				// キーアナウンス
				KeyAnnounceUpdate();
			}
			return true;
		}
		return false;
	}

	// フェーズの開始処理
	private void PhaseStart_CharaDel()
	{
        // Every visit starts on the first row.
        m_SelectChara = 0;
            
        m_Force.operationCanvas.alpha = 0.0f;
        m_Force.charaCanvas.alpha = 1.0f;
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION_CHARA_DEL);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
        m_Force.charaNum.SetLabel(SystemTextLabel.TXT_DIALOG_NAME_CHARA_ADD);
        m_Force.charaNum.SetParam (SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum(),SingletonMonoBehaviour<GlobalParam>.I.GetUnitMax() );
		m_Force.charaNum.StartAnimation();
		//なかま情報
		EnableCharaInfo();

        // The list is built and the first row's portrait and panels are filled before the phase is
        // set.
        m_Force.sortList.InitializeList(m_SelectChara, m_SelectChara,true);
		UpdateDelListChara(m_SelectChara);

		SetPhase((int)ePhase.CHARA_DEL);
		// キーアナウンス
		KeyAnnounceUpdate();
	}

	// フェーズの終了処理
	private void PhaseEnd_CharaDel()
	{
		// シーン名を表示する
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION);
        m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
        m_Top.operationInfo.StartAnimation();
        m_Force.charaNum.EndAnimation();
        DisableCharaInfo();
        m_Force.sortList.EndAnimation();
		BustupEndAnimation();
		// The sub-menu is refreshed here because dismissals may have left only unique units, which
		// disables the dismiss entry.
		UpdateSubMenu_Top();
		SetPhase((int)ePhase.TOP);
		// キーアナウンス
		KeyAnnounceUpdate();
	}

	// 選択されたなかま情報を更新する
	private void UpdateDelListChara(int select_no)
	{
		CharaInfo pChara = m_Force.sortList.GetChara(select_no);

		// An empty or out-of-range row leaves the portrait and panels as they were.
		if (pChara == null) { return; }
		UpdateChara(pChara);
	}
	
	//なかま情報
	private void UpdateChara(CharaInfo pChara)
	{
		//立ち絵
		BustupCreate(pChara);
        // The portrait is built first and then all six info panels are filled; JobSelect(-1) runs
        // after the panels have their data.
        m_Force.unitInfo1.SetParam(pChara, false);
		//技能
        m_Force.unitInfo2.SetParam(pChara);
		//ステータス
        m_Force.unitInfo3.SetParam(pChara);
		//外装
        m_Force.unitInfo4.SetParam(pChara, -1);
		//属性特性
        m_Force.unitInfo5.SetParam(pChara, -1, false);
		//お気に入り
        m_Force.unitInfo6.SetParam(pChara);
        m_Force.unitInfo1.JobSelect(-1);
	}
	
	//なかま情報　有効化
	private void EnableCharaInfo()
	{
        // Shows all six unit info panels together; DisableCharaInfo hides the same set.
        m_Force.unitInfo1.StartAnimation();
        m_Force.unitInfo2.StartAnimation();
        m_Force.unitInfo3.StartAnimation();
        m_Force.unitInfo4.StartAnimation();
        m_Force.unitInfo5.StartAnimation();
        m_Force.unitInfo6.StartAnimation();
	}
    
    //なかま情報　無効化
	private void DisableCharaInfo()
	{
        m_Force.unitInfo1.EndAnimation();
        m_Force.unitInfo2.EndAnimation();
        m_Force.unitInfo3.EndAnimation();
        m_Force.unitInfo4.EndAnimation();
        m_Force.unitInfo5.EndAnimation();
        m_Force.unitInfo6.EndAnimation();
	}

    #endregion

    #region 編成[なかま並び替え画面]
	// なかまをソートする構築
	private void SceneAwake_CharaSort()
	{
		// Like the dismiss group, this group returns the portrait when the sequence ends.
		RegistPhase(null, PhaseKeyAnnounceUpdate_CharaSort, PhaseUpdate_CharaSort, SeqEnd_CharaSort);
	}
	
	// シーケンス終了処理
	private IEnumerator SeqEnd_CharaSort()
	{
		//立ち絵の破棄
		BustupDestroy();
        yield break;
	}

	// キーアナウンスの更新
	private void PhaseKeyAnnounceUpdate_CharaSort()
	{
		if (GetPhase() == (int)ePhase.CHARA_SORT)
		{
			// The unlocked and locked announces differ only in B: B is greyed while a row is held,
			// because the locked branch has no B handler.
			if (m_LockChara == -1) 
			{
				// 表示情報を設定
				//決定
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
                //もどる
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
                //なかま情報読み替え
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_UNIT_INFO, true);
                //メッセージ
                SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_CHARA_SORT01);
	            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
			}
			else
			{
				// 見出しの切替
		        //決定
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
                //もどる
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, false);
                //なかま情報読み替え
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_UNIT_INFO, true);
                //メッセージ
                SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_CHARA_SORT01);
	            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
			}
		}
	}
			
	// フェーズの更新処理
	private bool PhaseUpdate_CharaSort()
	{
		// なかま並び替え　入れ替えなし
		if (GetPhase() == (int)ePhase.CHARA_SORT && m_LockChara == -1)
		{
		
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }

			// Same wrap-around stepping as the dismiss screen; L/R and L1/R1 steps add up.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(eKeyConfig.L1) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(eKeyConfig.R1))
			{
				int select_no = m_SelectChara;
				int max = m_Force.sortList.GetNum();
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { select_no -= 1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { select_no += 1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(eKeyConfig.L1)) { select_no -= 1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(eKeyConfig.R1)) { select_no += 1; }
				if (select_no < 0) { select_no = max - 1; }
				if (select_no >= max) { select_no = 0; }
				if (select_no != m_SelectChara)
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
					m_SelectChara = select_no;
					// m_LockChara is -1 here, which SetSelect receives as the held row.
					m_Force.sortList.SetSelect(m_SelectChara, m_LockChara);
					UpdateSortListChara(m_SelectChara);
					KeyAnnounceUpdate();
				}
				return true;
			}
			
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
                m_Force.unitInfo6.ChangeAnimation();
				return true;
			}

			//ロック状態にする
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
				// A holds the current row, and later cursor moves in locked mode carry this
				// character along.
				m_LockChara = m_SelectChara;
                m_Force.sortList.SetSelect( m_SelectChara, m_LockChara );
				UpdateSortListChara( m_SelectChara );
				KeyAnnounceUpdate();
				return true;
			}
			
			// とじる
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
				// B closes only in unlocked mode, so a held row must be released with A before
				// leaving.
				PhaseEnd_CharaSort();
				return true;
			}
			return true;
		}

		// なかま並び替え　入れ替えあり
		if (GetPhase() == (int)ePhase.CHARA_SORT && m_LockChara != -1) 
		{
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
			

			// In locked mode only L/R move the cursor; L1/R1 are ignored.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) )
			{
				int select_no = m_SelectChara;
				int max = m_Force.sortList.GetNum();
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { select_no -= 1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { select_no += 1; }
				if (select_no < 0) { select_no = max - 1; }
				if (select_no >= max) { select_no = 0; }
				if (select_no != m_SelectChara)
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
					m_SelectChara = select_no;
					//入れ替えして

					CharaInfo selectChara = m_Force.sortList.GetChara(m_SelectChara);
					CharaInfo lockChara =  m_Force.sortList.GetChara(m_LockChara);
					int selectIndex = SingletonMonoBehaviour<GlobalParam>.I.GetPlayerListIndex( selectChara );
					int lockIndex = SingletonMonoBehaviour<GlobalParam>.I.GetPlayerListIndex( lockChara );
					SingletonMonoBehaviour<GlobalParam>.I.PlayerList[ selectIndex ] = lockChara;
					SingletonMonoBehaviour<GlobalParam>.I.PlayerList[ lockIndex    ] = selectChara;
					m_LockChara = m_SelectChara;
					// The list is rebuilt with false so the rows show the new PlayerList order.
					m_Force.sortList.InitializeList(m_SelectChara, m_LockChara, false);
                    m_Force.sortList.SetSelect(m_SelectChara, m_LockChara);
					UpdateSortListChara(m_SelectChara);
					KeyAnnounceUpdate();
				}
				return true;
			}
		
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
                m_Force.unitInfo6.ChangeAnimation();
				return true;
			}

			//ロック状態を解除する
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
				// Release returns to browse mode while keeping the new order.
				m_LockChara = -1;
                m_Force.sortList.SetSelect(m_SelectChara,m_LockChara);
				UpdateSortListChara(m_SelectChara);
				KeyAnnounceUpdate();
				return true;
			}
			return true;
		}
		// Not the sort phase, so the frame is passed on.
		return false;
	}

	// フェーズの開始処理
	private void PhaseStart_CharaSort()
	{
		//選択なし
		m_SelectChara = 0;
		// Each visit starts on row 0 with nothing held.
		m_LockChara = -1;
        m_Force.operationCanvas.alpha = 0.0f;
        m_Force.charaCanvas.alpha = 1.0f;
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION_CHARA_SORT);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
        m_Force.charaNum.SetLabel(SystemTextLabel.TXT_DIALOG_NAME_CHARA_ADD);
        m_Force.charaNum.SetParam (SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum(), SingletonMonoBehaviour<GlobalParam>.I.GetUnitMax() );
		m_Force.charaNum.StartAnimation();

		//なかま情報
        EnableCharaInfo();

        m_Force.sortList.InitializeList(m_SelectChara, m_LockChara, false);
		UpdateSortListChara(m_SelectChara);

		SetPhase((int)ePhase.CHARA_SORT);		
		// キーアナウンス
		KeyAnnounceUpdate();
	}

	// フェーズの終了処理
	private void PhaseEnd_CharaSort()
	{
		// シーン名を表示する
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION);
		//メニュー
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
		//操作情報
		m_Top.operationInfo.StartAnimation();
        m_Force.charaNum.EndAnimation();
		DisableCharaInfo();
        m_Force.sortList.EndAnimation();
		// Party size does not change here, so unlike PhaseEnd_CharaDel the sub-menu is not
		// refreshed.
		BustupEndAnimation();
		SetPhase((int)ePhase.TOP);		
		KeyAnnounceUpdate();
	}

	// 選択されたなかま情報を更新する
	private void UpdateSortListChara(int select_no)
	{
		CharaInfo pChara = m_Force.sortList.GetChara(select_no);

		if (pChara == null) { return; }
		UpdateChara(pChara);
	}
	#endregion

    #region 編成[系統操作選択画面]
	// 操作構築
	private void SceneAwake_Operation()
	{
		// No start callback; the operation screen is entered through PhaseStart_Operation from the
		// top menu.
		RegistPhase(null, PhaseKeyAnnounceUpdate_Operation, PhaseUpdate_Operation);
	}

	// フェーズの開始処理
	private void PhaseStart_Operation()
	{
        // Shows the operation canvas and hides the character canvas, the reverse of the character
        // screens.
        m_Force.operationCanvas.alpha = 1.0f;
        m_Force.charaCanvas.alpha = 0.0f;
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION_OPERATION);
		m_Top.commandMenu.EndMainAnimation(9);
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.operationInfo.EndAnimation();
        // The info panel starts disabled; the highlighted row's drawing callback starts it and
        // fills it.
        m_Force.operationInfo.SetDisable();
		InitializeOperationList();
		SetPhase((int)ePhase.OPERATION);
		// キーアナウンス
		KeyAnnounceUpdate();
	}

	// フェーズの終了処理
	private void PhaseEnd_Operation()
	{
		// シーン名を表示する
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION);
		//メニュー
		m_Top.commandMenu.StartMainAnimation(9);
		m_Top.commandMenu.StartSubAnimation(4);
        m_Force.operationList.EndAnimation();
        m_Force.operationInfo.EndAnimation();
		//操作情報
		m_Top.operationInfo.SetParam( SingletonMonoBehaviour<GlobalParam>.I.s.operation );
		m_Top.operationInfo.StartAnimation();
		SetPhase((int)ePhase.TOP);		
		// キーアナウンス
		KeyAnnounceUpdate();
	}

	// キーアナウンスの更新
	private void PhaseKeyAnnounceUpdate_Operation()
	{
		if (GetPhase() == (int)ePhase.OPERATION)
		{
			// 表示情報を設定
			//決定
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            //もどる
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            //メッセージ
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_OPERATION);
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// フェーズの更新処理
	private bool PhaseUpdate_Operation()
	{
		if (GetPhase() == (int)ePhase.OPERATION)
		{
            // The frame is swallowed while the operation list reports that it is not ready for
            // updates.
            if (!m_Force.operationList.GetUpdateEnable()) { return true; }
			
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
				
			// カーソル移動
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				int ptr = 0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) { ptr = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) { ptr = 1; }
				if (ptr != 0)
				{
					if (m_Force.operationList.AddSelectPos(ptr))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}

			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) ) {
				int ptr=0;
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) { ptr = -1; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) { ptr = 1; }
				if (ptr != 0)
				{
					// Paging works like the other lists, but 9 is passed as the second argument of
					// AddPagePos.
					if (m_Force.operationList.AddPagePos(ptr, 9))
					{
						SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}

			// 決定
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
				// A commits the highlighted label at once, and Redraw moves the check icon to the
				// new row.
				SingletonMonoBehaviour<GlobalParam>.I.s.operation = GetOperationListSelect();
                m_Force.operationList.Redraw();
				KeyAnnounceUpdate();
				return true;
			}

			// とじる
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
				PhaseEnd_Operation();
				return true;
			}
		}
		// Also reached in OPERATION when no handled key was pressed.
		return false;
	}
	
	//使用可能なOperationのみのリストを作成する
	private List<OperationLabel> m_OperationList = new List<OperationLabel>(32);
	private void InitializeOperationList()
	{
		//カソル位置
		int select_no = 0;
		//中身を削除
		m_OperationList.Clear();
		//使用可能のみのリスト作成
		for (OperationLabel i = OperationLabel.NONE; (int)i < 29; i++)
		{
            if (i == OperationLabel.NONE) { continue; }
            if (SingletonMonoBehaviour<GlobalParam>.I.GetOperationLv(i) <= 0) { continue; }
			RLib.AddEx(m_OperationList, i);
			if(SingletonMonoBehaviour<GlobalParam>.I.s.operation == i)
			{
				//項目位置を保存(リストの初期位置に利用する
				select_no = m_OperationList.Count-1;
			}
		}
		//一覧最大数は含んでいるOperationの数
        m_Force.operationList.Setup( 0, OnOperationListUpdate );
        m_Force.operationList.SetAnimation(eUIAnimation.MOVE_LEFT_IN,eUIAnimation.MOVE_LEFT_OUT);
        m_Force.operationList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_OPERATION);
        m_Force.operationList.StartAnimation(false);
        m_Force.operationList.SetListMaxToInitPos(m_OperationList.Count, false);
        m_Force.operationList.SetSelectPosToScroll(select_no, true);
	}
	
	// 技能一覧の選択している技能を取得する
	private OperationLabel GetOperationListSelect()
	{
        int idx = m_Force.operationList.GetSelectPosition();
        // Out-of-range positions yield NONE, which the A handler would store in s.operation.
        if (idx < 0 || idx >= m_OperationList.Count) { return OperationLabel.NONE; }
		return m_OperationList[idx];
	}
	
	private void OnOperationListUpdate(int _index, int _selectPos, Component _item)
	{
        UIScrollList_ChildBase item = (object)_item as UIScrollList_ChildBase;
        // Cleared first so rows past the end of m_OperationList stay blank.
        item.AllDisable();
        if (m_OperationList.Count <= 0) { return; }
        if (_index < 0 || _index >= m_OperationList.Count) { return; }

		var label = m_OperationList[_index];
		var data = ExcelDBController.GetData(label);
		item.selectImage.SetActive(_selectPos == _index);
		if(_selectPos == _index) {
		    m_Force.operationInfo.StartAnimation(); 
			m_Force.operationInfo.SetParam(label);
		}
		
		//OperationNameを使用するLv判定
		int lv = SingletonMonoBehaviour<GlobalParam>.I.GetOperationLv(label);
		if(lv == 1) { WrappingText.SetLanguageText(item.txtName, data.OperationNameI); }
		if(lv == 2) { WrappingText.SetLanguageText(item.txtName, data.OperationNameII); }
		if(lv == 3) { WrappingText.SetLanguageText(item.txtName, data.OperationNameIII); }
        WrappingImage.SetIcon(item.iconImage, BaseIconLabel.COMMON_OPERATION);
		// Only the row matching s.operation gets the check icon at full alpha.
		if(SingletonMonoBehaviour<GlobalParam>.I.s.operation == label) 
		{
			WrappingImage.SetIcon(item.object01Icon, BaseIconLabel.COMMON_CHECK);
			RLib.SetAlpha(item.object01Icon, 1f);
		}
	}

	#endregion
	
	#region 編成[上画面選択]
	// トップメニュー構築
	private void SceneAwake_Top()
	{
		// The top group is the only one with a sequence-start callback, which makes TOP the first
		// phase of the sequence.
		RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top);
	}

	// ワールドマップシーケンス開始
	private IEnumerator SeqStart_Top()
	{
		// The sub-menu cursor goes back to the first entry on every sequence start.
		m_SelectMenu = 0;
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FORMATION);
		SetPhase((int)ePhase.TOP);		
		// The main menu is refreshed with false here, and PhaseEnd_Top calls it with true on the
		// way out.
		m_Top.UpdateMainMenu(false);
		UpdateSubMenu_Top();
		// The sub-menu is positioned from m_Top.selectCommandMenu before it animates in.
		m_Top.commandMenu.SetSubCommandPos(m_Top.selectCommandMenu);
		m_Top.commandMenu.StartSubAnimation(4);
		// キーアナウンス
		KeyAnnounceUpdate();
		yield break;
	}

	// フェーズの終了処理
	private void PhaseEnd_Top()
	{
		m_Top.commandMenu.EndSubAnimation(4);
		m_Top.UpdateMainMenu(true);
		Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu, false);
	}

	// キーアナウンスの更新
	private void PhaseKeyAnnounceUpdate_Top()
	{
		if (GetPhase() == (int)ePhase.TOP)
		{
			bool isOperation = true;
			// Confirm is greyed for entry 1 while StageStory is either of the two listed stages or
			// there are no candidates. It is greyed for entry 2 under the same stages or when the
			// party has only unique units; entries 0 and 3 are always enabled.
			if(m_SelectMenu == 1) 
			{
                if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01) { isOperation = false; }
                if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01) { isOperation = false; }
                if (SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count <= 0) { isOperation = false; }
            }
			if(m_SelectMenu == 2) 
			{
                if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01) { isOperation = false; }
                if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01) { isOperation = false; }

                var PlayerNum = SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum();
                var TrainingJoinUnitNum = SingletonMonoBehaviour<GlobalParam>.I.GetUniqueUnitNum();
                if (PlayerNum == TrainingJoinUnitNum) { isOperation = false; }
            }
			// 表示情報を設定
			//決定
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, isOperation);
			//もどる
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			//メッセージ
			if(m_SelectMenu == 0) 
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_OPERATION);
			}
			if(m_SelectMenu == 1) 
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_CHARA_ADD);
			}
			if(m_SelectMenu == 2) 
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_CHARA_DEL);
			}
			if(m_SelectMenu == 3) 
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FORMATION_CHARA_SORT);
			}
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// サブメニューの更新処理
	private void UpdateSubMenu_Top()
	{
		//編集制限
		bool isOperationTraining = true;
		// Computes the same enable rules as the announce, here for drawing the recruit and dismiss
		// entries.
		if(SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count <= 0) { isOperationTraining = false; }
		bool isOperationList = true;
		
		var PlayerNum = SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum();
		var TrainingJoinUnitNum = SingletonMonoBehaviour<GlobalParam>.I.GetUniqueUnitNum();
		
		if(PlayerNum == TrainingJoinUnitNum) { isOperationList = false; }
        if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01)
		{
			isOperationTraining=false;
			isOperationList = false;
		}
        if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01)
		{
			isOperationTraining=false;
			isOperationList = false;
		}

		// 表示情報を設定
		//編成へ
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 0, SystemTextLabel.TXT_COMMAND_FORMATION_OPERATION, true, true, false, false, 0);
		//なかま加入
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 1, SystemTextLabel.TXT_COMMAND_FORMATION_CHARA_ADD, isOperationTraining, true, false, false, 0);
		//なかま解散
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 2, SystemTextLabel.TXT_COMMAND_FORMATION_CHARA_DEL, isOperationList, true, false, false, 0);
		//なかま並び替え
		m_Top.commandMenu.SetSubParam(m_SelectMenu, 3, SystemTextLabel.TXT_COMMAND_FORMATION_CHARA_SORT, true, true, false, false, 0);
	}

	// フェーズの更新処理
	private bool PhaseUpdate_Top()
	{
		if (GetPhase() == (int)ePhase.TOP)
		{
			// 言語コンフィグ変更
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) { return true; }
				
			// カーソル移動
			int befSelect = m_SelectMenu;
			// Wraps within 0 to 3; for example, U at entry 0 moves to entry 3.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) { m_SelectMenu -= 1; }
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) { m_SelectMenu += 1; }
			if (m_SelectMenu < 0) { m_SelectMenu = 3; }
			if (m_SelectMenu > 3) { m_SelectMenu = 0; }
			if (befSelect != m_SelectMenu)
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
				UpdateSubMenu_Top();
				KeyAnnounceUpdate();
				// A cursor move ends the frame, so an A press in the same frame is ignored.
				return true;
			}

			// 決定
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				// Each entry repeats its own enable checks; a disabled entry swallows A without
				// sound or phase change.
				if (m_SelectMenu == 0) { 
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
					PhaseStart_Operation();
				}
				if (m_SelectMenu == 1) { 
				
					if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01) { return true; }
					if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01) { return true; }
					if (SingletonMonoBehaviour<GlobalParam>.I.CharaAddList.Count <= 0) { return true; }
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK); 
					PhaseStart_CharaAdd();
				}
				if (m_SelectMenu == 2) { 

					if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01) { return true; }
					if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01) { return true; }

					var PlayerNum = SingletonMonoBehaviour<GlobalParam>.I.GetPlayerNum();
					var TrainingJoinUnitNum = SingletonMonoBehaviour<GlobalParam>.I.GetUniqueUnitNum();
					
					if (PlayerNum == TrainingJoinUnitNum) { return true; }
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK); 
					PhaseStart_CharaDel();
				}
				if (m_SelectMenu == 3) { 
					SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK); 
					PhaseStart_CharaSort();
				}
				return true;
			}
			
			// とじる
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
				// PhaseEnd_Top asks the sequence controller to go back to the Menu sequence, and
				// the phase is then parked at END.
				PhaseEnd_Top();
                SetPhase((int)ePhase.END);
				return true;
			}
			return true;
		}
		return false;
	}
	#endregion
}
