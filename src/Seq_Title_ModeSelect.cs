/*
 * Runs the title screen's mode selection as a chain of phases: a choice between two stories, then
 * a list of four difficulties, then a yes/no confirmation dialog, and last the game setup and a
 * scene change. SeqStart builds the story panels, hides the difficulty canvas, waits for the
 * fade-in and then enters STORY_SELECT. PhaseUpdate reads pad input for the current phase and
 * moves between phases with SetPhase, while PhaseKeyAnnounceUpdate fills the on-screen key hints
 * for whichever phase is set. The three fields carry the choices from phase to phase until
 * GAME_INIT writes them into the global game state. In trial builds the story is fixed to index 1
 * and the left/right switch does nothing.
 */
using lorriMex;
using System.Collections;

public class Seq_Title_ModeSelect : SeqBase {
    /// <summary>
    /// Difficulty index in the range 0..3, one per list row. It is reset to 1 each time the list
    /// opens from story select, wraps at both ends, and is copied into GameMode in GAME_INIT.
    /// </summary>
    private int m_SelectDifficulty       = 1;
    /// <summary>
    /// Story index: 0 selects the DS story and the left panel, 1 selects the CS story and the right
    /// panel. Toggling with 1 - value keeps it at 0 or 1.
    /// </summary>
    private int m_SelectStory            = 0;
    /// <summary>
    /// Picks the route in GAME_INIT: false goes to the battle scene, true advances StageStory and
    /// goes to the world map. It is set to false whenever the confirmation dialog opens.
    /// </summary>
    private bool m_StartWorldMap         = false;

    /// <summary>
    /// Turns a phase number into its ePhase name. A number outside the enum comes back as its
    /// digits, because Enum.ToString returns the numeric text for undefined values.
    /// </summary>
    protected override string GetPhaseName(int no) {
        return ((ePhase)no).ToString();
    }

    /// <summary>
    /// Registers the start, key-hint, per-frame update and end handlers with the base sequence,
    /// then yields once.
    /// </summary>
    public override IEnumerator Senece_IAwake() {
        RegistPhase( SeqStart, PhaseKeyAnnounceUpdate, PhaseUpdate, SeqEnd);
        yield return null;
    }

    /// <summary>
    /// The phases are passed to SetPhase and GetPhase as ints, so their order fixes the numbers,
    /// from INIT = 0 to END = 5.
    /// </summary>
    private enum ePhase {
        INIT,
        STORY_SELECT,
        DIFFICULT,
        DIALOG,
        GAME_INIT,
        END,
    }

