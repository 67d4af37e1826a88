/*
 * Runs the title screen as a phase machine over ePhase, with four groups (top menu, load, option
 * and key config) each registering a key-announce callback and an update callback through
 * RegistPhase in Senece_IAwake, and each acting only when the shared phase matches its own
 * entries. The top menu waits for any key, then moves the cursor held in
 * GlobalParam.I.titleSelectPos over enabled buttons and fires the callback bound to the chosen
 * one. Opening a sub-screen parks the phase at MAX, waits briefly in a coroutine started on
 * Scene_Title_Behaviour.R, initializes the panel and only then sets the panel's phase; closing it
 * restores the button highlight and returns to MAIN. Load and continue fade out and change to the
 * Load scene with a slot in GlobalParam.I.loadSlot, new game switches the title sequence, and the
 * quit dialog calls Application.Quit. KeyAnnounceUpdate follows phase changes so the hint bar
 * matches the current phase.
 */
using lorriMex;
using UnityEngine;

public class Seq_Title_Main : SeqBase
{
    /// <summary>
    /// MAX is not a screen: it is set while a coroutine opens a panel or a scene change runs, and
    /// none of the handlers here react to it, so input is ignored during that time.
    /// </summary>
    private enum ePhase
    {
        INIT,
        START,
        START_WAIT,

        MAIN,
        LOAD,
        LOAD_DIALOG,

        OPTION,
        OPTION_SAVE,

        KEY_CONFIG,
        KEY_CONFIG_SAVE,

        QUIT_DIALOG,

        MAX,
    }
    private bool m_TrialVersion;
    /// <summary>
    /// Countdown in seconds for START_WAIT, reduced by Time.deltaTime on each update.
    /// </summary>
    private float m_WaitTime;

    /// <summary>
    /// Key config registers no start or end coroutine, only its key-announce and update callbacks.
    /// </summary>
    private void SceneAwake_KeyConfig()
    {
        RegistPhase(null,
            PhaseKeyAnnounceUpdate_KeyConfig,
            PhaseUpdate_KeyConfig,
            null
        );
    }

    /// <summary>
    /// Hints come from the panel only in KEY_CONFIG; during KEY_CONFIG_SAVE nothing is added here.
    /// </summary>
    private void PhaseKeyAnnounceUpdate_KeyConfig()
    {
        if (GetPhase() == (int)ePhase.KEY_CONFIG)
        {
            Scene_Title_Behaviour.R.top.keyConfig.SetKeyAnnounce();
        }
    }

    private void OnKeyConfig()
    {
        // Parking at MAX before the coroutine starts keeps PhaseUpdate_Top from reading a second A
        // press during the 0.2 second delay.
        SetPhase((int)ePhase.MAX);
        Scene_Title_Behaviour.R.StartCoroutine(this.KeyConfig(0.2f));
    }

    /// <summary>
    /// The loop subtracts the scaled frame time, so at 60 fps and time scale 1 the 0.2 s wait lasts
    /// about 12 frames; the phase becomes KEY_CONFIG only after Initialize has loaded the stored
    /// key configuration into the panel.
    /// </summary>
    private System.Collections.IEnumerator KeyConfig(float wait_time)
    {
        while (wait_time > 0)
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }

        Scene_Title_Behaviour.R.top.keyConfig.StartAnimation();
        Scene_Title_Behaviour.R.top.keyConfig.Initialize(StaticParam.system.Data.keyConfig, true);

