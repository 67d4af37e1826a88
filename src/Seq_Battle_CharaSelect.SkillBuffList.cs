/*
 * Runs the step where, after a clock-advancing or clock-rewinding skill is picked, the player
 * chooses one of the active character's turn-counted statuses to act on, and builds the key guide
 * for the skill phases. PhaseStart_SkillBuffList enters SKILL_LEN, stores the direction in
 * m_SkillBuffDirect and fills the list. PhaseUpdate_SkillBuffList then reads pad input every
 * frame. CheckClockSpinning is the one gate used by both the A-key guide and the confirm handler.
 * On confirm, the chosen status and SKILL function are handed over through GlobalParam before the
 * battle sequence is switched to Func.
 */
using lorriMex;
using System;

/// <summary>
/// バトルのキャラ選択シーケンス。
/// キャラ選択・行動開始操作
/// </summary>
public partial class Seq_Battle_CharaSelect : SeqBase
{
    /// <summary>
    /// 選択している時計の情報を取得
    /// </summary>
    CharaStatusInfo GetSkillBuffListSelect()
    {
        // The scroll position indexes m_BuffList directly, so the list rows must stay in
        // m_BuffList order; an empty list or a negative position gives null instead of throwing.
        int pos = m_UIMain.scrollList2.GetSelectPosition();
        if (pos < 0 || pos >= m_BuffList.Count)
        {
            return null;
        }
        return m_BuffList[pos];
    }

    //-----------------------------------------------------
    // スキルからの時計選択
    //-----------------------------------------------------

    void SceneAwake_SkillBuffList()
    {
        // Both handlers check the phase themselves, so they only act while the phase is SKILL_LEN.
        RegistPhase(null, PhaseKeyAnnounceUpdate_SkillBuffList, PhaseUpdate_SkillBuffList, null);
    }
    void PhaseKeyAnnounceUpdate_SkillBuffList()
    {
        if (GetPhase() == (int)ePhase.SKILL_LEN)
        {
            CharaStatusInfo info = GetSkillBuffListSelect();
            // This uses the same check as the confirm handler, so A is shown disabled exactly when
            // pressing it would be ignored.
            bool flag = CheckClockSpinning(info, m_SkillBuffDirect);

            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, flag);
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    /// <summary>
    /// 時計が動かせるか確認
    /// </summary>
    bool CheckClockSpinning(CharaStatusInfo pStateInfo, int direct)
    {
        // Rejects, in order: no selection, a status not counted in turns, a status whose
        // ClockSpinningMax is -1, rewinding at turn 0, and advancing at or past the maximum. For
        // example, with max 3 and Turn 3, direct 1 fails and direct -1 passes. A direct of 0 skips
        // both range checks.
        if(pStateInfo == null)
        {
            return false;
        }
        if(pStateInfo.TType != eTurnType.TURN)
        {
            return false;
        }

        // The table row is looked up by the status label and used without a null check.
        State data = ExcelDBController.GetData(pStateInfo.label);
        if (data.ClockSpinningMax == -1)
        {
            return false;
        }
        if (direct < 0 && pStateInfo.Turn == 0)
        {
            return false;
        }
        if (direct > 0  && pStateInfo.Turn >= data.ClockSpinningMax)
        {
            return false;
        }
        return true;
    }

    void PhaseStart_SkillBuffList()
    {
        SetPhase((int)ePhase.SKILL_LEN);

        //時計の進退について
        m_SkillBuffDirect = 0;
        // Any skill other than these two leaves the direction at 0, which CheckClockSpinning does
        // not range-check.
        SkillLabel label = GetSkillListSelect();
        if (label == SkillLabel.SKILL_335_CLOCKER_INCREMENT)    m_SkillBuffDirect = 1;
        if (label == SkillLabel.SKILL_336_CLOCKER_DECREMENT)    m_SkillBuffDirect = -1;

        // The list is filled before the key guide is refreshed, so the first announce already sees
        // a valid selection.
        InitializeSkillBuffList();
        m_UIMain.charaInfoL.SetParam(m_Active, 0, 0);
        m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, m_Active, true);
        KeyAnnounceUpdate();
    }