    private IEnumerator SeqStart() {
        Scene_Title_Behaviour.R.mode.StartFunc();
        // The phase is INIT while the panels animate in and the screen fades, and PhaseUpdate
        // handles no input in INIT. Selection starts only at STORY_SELECT, after the fade ends.
        SetPhase((int)ePhase.INIT);

        // The story resets to 0 on every start. A trial build forces 1, and the L/R handler
        // returns early in trial builds, so 1 stays selected.
        m_SelectStory = 0;
        if (SystemDefine.I.IsTrialVersion()) {
            m_SelectStory = 1;
        }

        Scene_Title_Behaviour.R.mode.storySelectDogCon.StartAnimation(eUIAnimation.MOVE_LEFT_IN);
        // Only the panel that matches the index is highlighted. For example, with m_SelectStory =
        // 1 the dog panel gets false and the cat panel gets true.
        Scene_Title_Behaviour.R.mode.storySelectDogCon.SetSelect(m_SelectStory == 0);
        Scene_Title_Behaviour.R.mode.storySelectDogCon.SetNameText(SystemTextLabel.TXT_STORYNAME_DOG);
        Scene_Title_Behaviour.R.mode.storySelectDogCon.SetInfoText(SystemTextLabel.TXT_STORYINFO_DOG);

        Scene_Title_Behaviour.R.mode.storySelectCatCon.StartAnimation(eUIAnimation.MOVE_RIGHT_IN);
        Scene_Title_Behaviour.R.mode.storySelectCatCon.SetSelect(m_SelectStory == 1);
        Scene_Title_Behaviour.R.mode.storySelectCatCon.SetNameText(SystemTextLabel.TXT_STORYNAME_CAT);
        Scene_Title_Behaviour.R.mode.storySelectCatCon.SetInfoText(SystemTextLabel.TXT_STORYINFO_CAT);

        Scene_Title_Behaviour.R.mode.storySelectNameCon.StartAnimation();
        // The difficulty list stays invisible at alpha 0 until the story is confirmed, which sets
        // alpha to 1.
        Scene_Title_Behaviour.R.mode.difficultyCanvas.alpha = 0.0f;

        Scene_Title_Behaviour.R.mode.storySelectNameCon.SetText(SystemTextLabel.TXT_SCENENAME_SHORT_01);

        // The stage-select window under the difficulty list is shown unless the debug flag
        // DEBUG_VIEW_DISABLE is set.
        RLib.SetSelfActive(Scene_Title_Behaviour.R.mode.difficultyStageSelectWindow, !StaticParam.GetDebugEnable(eDebugSave.DEBUG_VIEW_DISABLE));

        yield return null;
        SoundManager.I.PlayBGM(17, 0, 0.5f, 1.0f);

        Scene_System_Behaviour.R.StartFadeIn();
        // The move to STORY_SELECT and the hint refresh wait until the fade-in has finished.
        while (Scene_System_Behaviour.R.isFade()) {
            yield return null;
        }
        SetPhase((int)ePhase.STORY_SELECT);
        KeyAnnounceUpdate();
    }

    private IEnumerator SeqEnd() {
        // Waits for any running fade, such as the fade-out started by back or by confirming in the
        // dialog, before EndFunc runs.
        while (Scene_System_Behaviour.R.isFade()) {
            yield return null;
        }
        Scene_Title_Behaviour.R.mode.EndFunc();
    }