        SetPhase((int)ePhase.KEY_CONFIG);
        KeyAnnounceUpdate();
    }

    /// <summary>
    /// Returns true for both of its own phases and false for any other phase.
    /// </summary>
    private bool PhaseUpdate_KeyConfig()
    {
        if (GetPhase() == (int)ePhase.KEY_CONFIG)
        {
            // The first callback refreshes the key hints; the second moves to KEY_CONFIG_SAVE,
            // which closes the panel once saving is done.
            Scene_Title_Behaviour.R.top.keyConfig.UpdateFunc(
                () =>
                {
                    KeyAnnounceUpdate();
                },
                () =>
                {
                    SetPhase((int)ePhase.KEY_CONFIG_SAVE);
                }
            );
            return true;
        }

        if (GetPhase() == (int)ePhase.KEY_CONFIG_SAVE)
        {
            // Stays in this phase every frame while UISave.I.IsBusy() returns true, so the panel
            // is not closed before that point.
            if (UISave.I.IsBusy())
            {
                return true;
            }

            Scene_Title_Behaviour.R.top.keyConfig.EndAnimation();
            UIKeyAnnounce.I.EndAnimation();

            // Re-highlights the title button the cursor was on before the panel opened.
            Scene_Title_Behaviour.R.top.titlePrefab.ButtonUpdate((int)GlobalParam.I.titleSelectPos);

            SetPhase((int)ePhase.MAIN);
            KeyAnnounceUpdate();
            return true;
        }
        return false;
    }

    private void SceneAwake_Load()
    {
        RegistPhase(null,
            PhaseKeyAnnounceUpdate_Load,
            PhaseUpdate_Load,
            null
        );
    }

    private void PhaseKeyAnnounceUpdate_Load()
    {
        if (GetPhase() == (int)ePhase.LOAD)
        {
            // Category 0 and 1 each get their own L1/R1 label and message; the confirm hint
            // receives header.isSave, matching the rule that A does nothing on a slot without a
            // save.
            int category = Scene_Title_Behaviour.R.top.saveLoad.GetCategory();
            int select = Scene_Title_Behaviour.R.top.saveLoad.GetListSelect();
            // The list selection is used directly as an index into slotHeader, the same value
            // later cast to SAVE_SLOT when loading.
            SaveSlotHeader header = StaticParam.system.Data.slotHeader[select];

            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, header.isSave);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            if (category == 0)
            {
                UIKeyAnnounce.I.AddInfo(eKeyConfig.L1, eKeyConfig.R1, KeyTextLabel.KEY_INTERRUPT_LOAD);
            }
            if (category == 1)
            {
                UIKeyAnnounce.I.AddInfo(eKeyConfig.L1, eKeyConfig.R1, KeyTextLabel.KEY_LOAD);
            }
            if (category == 0)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_LOAD);
            }
            if (category == 1)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CONTINUE_LOAD);
            }
            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }

        // The dialog only offers confirm and back, plus the language-change hint.
        if (GetPhase() == (int)ePhase.LOAD_DIALOG)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    private void OnLoad()
    {
        // Same parking at MAX as OnKeyConfig, so the menu ignores input during the delay.
        SetPhase((int)ePhase.MAX);
        Scene_Title_Behaviour.R.StartCoroutine(this.Load(0.2f));
    }

    private System.Collections.IEnumerator Load(float wait_time)
    {
        while (wait_time > 0)
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }

        // Remembered cursor and scroll for every category are reset each time the load screen
        // opens, so switching categories starts at slot 0 with no scroll until the player moves.
        for (int i = 0; i < (int)eSaveCategory.MAX; i++)
        {
            m_SlotSelect[i] = 0;
            m_SlotScroll[i] = 0;
        }

        Scene_Title_Behaviour.R.top.saveLoad.StartAnimation();
        Scene_Title_Behaviour.R.top.saveLoad.Initialize(SystemTextLabel.TXT_SCENE_LOAD, true, true);

        SetPhase((int)ePhase.LOAD);
        KeyAnnounceUpdate();
    }

    /// <summary>
    /// In LOAD, up/down and page branches return at once, so a frame with a direction held does not
    /// also read A or B; the L1/R1 branch does not return, so A and B are still checked in the same
    /// frame.
    /// </summary>
    private bool PhaseUpdate_Load()
    {
        if (GetPhase() == (int)ePhase.LOAD)
        {
            // Nothing is read until the panel allows updates.
            if (!Scene_Title_Behaviour.R.top.saveLoad.GetUpdateEnable())
            {
                return true;
            }

            if (GameSystem.I.FuncLaungageChange())
            {
                return true;
            }

            // Press opens the branch while Repeat picks the step; if both U and D repeat, D wins
            // as it is checked last. When held but no repeat fires this frame, select stays 0 and
            // the branch still returns true, swallowing other input.
            if (GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D))
            {
                int select = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.U))
                {
                    select = -1;
                }
                if (GameSystem.I.GetPad_Repeat(rPad.D))
                {
                    select = 1;
                }

                if (select != 0)
                {
                    // Sound and hint refresh happen only when AddSelectPos reports that the cursor
                    // moved.
                    if (Scene_Title_Behaviour.R.top.saveLoad.AddSelectPos(select))
                    {
                        SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }

            if (GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R))
            {
                int page = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.L))
                {
                    page = -1;
                }
                if (GameSystem.I.GetPad_Repeat(rPad.R))
                {
                    page = 1;
                }

                if (page != 0)
                {
                    // Page moves follow the same rule as cursor moves, with the page sound.
                    if (Scene_Title_Behaviour.R.top.saveLoad.AddPagePos(page))
                    {
                        SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
                        KeyAnnounceUpdate();
                    }
                }
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.L1) || GameSystem.I.GetPad_Trigger(eKeyConfig.R1))
            {
                SoundManager.I.PlaySE((int)DF.SE_CATEGORY);

                int category = Scene_Title_Behaviour.R.top.saveLoad.GetCategory();
                m_SlotSelect[category] = Scene_Title_Behaviour.R.top.saveLoad.GetSelectPosition();
                m_SlotScroll[category] = Scene_Title_Behaviour.R.top.saveLoad.GetScrollPos();
                // 1 - category toggles between 0 and 1: leaving category 0 stores its position in
                // m_SlotSelect[0] and m_SlotScroll[0], switches to 1, and restores the position
                // last stored for category 1.
                Scene_Title_Behaviour.R.top.saveLoad.SetCategory(1- category);

                int next_category = Scene_Title_Behaviour.R.top.saveLoad.GetCategory();
                Scene_Title_Behaviour.R.top.saveLoad.SetSelectPos(m_SlotSelect[next_category], m_SlotScroll[next_category]);

                KeyAnnounceUpdate();
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
            {
                int select = Scene_Title_Behaviour.R.top.saveLoad.GetListSelect();
                // A slot without a save ignores A and plays no sound.
                if (StaticParam.system.Data.slotHeader[select].isSave == false)
                {
                    return true;
                }

                SoundManager.I.PlaySE((int)DF.SE_OK);

                // The phase is set before the dialog opens, so the next frame runs the LOAD_DIALOG
                // branch, which waits on GetActive.
                SetPhase((int)ePhase.LOAD_DIALOG);
                UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE);
                UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_LOAD);
                UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
                UIDialogCommon.I.StartDialog();
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
                Scene_Title_Behaviour.R.top.saveLoad.EndAnimation();
                UIKeyAnnounce.I.EndAnimation();
                // Back returns to MAIN with the title cursor where it was before Load Game was
                // chosen.
                Scene_Title_Behaviour.R.top.titlePrefab.ButtonUpdate((int)GlobalParam.I.titleSelectPos);

                SetPhase((int)ePhase.MAIN);
                KeyAnnounceUpdate();
                return true;
            }

            return true;
        }

        if (GetPhase() == (int)ePhase.LOAD_DIALOG)
        {
            if (GameSystem.I.FuncLaungageChange())
            {
                return true;
            }

            // Nothing else is read while the dialog is open; once closed, position 0 is the first
            // button text (Yes) and 1 the second (No).
            if (UIDialogCommon.I.GetActive())
            {
                return true;
            }

            int select = UIDialogCommon.I.GetSelectPos();
            if (select == 0)
            {
                SoundManager.I.PlaySE((int)DF.SE_SAVELOAD);

                // Parked at MAX so the dialog branch does not run again during the fade and scene
                // change.
                SetPhase((int)ePhase.MAX);
                Scene_System_Behaviour.R.StartFadeOut();

                int category = Scene_Title_Behaviour.R.top.saveLoad.GetCategory();

                GlobalParam.I.loadSlot = (SAVE_SLOT)Scene_Title_Behaviour.R.top.saveLoad.GetListSelect();

                // Only loads from category 0 update lastSaveLoadSlot and its scroll; that slot
                // being 0 or more is what enables the Load Game button in SeqStart_Top.
                if (category == 0)
                {
                    StaticParam.system.Data.lastSaveLoadSlot = (int)GlobalParam.I.loadSlot;
                    StaticParam.system.Data.lastSaveLoadScroll = Scene_Title_Behaviour.R.top.saveLoad.GetScrollPos();
                }

                SceneBehaviourManager.I.ChangeScene(eSceneLabel.Load, loading_view : true);
            }
            else if (select == 1)
            {
                // No returns to the list keeping the panel's current selection.
                SetPhase((int)ePhase.LOAD);

                KeyAnnounceUpdate();
            }

            KeyAnnounceUpdate();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Cursor and scroll memory for the load panel, one entry per save category, indexed by the
    /// panel's GetCategory value.
    /// </summary>
    private int[] m_SlotSelect = new int[(int)eSaveCategory.MAX];
    private float[] m_SlotScroll = new float[(int)eSaveCategory.MAX];

    private void SceneAwake_Option()
    {
        RegistPhase(null,
            PhaseKeyAnnounceUpdate_Option,
            PhaseUpdate_Option,
            null
        );
    }

    private void PhaseKeyAnnounceUpdate_Option()
    {
        if (GetPhase() == (int)ePhase.OPTION)
        {
            Scene_Title_Behaviour.R.top.option.SetKeyAnnounce(false);
        }
    }

    /// <summary>
    /// Language when the option screen opened; compared on close so the title logo reloads only if
    /// the language changed.
    /// </summary>
    private rLanguageType m_OptionStartLanguage = rLanguageType.NONE;

    private void OnOption()
    {
        SetPhase((int)ePhase.MAX);

        // Captured before the delay, so a change made anywhere during the option screen is
        // detected.
        m_OptionStartLanguage = rLanguageSettings.language;

        Scene_Title_Behaviour.R.StartCoroutine(Option(0.2f));
    }

    private System.Collections.IEnumerator Option(float wait_time)
    {
        while (wait_time > 0)
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }

        Scene_Title_Behaviour.R.top.option.StartAnimation();

        // GameMode is pushed only when the current scene is not Title; GridView and
        // DamageBonusView are always pushed through StaticParam.SetOption before the panel is
        // initialized from StaticParam.system.Data.option.
        if( SceneBehaviourManager.I.GetNowSceneLabel() != eSceneLabel.Title)
        {
            StaticParam.SetOption(OptionLabel.OPTION_GAME_MODE, GlobalParam.I.s.GameMode);
        }
        StaticParam.SetOption(OptionLabel.OPTION_GRID_VIEW, GlobalParam.I.s.GridView);
        StaticParam.SetOption(OptionLabel.OPTION_DAMAGE_BONUS, GlobalParam.I.s.DamageBonusView);

        Scene_Title_Behaviour.R.top.option.Initialize(StaticParam.system.Data.option, true);

        SetPhase((int)ePhase.OPTION);
        KeyAnnounceUpdate();
    }

    private bool PhaseUpdate_Option()
    {
        if (GetPhase() == (int)ePhase.OPTION)
        {
            Scene_Title_Behaviour.R.top.option.UpdateFunc(
                () =>
                {
                    KeyAnnounceUpdate();
                },
                () =>
                {
                    SetPhase((int)ePhase.OPTION_SAVE);
                }
            );
            return true;
        }

        // Same close sequence as KEY_CONFIG_SAVE, plus the logo reload when the language differs
        // from m_OptionStartLanguage.
        if (GetPhase() == (int)ePhase.OPTION_SAVE)
        {
            if (UISave.I.IsBusy())
            {
                return true;
            }

            Scene_Title_Behaviour.R.top.option.EndAnimation();
            UIKeyAnnounce.I.EndAnimation();

            Scene_Title_Behaviour.R.top.titlePrefab.ButtonUpdate((int)GlobalParam.I.titleSelectPos);
            if (m_OptionStartLanguage != rLanguageSettings.language)
            {
                Scene_Title_Behaviour.R.top.titlePrefab.TitleLogoLoad();
            }
            SetPhase((int)ePhase.MAIN);
            KeyAnnounceUpdate();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the top group has start and end coroutines, and it is registered first in
    /// Senece_IAwake.
    /// </summary>
    private void SceneAwake_Top()
    {
        RegistPhase(SeqStart_Top,
            PhaseKeyAnnounceUpdate_Top,
            PhaseUpdate_Top,
            SeqEnd_Top
        );
    }

    private void PhaseKeyAnnounceUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.END, new rLanguageText("終了", "End"));
            // The label names the mode a press would switch to: in fullscreen it reads Window,
            // otherwise Fullscreen.
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.FULLSCREEN, new rLanguageText(Screen.fullScreen ? "ウィンドウ" : "フルスクリーン", Screen.fullScreen ? "Window" : "Fullscreen"));
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_UPDOWN, KeyTextLabel.KEY_SELECT);
        }

        if (GetPhase() == (int)ePhase.QUIT_DIALOG)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            // In the quit dialog left/right picks between the two buttons.
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_LEFTRIGHT, KeyTextLabel.KEY_SELECT);
        }
    }

    private System.Collections.IEnumerator SeqStart_Top()
    {
        // The base time scale is set first, so every later deltaTime-based wait on this screen
        // runs at that scale.
        Time.timeScale = StaticParam.GetBaseTimeScale();
        Scene_Title_Behaviour.R.top.StartFunc();
        Scene_Title_Behaviour.R.top.titlePrefab.Initialize();

        // Button indices 0 to 4 are the same ints used for titleSelectPos when the cursor moves
        // and OnButton is called.
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonParam(0, SystemTextLabel.TXT_TITLE_COUTINUE, () => this.OnContinue());
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonParam(1, SystemTextLabel.TXT_TITLE_NEWGAME, () => this.OnNewGame());
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonParam(2, SystemTextLabel.TXT_TITLE_LOADGAME, () => this.OnLoad());
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonParam(3, SystemTextLabel.TXT_TITLE_OPTIONS, () => this.OnOption());
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonParam(4, SystemTextLabel.TXT_TITLE_KEYCONFIG, () => this.OnKeyConfig());

        // Buttons 1, 3 and 4 are enabled unconditionally here; button 2 needs lastSaveLoadSlot or
        // continueSlot at 0 or more, and button 0 needs continueSlot at 0 or more.
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonEnable(1, true);
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonEnable(3, true);
        Scene_Title_Behaviour.R.top.titlePrefab.SetButtonEnable(4, true);

        if (StaticParam.system.Data.lastSaveLoadSlot >= 0)
        {
            Scene_Title_Behaviour.R.top.titlePrefab.SetButtonEnable(2, true);
        }

        if (StaticParam.system.Data.continueSlot >= 0)
        {
            Scene_Title_Behaviour.R.top.titlePrefab.SetButtonEnable(0, true);
            Scene_Title_Behaviour.R.top.titlePrefab.SetButtonEnable(2, true);
        }

        // One frame passes before loading mode is cleared.
        yield return null;

        Scene_System_Behaviour.R.SetLoadingMode(false, true);

        // titleSelectPos equal to MAX marks the first arrival: the default picks continue over
        // load over new game, e.g. continueSlot 2 with lastSaveLoadSlot -1 gives CONTINUE, and the
        // screen starts in the press-any-key START phase.
        if (GlobalParam.I.titleSelectPos == eTitleMenuPos.MAX)
        {
            GlobalParam.I.titleSelectPos = eTitleMenuPos.NEW_GAME;
            if (StaticParam.system.Data.lastSaveLoadSlot >= 0)
            {
                GlobalParam.I.titleSelectPos = eTitleMenuPos.LOAD_GAME;
            }
            if (StaticParam.system.Data.continueSlot >= 0)
            {
                GlobalParam.I.titleSelectPos = eTitleMenuPos.CONTINUE;
            }

            Scene_Title_Behaviour.R.top.titlePrefab.ButtonInitializeCut1();
            SetPhase((int)ePhase.START);
        }
        else
        {
            // On a return to the title the previous cursor is kept and MAIN starts at once,
            // skipping START.
            Scene_Title_Behaviour.R.top.titlePrefab.ButtonUpdate((int)GlobalParam.I.titleSelectPos);
            SetPhase((int)ePhase.MAIN);
            KeyAnnounceUpdate();
        }

        Scene_Title_Behaviour.R.top.titlePrefab.StartView();

        m_TrialVersion = SystemDefine.I.IsTrialVersion();

        SoundManager.I.PlayBGM(17, 0, 0.5f, 1f);

        Scene_System_Behaviour.R.StartFadeIn();
        // The start coroutine ends only after the fade-in finishes.
        while (Scene_System_Behaviour.R.isFade())
        {
            yield return null;
        }
    }

    private System.Collections.IEnumerator SeqEnd_Top()
    {
        // Waits for any running fade before the top view's EndFunc runs.
        while (Scene_System_Behaviour.R.isFade())
        {
            yield return null;
        }

        Scene_Title_Behaviour.R.top.EndFunc();
    }

    private bool PhaseUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.START)
        {
            // Any PC key or any of the listed pad buttons counts as the start press.
            if (
                Platform_GamePad_PC.IsAnyKeyDown() ||
                GameSystem.I.GetPad_Trigger(rPad.U) ||
                GameSystem.I.GetPad_Trigger(rPad.L) ||
                GameSystem.I.GetPad_Trigger(rPad.R) ||
                GameSystem.I.GetPad_Trigger(rPad.D) ||
                GameSystem.I.GetPad_Trigger(rPad.A) ||
                GameSystem.I.GetPad_Trigger(rPad.B) ||
                GameSystem.I.GetPad_Trigger(rPad.X) ||
                GameSystem.I.GetPad_Trigger(rPad.Y) ||
                GameSystem.I.GetPad_Trigger(rPad.L1) ||
                GameSystem.I.GetPad_Trigger(rPad.L2) ||
                GameSystem.I.GetPad_Trigger(rPad.R1) ||
                GameSystem.I.GetPad_Trigger(rPad.R2) ||
                GameSystem.I.GetPad_Trigger(rPad.Start) ||
                GameSystem.I.GetPad_Trigger(rPad.Select)
            )
            {
                SoundManager.I.PlaySE(16);
                // PressFlagInit runs right after the press is taken, before the screen moves on.
                GameSystem.I.PressFlagInit();

                Scene_Title_Behaviour.R.top.titlePrefab.Cut1To2();

                // Example: 0.5 s at 60 fps and time scale 1 is about 30 frames before the menu
                // takes input.
                m_WaitTime = 0.5f;
                SetPhase((int)ePhase.START_WAIT);
            }
            return true;
        }

        if (GetPhase() == (int)ePhase.START_WAIT)
        {
            if( m_WaitTime > 0)
            {
                m_WaitTime -= Time.deltaTime;
                return true;
            }

            Scene_Title_Behaviour.R.top.titlePrefab.ButtonUpdate((int)GlobalParam.I.titleSelectPos);

            SetPhase((int)ePhase.MAIN);
            KeyAnnounceUpdate();
            return true;
        }
            
        if (GetPhase() == (int)ePhase.MAIN)
        {
            // MAIN takes no input while any of the three panels is still animating, such as
            // closing after back.
            if (Scene_Title_Behaviour.R.top.saveLoad.IsAnimation())
            {
                return true;
            }

            if (Scene_Title_Behaviour.R.top.option.IsAnimation())
            {
                return true;
            }
            if (Scene_Title_Behaviour.R.top.keyConfig.IsAnimation())
            {
                return true;
            }

            if (GameSystem.I.FuncLaungageChange())
            {
                Scene_Title_Behaviour.R.top.titlePrefab.TitleLogoLoad();
                return true;
            }

            // Cursor before this frame's moves, compared below to decide whether to play the
            // cursor sound.
            var pos = GlobalParam.I.titleSelectPos;

            if (GameSystem.I.GetPad_Trigger(rPad.U))
            {
                // Moves back past disabled buttons, wrapping below 0 to KEY_CONFIG: with button 0
                // disabled, up from position 1 tries 0, rejects it and wraps. Buttons 1, 3 and 4
                // enabled in SeqStart_Top give the loop a stop.
                do
                {
                    GlobalParam.I.titleSelectPos--;

                    if ((int)GlobalParam.I.titleSelectPos < 0)
                    {
                        GlobalParam.I.titleSelectPos = eTitleMenuPos.KEY_CONFIG;
                    }
                } while (Scene_Title_Behaviour.R.top.titlePrefab.GetButtonEnable((int)GlobalParam.I.titleSelectPos) == false);
            }

            if (GameSystem.I.GetPad_Trigger(rPad.D))
            {
                // Moving down wraps from the last position back to CONTINUE, again skipping
                // disabled buttons.
                do
                {
                    GlobalParam.I.titleSelectPos++;

                    if ((int)GlobalParam.I.titleSelectPos >= (int)eTitleMenuPos.MAX)
                    {
                        GlobalParam.I.titleSelectPos = eTitleMenuPos.CONTINUE;
                    }
                } while (Scene_Title_Behaviour.R.top.titlePrefab.GetButtonEnable((int)GlobalParam.I.titleSelectPos) == false);
            }

            // A cursor move returns before A is read, so moving and confirming never happen in the
            // same frame.
            if (pos != GlobalParam.I.titleSelectPos)
            {
                SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
                Scene_Title_Behaviour.R.top.titlePrefab.ButtonUpdate((int)GlobalParam.I.titleSelectPos);
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
            {
                SoundManager.I.PlaySE((int)DF.SE_OK);
                // OnButton gets the same index the callbacks were bound to in SeqStart_Top, e.g. 2
                // for OnLoad.
                Scene_Title_Behaviour.R.top.titlePrefab.OnButton((int)GlobalParam.I.titleSelectPos);
                return true;
            }

            if (GameSystem.I.GetPad_Trigger(rPad.FULLSCREEN))
            {
                Screen.fullScreen = !Screen.fullScreen;
                // Refreshing right after the toggle flips the Window/Fullscreen hint.
                KeyAnnounceUpdate();
                return true;
            }
            
            if (GameSystem.I.GetPad_Trigger(rPad.END))
            {
                // The phase changes first, so the next frame runs the QUIT_DIALOG branch.
                SetPhase((int)ePhase.QUIT_DIALOG);
                UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE);
                UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_QUIT);
                UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
                UIDialogCommon.I.StartDialog();
                KeyAnnounceUpdate();
                return true;
            }
            
            // With no action this frame the hints are still rebuilt, so they follow
            // Screen.fullScreen.
            KeyAnnounceUpdate();
            return true;
        }
        else if (GetPhase() == (int)ePhase.QUIT_DIALOG)
        {
            if (UIDialogCommon.I.GetActive())
            {
                return true;
            }

            int select = UIDialogCommon.I.GetSelectPos();
            // Position 0 is Yes, which calls Application.Quit; the phase is then set back to MAIN.
            if (select == 0)
            {
                Application.Quit();

                SetPhase((int)ePhase.MAIN);
            }
            else if (select == 1)
            {
                SetPhase((int)ePhase.MAIN);
            }

            KeyAnnounceUpdate();
            return true;
        }
        return false;
    }

    public void OnContinue()
    {
        // Zero wait skips the coroutine's loop, so the fade-out starts in the same call that
        // starts the coroutine.
        SetPhase((int)ePhase.MAX);

        Scene_Title_Behaviour.R.StartCoroutine(Continue(0f));
    }

    private System.Collections.IEnumerator Continue(float wait_time)
    {
        while (wait_time > 0)
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }

        Scene_System_Behaviour.R.StartFadeOut();

        // Button 0 is only enabled when continueSlot is 0 or more, so the cast gets a non-negative
        // slot.
        GlobalParam.I.loadSlot = (SAVE_SLOT)StaticParam.system.Data.continueSlot;

        SceneBehaviourManager.I.ChangeScene(eSceneLabel.Load, loading_view : true);
    }

    public void OnNewGame()
    {
        SetPhase((int)ePhase.MAX);

        Scene_Title_Behaviour.R.StartCoroutine(NewGame(0f));
    }

    private System.Collections.IEnumerator NewGame(float wait_time)
    {
        while (wait_time > 0)
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }

        Scene_System_Behaviour.R.StartFadeOut();

        // New game stays in the title scene and switches the title sequence to ModeSelect, with
        // the fade-out already started.
        Scene_Title_Behaviour.SEQ.ChangeSeq((int)eTitleSeq.ModeSelect);
    }

    protected override string GetPhaseName(int no)
    {
        // Casts the phase number back to its ePhase name; a number outside the enum gives its
        // digits.
        return ((ePhase)no).ToString();
    }

    public override System.Collections.IEnumerator Senece_IAwake()
    {
        // Registration order: top, load, option, key config.
        SceneAwake_Top();
        SceneAwake_Load();
        SceneAwake_Option();
        SceneAwake_KeyConfig();
        yield break;
    }
}
