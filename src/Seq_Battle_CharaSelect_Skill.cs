/*
 * Handles one frame of input for choosing and aiming a skill during battle character selection,
 * branching on the current phase. The skill list (SKILL_LIST) can open sorting (SKILL_SORT) or
 * move to SKILL. SKILL is a one-frame setup that resets target state and moves straight to
 * first-target input (SKILL_LEN). Skills whose function targets both a character and the ground
 * add a second aiming step (SKILL_LEN_2ND). Confirming a final target sets
 * GlobalParam.I.BattleFunc to SKILL, switches the battle sequence to eBattleState.Func and parks
 * the local phase at MAX. Cursor, camera, GlobalParam state and the m_UIMain panels are shared
 * across all branches, and each handled input returns true so the caller stops routing the frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

public partial class Seq_Battle_CharaSelect : SeqBase
{
    /// <summary>
    /// Runs one frame of the skill-command phases (SKILL_LIST skill list, SKILL_SORT sort, SKILL range setup, SKILL_LEN first
    /// target, SKILL_LEN_2ND second target). Returns true when this method handled the frame, false when the
    /// current phase belongs to another handler.
    /// </summary>
    bool PhaseUpdate_Skill()
    {
        //----------
        //スキル選択
        //----------
        if (GetPhase() == (int)ePhase.SKILL_LIST)
        {
            // While the scroll list reports updates disabled, the frame is consumed before any
            // input is read, so no other key in this phase can act and the caller sees the frame
            // as handled.
            if (m_UIMain.scrollList1.GetUpdateEnable() == false)
            {
                return true;
            }

            // A true result from the language-change check also consumes the frame ahead of all
            // list input, so the list never moves on the same frame.
            if (GameSystem.I.FuncLaungageChange() == true)
            {
                return true;
            }

            // Press gates the branch and Repeat decides the step, so holding up or down consumes
            // every frame even when neither repeat fires and d stays 0. If both repeat on one
            // frame, down wins because it is checked last.
            if (GameSystem.I.GetPad_Press(rPad.U) == true || GameSystem.I.GetPad_Press(rPad.D) == true)
            {
                int d = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.U) == true)
                {
                    d = -1;
                }
                if (GameSystem.I.GetPad_Repeat(rPad.D) == true)
                {
                    d = 1;
                }
                if (d != 0)
                {
                    // The sound and key-announcement refresh run only when AddSelectPos returns
                    // true; a false result still consumes the frame silently.
                    if (m_UIMain.scrollList1.AddSelectPos(d, true) == true)
                    {
                        SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
                        //リスト系、ボタン更新する
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }

            // Left and right page the list with the same press-then-repeat scheme, passing 6 to
            // AddPagePos; a simultaneous right repeat overrides left.
            if (GameSystem.I.GetPad_Press(rPad.L) == true || GameSystem.I.GetPad_Press(rPad.R) == true)
            {
                int d = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.L) == true)
                {
                    d = -1;
                }
                if (GameSystem.I.GetPad_Repeat(rPad.R) == true)
                {
                    d = 1;
                }
                if (d != 0)
                {
                    if (m_UIMain.scrollList1.AddPagePos(d, 6, true) == true)
                    {
                        SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
                        //リスト系、ボタン更新する
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }


            // L2 and R2 step the category index with wrap-around. With 4 categories, L2 at index 0
            // gives -1, which wraps to 3, and R2 at index 3 gives 4, which wraps to 0. Pressing
            // both on one frame cancels out, so work equals m_SkillCategory and the input falls
            // through to the checks below.
            int work = m_SkillCategory;
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.L2) == true)
            {
                work--;
            }
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.R2) == true)
            {
                work++;
            }
            if (work != m_SkillCategory)
            {
                if (work < 0)
                {
                    work = m_SkillCategoryList.Count - 1;
                }
                if (work >= m_SkillCategoryList.Count)
                {
                    work = 0;
                }
                // SetSkillListCategory receives the already wrapped index, so it only ever sees a
                // value in 0..Count-1 when the list is non-empty.
                SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
                SetSkillListCategory(work);

                //リスト系、ボタン更新する
                KeyAnnounceUpdate();
                return true;
            }

            // X opens the sort list (phase SKILL_SORT), which comes back to phase SKILL_LIST on either exit.
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.X) == true)
            {
                SoundManager.I.PlaySE((int)DF.SE_OK);
                //ソート
                InitializeSkillSortList();
                SetPhase((int)ePhase.SKILL_SORT);

                //リスト系、ボタン更新する
                KeyAnnounceUpdate();
                return true;
            }

            // Y flips the info page between 0 and 1 through 1 - m_SkillPage, then redraws the sub
            // panel for the selected skill. An empty selection (SkillLabel.NONE) is swallowed with
            // no sound.
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y) == true)
            {
                var skillLabel = GetSkillListSelect();
                if(skillLabel == SkillLabel.NONE)
                {
                    return true;
                }
                SoundManager.I.PlaySE((int)DF.SE_OK);
                m_SkillPage = 1 - m_SkillPage;
                m_UIMain.skillInfoSub.SetParam(m_Active, skillLabel, m_SkillPage, -1);
                return true;
            }

            // Start only switches normal mode (type 0) into the AI-setting list (type 1), where A
            // toggles AISetting instead of choosing a skill; leaving type 1 goes through B.
            if (m_SkillListType == 0 && GameSystem.I.GetPad_Trigger(rPad.Start) == true)
            {
                SoundManager.I.PlaySE((int)DF.SE_OK);
                m_SkillListType = 1;
                m_UIMain.scrollList1.Redraw();

                //リスト系、ボタン更新する
                KeyAnnounceUpdate();
                return true;
            }

            // In normal mode A proceeds only when UseSkillCheck accepts the skill; a refusal is
            // swallowed without sound. On success the list panels close and the phase becomes
            // SKILL, which is processed on the next frame.
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true)
            {
                var skillLabel = GetSkillListSelect();
                if (m_SkillListType == 0)
                {
                    if (m_Active.UseSkillCheck(skillLabel) == false)
                    {
                        return true;
                    }
                    SoundManager.I.PlaySE((int)DF.SE_OK);
                    m_UIMain.scrollList1.EndAnimation();
                    m_UIMain.skillInfoSub.EndAnimation();
                    SetPhase((int)ePhase.SKILL);
                }
                else
                {
                    // In AI mode A toggles the AISetting flag of the active skill entry. It is
                    // skipped when the character has no such entry or when the database row marks
                    // the skill as AINotUse.
                    var skillInfo = m_Active.GetActiveSkillInfo(skillLabel);
                    if(skillInfo == null)
                    {
                        return true;
                    }
                    var skillInfo2 = ExcelDBController.GetData(skillLabel);
                    if (skillInfo2.AINotUse == true)
                    {
                        return true;
                    }
                    SoundManager.I.PlaySE((int)DF.SE_OK);
                    skillInfo.AISetting = !skillInfo.AISetting;
                    m_UIMain.scrollList1.Redraw();
                }
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) == true)
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
                // B in normal mode leaves the skill command and returns the cursor to character
                // select (phase COMMAND). In AI mode it only returns to normal mode.
                if (m_SkillListType == 0)
                {
                    m_Battle.ResetCanvasFont();
                    m_UIMain.scrollList1.EndAnimation();
                    m_UIMain.skillInfoSub.EndAnimation();

                    // The command is set to eCharaCommand.MAX before the phase returns to COMMAND,
                    // and CslSet_CharaSelect(true, true) then positions the cursor for character
                    // selection.
                    SetCommand(eCharaCommand.MAX);
                    SetPhase((int)ePhase.COMMAND);
                    CslSet_CharaSelect(true, true);
                }
                else
                {
                    // Leaving AI mode only resets the list type and redraws it; the phase stays
                    // SKILL_LIST.
                    m_SkillListType = 0;
                    m_UIMain.scrollList1.Redraw();
                }

                //リスト系、ボタン更新する
                KeyAnnounceUpdate();
                return true;
            }
        }
        //----------
        //スキルソート
        //----------
        if (GetPhase() == (int)ePhase.SKILL_SORT)
        {
            if (GameSystem.I.FuncLaungageChange() == true)
            {
                return true;
            }
            // SkillSortListUpdate gets three callbacks: the first refreshes key announcements and
            // the other two both return the phase to SKILL_LIST. The sort phase returns true on
            // every frame, so no other skill input runs while it is open.
            SkillSortListUpdate
                (
                    () =>
                    {
                        //リスト系、ボタン更新する
                        KeyAnnounceUpdate();
                    },
                    () =>
                    {
                        SetPhase((int)ePhase.SKILL_LIST);
                    },
                    () =>
                    {
                        SetPhase((int)ePhase.SKILL_LIST);
                    }
                );
            return true;
        }
        //----------
        //スキル範囲選択開始
        //----------
        if (GetPhase() == (int)ePhase.SKILL)
        {
            // Clears all target state first: index -1 means no target is picked yet, and the
            // second-step map is dropped so nothing from an earlier aim carries over.
            m_SkillTarget = Vector2Int.zero;
            m_SkillTargetNo = -1;
            m_SkillTargetList.Clear();
            GlobalParam.I.BattleTarget2ndMap = null;

            // SetCslSkillLenNear runs before SetCslSkillLenBest, and both finish before the range
            // search below.
            SetCslSkillLenNear();
            SetCslSkillLenBest();
            m_UIMain.SetOrderListLRActive(false);

            //移動込みの射程を反映させるため移動完了を待つ
            SetPhase((int)ePhase.SKILL_LEN);

            //Active,自分の現在位置、射程範囲を考慮し、道の探索を行う
            CslSet_Skill();
            // m_SkillTargetNo is passed as it stands after the calls above, so any index they
            // leave, or -1, decides the first highlighted target.
            SetSkillRangeTargetCsl(m_SkillTargetNo);
            DrawPreviewWindow_Skill();

            //右下に命令変更できる旨を表示させる
            KeyAnnounceUpdate();
            return true;
        }
        //----------
        //移動終了入力待ち
        //----------
        if (GetPhase() == (int)ePhase.SKILL_LEN)
        {
            // When the camera moves the cursor, the sound plays only if the map position is not
            // Vector3.zero. The target list is then rebuilt from scratch with index -1, so L1/R1
            // cycling starts over after any cursor move.
            if (m_Battle.CameraMove() == true)
            {
                if (m_Battle.GetMapPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY) != Vector3.zero)
                {
                    SoundManager.I.PlaySE((int)DF.SE_MAP_CSL);
                }

                m_SkillTarget = Vector2Int.zero;
                m_SkillTargetNo = -1;
                m_SkillTargetList.Clear();
                CslSet_Skill();
                SetSkillRangeTargetCsl(m_SkillTargetNo);
                DrawPreviewWindow_Skill();

                //右下に命令変更できる旨を表示させる
                KeyAnnounceUpdate();
                return true;
            }

            // L1/R1 cycle through targets only when the list is non-empty; otherwise they fall
            // through unhandled. With 3 targets and index -1, L1 gives 0 then -1, which wraps to
            // 2, while R1 gives 0 then 1. From index 2, R1 gives 3, which wraps to 0. Pressing
            // both on one frame from index 1 lands back on 1, so nothing changes.
            if (m_SkillTargetList.Count > 0)
            {
                int backNo = m_SkillTargetNo;

                if (GameSystem.I.GetPad_Trigger(eKeyConfig.L1) == true)
                {
                    if (backNo == -1)
                    {
                        //リストの先頭から後ろに回る
                        backNo = 0;
                    }
                    backNo--;
                    if (backNo < 0)
                    {
                        backNo = m_SkillTargetList.Count - 1;
                    }
                }
                if (GameSystem.I.GetPad_Trigger(eKeyConfig.R1) == true)
                {
                    if (backNo == -1)
                    {
                        //リストの末尾から前に回る
                        backNo = 0;
                    }
                    backNo++;
                    if (backNo >= m_SkillTargetList.Count)
                    {
                        backNo = 0;
                    }
                }

                if (backNo != m_SkillTargetNo)
                {
                    // The preview character and position are cleared before retargeting. The sound
                    // plays only when SetSkillRangeTargetCsl returns true, but the preview and key
                    // announcements are refreshed either way.
                    m_DrawPreviewChara = null;
                    m_DrawPreviewPos = Vector2Int.zero;
                    if (SetSkillRangeTargetCsl(backNo) == true)
                    {
                        SoundManager.I.PlaySE((int)DF.SE_MAP_CSL);
                    }
                    DrawPreviewWindow_Skill();

                    //右下に命令変更できる旨を表示させる
                    KeyAnnounceUpdate();
                    return true;
                }
            }
            //--------
            //カメラ操作
            //--------
            if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet() == true)
            {
                KeyAnnounceUpdate();
                return true;
            }

            //味方、敵の足染め
            //デバック用の操作はマップの外でも可能
            if (m_Battle.Update_LeftStick() == true)
            {
                SoundManager.I.PlaySE((int)DF.SE_OK);
                Scene_Battle_Behaviour.R.uiMain.SetOrderListLRActive(false);
                Scene_Battle_Behaviour.R.battle.SelectBlinkStop();

                var chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                if (m_UIMain.damageTestL.IsView() == false)
                {
                    m_BuffListLeft = true;
                    m_UIMain.buffListL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
                    m_UIMain.buffListL.StartAnimation();
                    m_UIMain.buffListL.Initialize(chara, m_UIMain.charaInfoSub, true,
                        () =>
                        {
                            //リスト系、ボタン更新する
                            KeyAnnounceUpdate();
                        },
                        () =>
                        {
                            EndBuffList_Skill1();
                        }
                    );
                }
                else
                {
                    m_BuffListLeft = false;
                    m_UIMain.buffListR.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
                    m_UIMain.buffListR.StartAnimation();
                    m_UIMain.buffListR.Initialize(chara, m_UIMain.charaInfoSub, false,
                        () =>
                        {
                            //リスト系、ボタン更新する
                            KeyAnnounceUpdate();
                        },
                        () =>
                        {
                            EndBuffList_Skill1();
                        }
                    );
                }
                // BUFF_LIST matches no branch in this method, so frames in that phase return false
                // here.
                SetPhase((int)ePhase.BUFF_LIST);

                //リスト系、ボタン更新する
                KeyAnnounceUpdate();
                return true;
            }
            //RightStick
            if (m_Battle.Update_RightStick() == true)
            {
                //右下に命令変更できる旨を表示させる
                KeyAnnounceUpdate();
                return true;
            }

            //character　情報
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y) == true)
            {
                if (m_UIMain.damageTestL.IsView() == false)
                {
                    CharaInfo chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                    if (chara == null)
                    {
                        return true;
                    }
                    //
                    GlobalParam.I.CharaInfoPage++;
                    if (GlobalParam.I.CharaInfoPage >= 3)
                    {
                        GlobalParam.I.CharaInfoPage = -1;
                    }
                    SoundManager.I.PlaySE((int)DF.SE_OK);
                    m_UIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage, chara);
                    return true;
                }

                //ダメージテストバランス評価ボタン
                if (m_UIMain.damageTestL.IsView() == true && m_BonusWindowView == true)
                {
                    GlobalParam.I.s.DamageBonusView = 1 - GlobalParam.I.s.DamageBonusView;
                    SoundManager.I.PlaySE((int)DF.SE_OK);
                    var skillInfo = GetSkillListSelect();
                    m_UIMain.bonusWindow.SetParam(m_Active, m_Target, skillInfo);
                    return true;
                }

                // Any other Y press is consumed with no effect, so Y never reaches the B or A
                // checks.
                return true;
            }

            //ダメージテスト防御力表示変更
            //バランス評価ボタン
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.X) == true && m_BonusWindowView == true)
            {
                if (m_UIMain.damageTestL.IsView() == true)
                {
                    if (m_UIMain.damageTestL.GetDefIconNum() > 0 || m_UIMain.damageTestR.GetDefIconNum() > 0)
                    {
                        GlobalParam.I.s.DefListView = 1 - GlobalParam.I.s.DefListView;
                        SoundManager.I.PlaySE((int)DF.SE_OK);
                        if (m_UIMain.damageTestL.GetDefIconNum() > 0)
                        {
                            m_UIMain.damageTestL.SetDefChangeParam(GlobalParam.I.s.DefListView);
                        }
                        if (m_UIMain.damageTestR.GetDefIconNum() > 0)
                        {
                            m_UIMain.damageTestR.SetDefChangeParam(GlobalParam.I.s.DefListView);
                        }
                        return true;
                    }
                }
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) == true)
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
                // Cancelling in the first aiming step hides the arrow line and outline colours
                // before the cursor, camera and info panels are reset to the active character.
                Scene_Battle_Behaviour.R.arrowLine.HidePoint();
                m_Battle.ResetOutlineColor();

                //Y以外の操作でカーソルがActiveから離れた時はActiveに戻す
                GlobalParam.I.s.CslX = m_Active.s.PosX;
                GlobalParam.I.s.CslY = m_Active.s.PosY;
                Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                Scene_Battle_Behaviour.R.mapCamera.SetAttach(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                m_UIMain.charaInfoL.SetParam(m_Active, 0, 0);
                m_UIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage, m_Active, false);

                // Restarts the battle info and the scroll list and skill info panels, whose
                // EndAnimation ran when the skill was chosen in SKILL_LIST, then redraws the list.
                m_UIMain.battleInfo.StartAnimation();
                m_UIMain.battleInfo.SetParam(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY, GlobalParam.I.s.Turn, GlobalParam.I.turnLimit, GlobalParam.I.s.operation, false);
                m_UIMain.scrollList1.StartAnimation(false);
                m_UIMain.skillInfoSub.StartAnimation();
                m_UIMain.scrollList1.Redraw();

                //スキル選択へ
                SetPhase((int)ePhase.SKILL_LIST);
                HidePreviewWindow();
                // The damage test is re-initialised for the active character and select blinking
                // stops, so the list phase starts without any target-dependent display.
                m_Battle.InitializeDamageTest(m_Active);
                m_Battle.SelectBlinkStop();

                //右下に命令変更できる旨を表示させる
                KeyAnnounceUpdate();
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true)
            {
                // A does nothing until CheckCursolOK_Skill accepts the cursor position; a refusal
                // is swallowed with no sound.
                if (CheckCursolOK_Skill() == false)
                {
                    return true;
                }
                SoundManager.I.PlaySE((int)DF.SE_OK);
                Scene_Battle_Behaviour.R.arrowLine.HidePoint();

                var skillLabel = GetSkillListSelect();
                var skillInfo = m_Active.GetCharaSkillInfo(skillLabel);
                // The skill function is looked up by label and given the character's level for
                // that skill, and every branch below works from this configured m_SkillFunc.
                m_SkillFunc = GlobalParam.I.GetSkillFunc(skillLabel);
                m_SkillFunc.SetLv(skillInfo.GetLv());
                //バフ付与＆解除系はこちらを通る
                if (skillLabel == SkillLabel.SKILL_335_CLOCKER_INCREMENT || skillLabel == SkillLabel.SKILL_336_CLOCKER_DECREMENT)
                {
                    HidePreviewWindow();
                    PhaseStart_SkillBuffList();
                }
                else if (m_SkillFunc.GetType_TargetToCharaAndGround() == true)
                {
                    //二段階目の指定が必要
                    m_Active.InitLenSkill();
                    // For two-step skills the length is rebuilt with the function's min and max
                    // overrides and the range is anchored at the active character's position. The
                    // first-step cursor is saved in m_BackCslX/Y so B in SKILL_LEN_2ND can restore
                    // it.
                    m_Active.SetLenSkill(skillInfo, m_SkillFunc.GetOverride_LenMin(), m_SkillFunc.GetOverride_LenMax());
                    m_Active.SetRangeSkill(skillInfo, m_Active.s.PosX, m_Active.s.PosY);
                    //ブレイクスルーはActive位置を起点に射程が決定される
                    m_BackCslX = GlobalParam.I.s.CslX;
                    m_BackCslY = GlobalParam.I.s.CslY;
                    m_Battle.ResetOutlineColor();
                    HidePreviewWindow();
                    SetPhase((int)ePhase.SKILL_LEN_2ND);
                    CslSet_Skill();
                    DrawPreviewWindow_Skill();

                    //右下に命令変更できる旨を表示させる
                    KeyAnnounceUpdate();
                }
                else
                {
                    // Single-step skills close the fonts, outlines, preview and info panels before
                    // the hand-off below.
                    m_Battle.ResetCanvasFont();
                    m_Battle.ResetOutlineColor();
                    HidePreviewWindow();
                    m_UIMain.charaInfoL.EndAnimation();
                    m_UIMain.charaInfoSub.EndAnimation();
                    UIKeyAnnounce.I.EndAnimation();
                    // Single-step skills: closes the UI and hands off to the confirm sequence. The
                    // local phase is parked at MAX.
                    GlobalParam.I.BattleFunc = eBattleFunc.SKILL;

                    m_Battle.InitializeDamageTest(m_Active);
                    m_Battle.SelectBlinkStop();

                    //Active移動汚染チェック解除
                    if (m_Active.s.PosX != m_Active.s.BackX || m_Active.s.PosY != m_Active.s.BackY)
                    {
                        m_Active.s.FuncMove = false;
                    }

                    //スキル開始へ
                    Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Func);
                    SetPhase((int)ePhase.MAX);
                }

                return true;
            }
        }

        //----------
        //カーソル位置決定待ち(2段階目)
        //----------
        if (GetPhase() == (int)ePhase.SKILL_LEN_2ND)
        {
            // Unlike SKILL_LEN, a camera move in the second step only re-runs the range search and
            // preview; there is no target list or index to reset.
            if (m_Battle.CameraMove() == true)
            {
                //カーソルは場所が変わった時のみ移動音を鳴らす
                if (m_Battle.GetMapPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY) != Vector3.zero)
                {
                    SoundManager.I.PlaySE((int)DF.SE_MAP_CSL);
                }
                //敵、地形を把握
                CslSet_Skill();
                DrawPreviewWindow_Skill();

                KeyAnnounceUpdate();
                return true;
            }

            //--------
            //カメラ操作
            //--------
            if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet() == true)
            {
                KeyAnnounceUpdate();
                return true;
            }

            //味方、敵の足染め
            //デバック用の操作はマップの外でも可能
            if (m_Battle.Update_LeftStick() == true)
            {
                SoundManager.I.PlaySE((int)DF.SE_OK);
                Scene_Battle_Behaviour.R.uiMain.SetOrderListLRActive(false);
                Scene_Battle_Behaviour.R.battle.SelectBlinkStop();

                var chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                if (m_UIMain.damageTestL.IsView() == false)
                {
                    m_BuffListLeft = true;
                    m_UIMain.buffListL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
                    m_UIMain.buffListL.StartAnimation();
                    m_UIMain.buffListL.Initialize(chara, m_UIMain.charaInfoSub, true,
                        () =>
                        {
                            //リスト系、ボタン更新する
                            KeyAnnounceUpdate();
                        },
                        () =>
                        {
                            EndBuffList_Skill2();
                        }
                    );
                }
                else
                {
                    m_BuffListLeft = false;
                    m_UIMain.buffListR.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
                    m_UIMain.buffListR.StartAnimation();
                    m_UIMain.buffListR.Initialize(chara, m_UIMain.charaInfoSub, false,
                        () =>
                        {
                            //リスト系、ボタン更新する
                            KeyAnnounceUpdate();
                        },
                        () =>
                        {
                            EndBuffList_Skill2();
                        }
                    );
                }
                SetPhase((int)ePhase.BUFF_LIST);

                //リスト系、ボタン更新する
                KeyAnnounceUpdate();
                return true;
            }
            //RightStick
            if (m_Battle.Update_RightStick() == true)
            {
                //リスト系、ボタン更新する
                KeyAnnounceUpdate();
                return true;
            }

            //----------
            //character　情報
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y) == true && m_UIMain.damageTestL.IsView() == false)
            {
                CharaInfo chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                if (chara == null)
                {
                    return true;
                }
                //
                GlobalParam.I.CharaInfoPage++;
                if (GlobalParam.I.CharaInfoPage >= 3)
                {
                    GlobalParam.I.CharaInfoPage = -1;
                }
                SoundManager.I.PlaySE((int)DF.SE_OK);
                m_UIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage, chara);
                return true;
            }
            //----------
            //B　射程範囲内への複数選択終了
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B) == true)
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);

                // B restores the cursor saved on entry to phase SKILL_LEN_2ND and rebuilds the first-step
                // range. -99999 is passed for both length overrides instead of the skill
                // function's values used on entry.
                GlobalParam.I.s.CslX = m_BackCslX;
                GlobalParam.I.s.CslY = m_BackCslY;
                Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

                // The range is rebuilt from the active character's position before the phase
                // returns to SKILL_LEN, so the first-step search below works on fresh data.
                var skillLabel = GetSkillListSelect();
                var skillInfo = m_Active.GetCharaSkillInfo(skillLabel);
                m_Active.InitLenSkill();
                m_Active.SetLenSkill(skillInfo, -99999, -99999);
                m_Active.SetRangeSkill(skillInfo, m_Active.s.PosX, m_Active.s.PosY);

                SetPhase((int)ePhase.SKILL_LEN);
                CslSet_Skill();
                DrawPreviewWindow_Skill();

                //右下に命令変更できる旨を表示させる
                KeyAnnounceUpdate();
                return true;
            }

            //----------
            //A
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true)
            {
                // CheckCursolOK_Skill_2nd gates the second target; a refusal is swallowed. On
                // success the hand-off is the same as for single-step skills, and m_BackCslX/Y are
                // left as they are.
                if (CheckCursolOK_Skill_2nd() == false)
                {
                    return true;
                }
                SoundManager.I.PlaySE((int)DF.SE_OK);
                m_Battle.ResetCanvasFont();
                m_Battle.ResetOutlineColor();
                HidePreviewWindow();
                m_UIMain.charaInfoL.EndAnimation();
                m_UIMain.charaInfoSub.EndAnimation();
                UIKeyAnnounce.I.EndAnimation();
                GlobalParam.I.BattleFunc = eBattleFunc.SKILL;

                //Active移動汚染チェック解除
                if (m_Active.s.PosX != m_Active.s.BackX || m_Active.s.PosY != m_Active.s.BackY)
                {
                    m_Active.s.FuncMove = false;
                }
                // Here the damage test reset comes after the FuncMove check, the reverse of the
                // single-step branch; both calls still run before the sequence changes.
                m_Battle.InitializeDamageTest(m_Active);
                m_Battle.SelectBlinkStop();

                //スキル開始へ
                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Func);
                SetPhase((int)ePhase.MAX);

                return true;
            }
        }
        // Reached when no skill phase matches, including BUFF_LIST and MAX, and also when
        // SKILL_LIST, SKILL_LEN or SKILL_LEN_2ND received no input they handle this frame.
        return false;
    }
}