    /// <summary>
    /// 更新
    /// </summary>
    bool PhaseUpdate_SkillBuffList()
    {
        // Returns true on every frame in SKILL_LEN, even with no input, and false in any other
        // phase.
        if (GetPhase() == (int)ePhase.SKILL_LEN)
        {
            // While the list reports it cannot update, the frame is consumed without reading any
            // further input.
            if (m_UIMain.scrollList2.GetUpdateEnable() == false)
            {
                return true;
            }
            if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() == true)
            {
                return true;
            }

            //上下移動
            if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
            {
                // Press decides whether the branch is entered, and Repeat decides the step. If
                // both repeat, D wins because it is checked last. Sound and guide refresh happen
                // only when AddSelectPos reports that the selection moved.
                int dir = 0;
                if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))    dir = -1;
                if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))    dir = 1;
                if (dir != 0 && m_UIMain.scrollList2.AddSelectPos(dir, true)) {
                    SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);	//選択移動音
                    KeyAnnounceUpdate();
                }
                return true;
            }
            //左右移動
            if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
            {
                int dir = 0;
                if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))    dir = -1;
                if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))    dir = 1;
                // Left and right page through the list six rows at a time.
                if (dir != 0 && m_UIMain.scrollList2.AddPagePos(dir, 6, true)) {
                    SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);	//ページ
                    KeyAnnounceUpdate();
                }
                return true;
            }
            //情報切替
            if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y))
            {
                // The info page follows the character under the map cursor, not the list
                // selection, and nothing happens when the cursor is on an empty cell.
                CharaInfo chara = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
                if (chara != null)
                {
                    SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage++;
                    // The page cycles 0, 1, 2, then wraps to -1. For example, 2 becomes 3, which
                    // is reset to -1, and the next press gives 0.
                    if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3)     SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1;
                    SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
                    m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, chara, true);
                }
                return true;
            }

            //決定
            if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
            {
                CharaStatusInfo info = GetSkillBuffListSelect();
                // Confirm is refused silently when the clock cannot move, matching the disabled A
                // entry in the guide.
                if (!CheckClockSpinning(info, m_SkillBuffDirect))
                {
                    return true;
                }

                SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);	//決定音
                // All the list and info UI animations are ended before the sequence is left.
                m_UIMain.scrollList2.EndAnimation();
                m_UIMain.operationInfo_BuffList.EndAnimation();
                m_Battle.ResetOutlineColor();
                m_UIMain.charaInfoL.EndAnimation();
                m_UIMain.charaInfoSub.EndAnimation();
                SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

                SingletonMonoBehaviour<GlobalParam>.I.BattleFunc = eBattleFunc.SKILL;
                // This reads the same row as info above, since the selection cannot change in
                // between.
                SingletonMonoBehaviour<GlobalParam>.I.BattleTimeStatus = GetSkillBuffListSelect();

                //参照先更新
                m_Battle.InitializeDamageTest(m_Active);

                //カーソル点滅停止
                m_Battle.SelectBlinkStop();
                
                //戻り先座標がずれているときは、移動させない
                if (m_Active.s.PosX != m_Active.s.BackX || m_Active.s.PosY != m_Active.s.BackY) {
                    // Movement is marked as not done when the current position differs from the
                    // stored return position.
                    m_Active.s.FuncMove = false;
                }
                // The action sequence is queued before this sequence leaves through
                // END.
                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Func);

                //降りる
                SetPhase((int)ePhase.END);

                return true;
            }
            //キャンセル
            if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
            {
                // Only the list and the operation info are closed here; the character info panels
                // stay up for the target phase.
                SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);	//キャンセル音
                m_UIMain.scrollList2.EndAnimation();
                m_UIMain.operationInfo_BuffList.EndAnimation();
                // Cancel goes back to target selection (SKILL) rather than to the skill list,
                // and it restores the skill cursor.
                SetPhase((int)ePhase.SKILL);

                CslSet_Skill();
                KeyAnnounceUpdate();
                return true;
            }
            return true;
        }
        // False tells the caller this handler did nothing because the phase is not SKILL_LEN.
        return false;
    }

    //-----------------------------------------------------
    // スキルコマンドでの制御
    //-----------------------------------------------------

    void SceneAwake_Skill()
    {
        // Both handlers branch on the phase themselves, so one registration serves several skill
        // phases.
        RegistPhase(null, PhaseKeyAnnounceUpdate_Skill, PhaseUpdate_Skill, null);
    }
    void PhaseKeyAnnounceUpdate_Skill()
    {
        //スキル選択
        if (GetPhase() == (int)ePhase.SKILL_LIST)
        {
            // The flag only sets whether A is enabled; both list types still show an A entry.
            bool flag = true;
            SkillLabel label = GetSkillListSelect();
            // List type 0 requires the active character to be able to use the skill now. Any other
            // type requires an active-skill entry on m_MenuChara and excludes skills flagged
            // AINotUse.
            if (m_SkillListType == 0)
            {
                if (m_Active.UseSkillCheck(label) == false)         flag = false;
            }
            else
            {
                if (m_MenuChara.GetActiveSkillInfo(label) == null)  flag = false;
                if (ExcelDBController.GetData(label).AINotUse)      flag = false;
            }
            if (m_SkillListType == 0)
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, flag);
            }
            // Type 1 relabels A as modify and shows the on/off message instead of the AI-skill
            // key. A type other than 0 or 1 gets no A entry at all.
            if (m_SkillListType == 1)
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_MODIFY, flag);
            }
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT, true);

            // Y is enabled only when the selected label is nonzero.
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, (int)label != 0);
            if (m_SkillListType == 0)
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.P, KeyTextLabel.KEY_AI_SKILL, true);
            }
            if (m_SkillListType == 1)
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SKILL_ONOFF);
            }
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }

        //スキルソート
        if (GetPhase() == (int)ePhase.SKILL_SORT)
        {
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);
            SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }
        
        // Target selection and SKILL_LEN_TIME share one guide; only the target-switch entry below
        // is limited to SKILL.
        if (GetPhase() == (int)ePhase.SKILL || GetPhase() == (int)ePhase.SKILL_LEN_TIME)
        {
            CharaInfo chara = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            // A's enabled state comes from CheckCursolOK_Skill_2nd, evaluated at the current
            // cursor.
            SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, CheckCursolOK_Skill_2nd());

            // Y means info change when no damage preview is shown, and correction effects when it
            // is. For the first meaning, a character must be under the cursor.
            if (m_UIMain.damageTestL.IsView() == false && chara != null)
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);
            }
            if (m_UIMain.damageTestL.IsView())
            {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_CORRECTION_EFFECTS, m_BonusWindowView);
            }
            //キーガイドに補正変更練習足すかどうか確認
            bool flagTrainingAdd = true;
            // The extra X entry needs all three: the preview visible, at least one defence icon on
            // either side, and the bonus window open.
            if (m_UIMain.damageTestL.IsView() == false) {
                flagTrainingAdd = false;
            }
            if (m_UIMain.damageTestL.GetDefIconNum() <= 0 && m_UIMain.damageTestR.GetDefIconNum() <= 0) {
                flagTrainingAdd = false;
            }
            if (m_BonusWindowView == false) {
                flagTrainingAdd = false;
            }
            if (flagTrainingAdd) {
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_INFO_CHANGE, true);
            }

            //スキルの効果対象追加
            if (GetPhase() == (int)ePhase.SKILL) {
                bool flagTargetChange = false;
                // Switching is offered when there is at least one candidate and no target is fixed
                // yet (m_SkillTargetNo -1), or when there are two or more candidates.
                if (m_SkillTargetNo == -1 && m_SkillTargetList.Count > 0)           flagTargetChange = true;
                if (m_SkillTargetList.Count > 1)                                    flagTargetChange = true;
                SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.L1, eKeyConfig.R1, KeyTextLabel.KEY_TARGET, flagTargetChange);
            }

            //マップ選択部分を呼び出し
            m_Battle.PhaseKeyAnnounceUpdate_Map();
            //マップカーソル移動部分を呼び出し
            m_Battle.PhaseKeyAnnounceUpdate_Stick(true, false);
        }
    }
}