    private void PhaseKeyAnnounceUpdate() {
        if (GetPhase() == (int)ePhase.STORY_SELECT) {
            // The left/right hint is shown as inactive in trial builds, which matches the input
            // handler ignoring L/R there.
            bool activeLeftRight = true;
            if (SystemDefine.I.IsTrialVersion()) {
                activeLeftRight = false;
            }

            Scene_Title_Behaviour.R.mode.storySelectNameCon.SetText(SystemTextLabel.TXT_SCENENAME_SHORT_01);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_LEFTRIGHT, KeyTextLabel.KEY_SELECT, activeLeftRight);
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SELECTSTORY01);
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }

        // The difficulty phase shows the second scene name and an up/down hint in place of
        // left/right.
        if (GetPhase() == (int)ePhase.DIFFICULT) {
            bool activeSelect = true;

            Scene_Title_Behaviour.R.mode.storySelectNameCon.SetText(SystemTextLabel.TXT_SCENENAME_SHORT_02);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, activeSelect);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_UPDOWN, KeyTextLabel.KEY_SELECT, true);
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SELECTSTORY02);
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }

        // The dialog phase shows only confirm and back, with no select hint.
        if (GetPhase() == (int)ePhase.DIALOG) {
            Scene_Title_Behaviour.R.mode.storySelectNameCon.SetText(SystemTextLabel.TXT_SCENENAME_SHORT_02);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    /// <summary>
    /// Handles input for the current phase. Each branch handles at most one action per call and
    /// then returns true, and a call returns false only when the phase is INIT or END.
    /// </summary>
    private bool PhaseUpdate() {
        // While a screen fade or the difficulty scale animation is playing, all input is ignored.
        // This also stops the scale-out started by back in DIFFICULT from being interrupted.
        if (Scene_System_Behaviour.R.isFade()) {
            return true;
        }

        if (Scene_Title_Behaviour.R.mode.difficultyAnimation.IsAnimation()) {
            return true;
        }

        if (GetPhase() == (int)ePhase.STORY_SELECT) {
            if (GameSystem.I.FuncLaungageChange()) {
                return true;
            }

            // Either shoulder button toggles the story, because 1 - m_SelectStory flips 0 and 1,
            // and both panels are then re-highlighted.
            if (GameSystem.I.GetPad_Trigger(rPad.L) || GameSystem.I.GetPad_Trigger(rPad.R)) {
                if (SystemDefine.I.IsTrialVersion()) {
                    return true;
                }

                m_SelectStory = 1 - m_SelectStory;
                SoundManager.I.PlaySE((int)DF.SE_UI_CSL, false, 0.0f, 1.0f);
                Scene_Title_Behaviour.R.mode.storySelectDogCon.SetSelect(m_SelectStory == 0);
                Scene_Title_Behaviour.R.mode.storySelectCatCon.SetSelect(m_SelectStory == 1);
                KeyAnnounceUpdate();
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A)) {
                SoundManager.I.PlaySE((int)DF.SE_OK, false, 0.0f, 1.0f);
                // The story type is written globally here, and GetStoryType is read back below to
                // choose the first stage.
                if (m_SelectStory == 0) {
                    GlobalParam.I.s.StoryType = eStoryType.DS;
                }
                if (m_SelectStory == 1) {
                    GlobalParam.I.s.StoryType = eStoryType.CS;
                }

                // The difficulty is reset to 1 every time the list opens, so a choice made before
                // going back to story select is not kept.
                m_SelectDifficulty = 1;
                Scene_Title_Behaviour.R.mode.difficultyCanvas.alpha = 1.0f;
                Scene_Title_Behaviour.R.mode.difficultyAnimation.StartAnimation(eUIAnimation.SCALE_IN, 1.0f, 1.0f, 1.0f);

                WrappingText.SetLanguageText(Scene_Title_Behaviour.R.mode.difficultyLabelText, SystemTextLabel.TXT_CHILD_OPTION_DIFFICULTY, true);

                Scene_Title_Behaviour.R.mode.difficultyCon[0].SetSelect(m_SelectDifficulty == 0);
                Scene_Title_Behaviour.R.mode.difficultyCon[1].SetSelect(m_SelectDifficulty == 1);
                Scene_Title_Behaviour.R.mode.difficultyCon[2].SetSelect(m_SelectDifficulty == 2);
                Scene_Title_Behaviour.R.mode.difficultyCon[3].SetSelect(m_SelectDifficulty == 3);

                Scene_Title_Behaviour.R.mode.difficultyCon[0].SetText(SystemTextLabel.TXT_DIFFICULTY_EASY, true);
                Scene_Title_Behaviour.R.mode.difficultyCon[1].SetText(SystemTextLabel.TXT_DIFFICULTY_NORMAL, true);
                Scene_Title_Behaviour.R.mode.difficultyCon[2].SetText(SystemTextLabel.TXT_DIFFICULTY_HARD, true);
                Scene_Title_Behaviour.R.mode.difficultyCon[3].SetText(SystemTextLabel.TXT_DIFFICULTY_MANIAC, true);

                Scene_Title_Behaviour.R.mode.difficultyCon[0].SetIconImage(null);
                Scene_Title_Behaviour.R.mode.difficultyCon[1].SetIconImage(null);
                Scene_Title_Behaviour.R.mode.difficultyCon[2].SetIconImage(null);
                Scene_Title_Behaviour.R.mode.difficultyCon[3].SetIconImage(null);

                // Each info row's detail label is a base plus the difficulty index, so each row
                // steps through four consecutive labels. For example, with index 1 the rows get
                // 27, 31, 35, 39 and 43, and the description gets 48.
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[0].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_01, (SystemTextLabel)(26 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[1].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_02, (SystemTextLabel)(30 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[2].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_03, (SystemTextLabel)(34 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[3].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_04, (SystemTextLabel)(38 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[4].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_05, (SystemTextLabel)(42 + m_SelectDifficulty));
                WrappingText.SetLanguageText(Scene_Title_Behaviour.R.mode.difficultySelectInfoText, (SystemTextLabel)(47 + m_SelectDifficulty), true);

                if (GlobalParam.I.GetStoryType() == eStoryType.DS) {
                    GlobalParam.I.stageSelect = StageLabel.STAGE_DOG01;
                }
                if (GlobalParam.I.GetStoryType() == eStoryType.CS) {
                    GlobalParam.I.stageSelect = StageLabel.STAGE_CAT01;
                }

                // The phase changes only after the list is filled, so the hints built for
                // DIFFICULT match what is on screen.
                SetPhase((int)ePhase.DIFFICULT);
                KeyAnnounceUpdate();
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B)) {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL, false, 0.0f, 1.0f);
                // Back starts a fade-out, ends the key hints and asks the title sequence for
                // ChangeSeq(0, false). Setting END means later calls do nothing.
                Scene_System_Behaviour.R.StartFadeOut();
                UIKeyAnnounce.I.EndAnimation();
                Scene_Title_Behaviour.SEQ.ChangeSeq(0, false);
                SetPhase((int)ePhase.END);
                return true;
            }

            return true;
        }

        if (GetPhase() == (int)ePhase.DIFFICULT) {
            if (GameSystem.I.FuncLaungageChange()) {
                return true;
            }

            // oldSelect detects a change in this frame. Pressing U and D together cancels out, and
            // no change is made.
            int oldSelect = m_SelectDifficulty;
            if (GameSystem.I.GetPad_Trigger(rPad.U)) {
                m_SelectDifficulty--;
            }

            if (GameSystem.I.GetPad_Trigger(rPad.D)) {
                m_SelectDifficulty++;
            }

            // Wrap-around: up from 0 gives -1, which becomes 3, and down from 3 gives 4, which
            // becomes 0.
            if (m_SelectDifficulty < 0) {
                m_SelectDifficulty = 3;
            }

            if (m_SelectDifficulty > 3) {
                m_SelectDifficulty = 0;
            }

            // A change plays the cursor sound and refreshes the rows and info texts, using the
            // same base-plus-index labels as when the list opens. It returns at once, so confirm
            // or back in the same frame waits for the next call.
            if (oldSelect != m_SelectDifficulty) {
                SoundManager.I.PlaySE((int)DF.SE_UI_CSL, false, 0.0f, 1.0f);

                Scene_Title_Behaviour.R.mode.difficultyCon[0].SetSelect(m_SelectDifficulty == 0);
                Scene_Title_Behaviour.R.mode.difficultyCon[1].SetSelect(m_SelectDifficulty == 1);
                Scene_Title_Behaviour.R.mode.difficultyCon[2].SetSelect(m_SelectDifficulty == 2);
                Scene_Title_Behaviour.R.mode.difficultyCon[3].SetSelect(m_SelectDifficulty == 3);

                Scene_Title_Behaviour.R.mode.difficultyInfoCon[0].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_01, (SystemTextLabel)(26 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[1].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_02, (SystemTextLabel)(30 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[2].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_03, (SystemTextLabel)(34 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[3].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_04, (SystemTextLabel)(38 + m_SelectDifficulty));
                Scene_Title_Behaviour.R.mode.difficultyInfoCon[4].SetText(SystemTextLabel.TXT_DIFFICULTY_INFO_05, (SystemTextLabel)(42 + m_SelectDifficulty));
                WrappingText.SetLanguageText(Scene_Title_Behaviour.R.mode.difficultySelectInfoText, (SystemTextLabel)(47 + m_SelectDifficulty), true);
                KeyAnnounceUpdate();
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A)) {
                // Confirm opens a yes/no dialog and moves to DIALOG. The game itself is not
                // touched until the answer is read.
                m_StartWorldMap = false;
                UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_SAVELOAD, true, null);
                UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_STORY_START);
                UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
                UIDialogCommon.I.StartDialog();

                SetPhase((int)ePhase.DIALOG);
                KeyAnnounceUpdate();
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B)) {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL, false, 0.0f, 1.0f);
                // The callback hides the canvas only after the scale-out ends. The phase changes
                // at once, but the animation guard at the top blocks input until the animation is
                // over.
                Scene_Title_Behaviour.R.mode.difficultyAnimation.SetCallback(() => { Scene_Title_Behaviour.R.mode.difficultyCanvas.alpha = 0.0f; });
                Scene_Title_Behaviour.R.mode.difficultyAnimation.StartAnimation(eUIAnimation.SCALE_OUT, 1.0f, 1.0f, 1.0f);
                SetPhase((int)ePhase.STORY_SELECT);
                KeyAnnounceUpdate();
                return true;
            }

            return true;
        }

        if (GetPhase() == (int)ePhase.DIALOG) {
            if (GameSystem.I.FuncLaungageChange()) {
                return true;
            }

            // While the dialog is open nothing else happens. After it closes, the selected
            // position decides the next step.
            if (UIDialogCommon.I.GetActive()) {
                return true;
            }
            int result = UIDialogCommon.I.GetSelectPos();
            // Result 0 fades out the BGM and the screen and moves to GAME_INIT. Result 1 returns
            // to DIFFICULT and keeps the current difficulty.
            if (result == 0) {
                SoundManager.I.FadeOutBGM(DF.FADE_TIME, 0.0f, false);
                Scene_System_Behaviour.R.StartFadeOut();
                UIKeyAnnounce.I.EndAnimation();
                SetPhase((int)ePhase.GAME_INIT);
            }
            else if (result == 1) {
                SetPhase((int)ePhase.DIFFICULT);
                KeyAnnounceUpdate();
            }
            return true;
        }

        if (GetPhase() == (int)ePhase.GAME_INIT) {
            // The game setup starts only after the fade-out begun in DIALOG has finished.
            if (Scene_System_Behaviour.R.isFade()) {
                return true;
            }

            Scene_System_Behaviour.R.SetLoadingMode(true, true);

            // The difficulty index 0..3 is stored as the game mode before Seq.GemeInit, and then
            // each player's battle data, the turn, the operation and both slot data are reset.
            GlobalParam.I.s.GameMode = m_SelectDifficulty;

            Seq.GemeInit(false);

            for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++) {
                GlobalParam.I.PlayerList[i].BattleDataInit(true);
            }
            // The turn starts at -1 and the operation at OPERATION_001 for the new game.
            GlobalParam.I.s.Turn = -1;
            GlobalParam.I.s.operation = OperationLabel.OPERATION_001;

            GlobalParam.I.SlotData1.Initialize();
            GlobalParam.I.SlotData2.Initialize();
            
            // When m_StartWorldMap is false, the battle scene is loaded in its Init state.
            // Otherwise the current stage's script play is cleared, StageStory moves up one label
            // value, and the world map is loaded with zoom 0 and worldMapLoad set to false.
            if (!m_StartWorldMap) {
                GlobalParam.I.battleInitState = eBattleState.Init;
                SceneBehaviourManager.I.ChangeScene(eSceneLabel.Battle, false, true);
            } else {
                ScpManager.I.ClearScpPlay(GlobalParam.I.s.StageNow);
                GlobalParam.I.s.StageStory = (StageLabel)((int)GlobalParam.I.s.StageStory + 1);
                GlobalParam.I.s.worldMapZoom = 0.0f;
                GlobalParam.I.worldMapLoad = false;
                SceneBehaviourManager.I.ChangeScene(eSceneLabel.WorldMap, false, true);
            }
            
            // END stops any further handling, so the scene change is requested only once.
            SetPhase((int)ePhase.END);
            return true;
        }

        // Reached only in INIT and END, which handle no input.
        return false;
    }
}
