/*
 * Two world map menu sequences built on SeqBase: one for the options screen and one for the trophy
 * screen. Senece_IAwake registers four callbacks (start, key announce, per-frame update, end) with
 * RegistPhase. Seq_IStart fetches the menu top and the screen's UI from Scene_WorldMap_Behaviour.R
 * before yielding to Seq_Start_IEnd, and Seq_IEnd drops those references after Seq_End_IEnd. On
 * exit, the update callback restarts the menu top animations, sets startSubMenu and switches back
 * to the Menu sequence. Seq_Update does nothing while the system fade is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;
using lorriMex;

public class Seq_WorldMap_MenuOption : SeqBase
{
    /// <summary>
    /// Phases run INIT, MAIN, SAVE, END; SAVE waits for saving to finish before leaving.
    /// </summary>
    enum ePhase
    {
        INIT,
        MAIN,
        SAVE,
        END,
    }

    private WorldMap_Menu_Top m_Top;
    private UIOption m_Option;

    void SceneAwake()
    {
        RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top, SeqEnd_Top);
    }

    IEnumerator SeqStart_Top()
    {
        m_Option.StartAnimation();

        // Game mode is copied into the option values only outside the title scene. Grid view and
        // damage bonus are always copied, so the UI opens showing the current settings.
        if (SingletonMonoBehaviour<SceneBehaviourManager>.I.GetNowSceneLabel() != eSceneLabel.Title)
        {
            StaticParam.SetOption(OptionLabel.OPTION_GAME_MODE, SingletonMonoBehaviour<GlobalParam>.I.s.GameMode);
        }
        StaticParam.SetOption(OptionLabel.OPTION_GRID_VIEW, SingletonMonoBehaviour<GlobalParam>.I.s.GridView);
        StaticParam.SetOption(OptionLabel.OPTION_DAMAGE_BONUS, SingletonMonoBehaviour<GlobalParam>.I.s.DamageBonusView);

        // The option UI is initialized from StaticParam's option data only after the values above
        // have been written into it.
        m_Option.Initialize(StaticParam.system.Data.option, false);

        SetPhase((int)ePhase.MAIN);
        // Called after MAIN is set, because the registered key-announce callback acts only in
        // MAIN.
        KeyAnnounceUpdate();

        yield break;
    }

    IEnumerator SeqEnd_Top()
    {
        // The end step waits until the option UI animation has finished.
        while (m_Option.IsAnimation())
        {
            yield return null;
        }
    }

    void PhaseKeyAnnounceUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            m_Option.SetKeyAnnounce(true);
        }
    }

    bool PhaseUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            // UpdateFunc receives KeyAnnounceUpdate and a closing callback that switches to SAVE;
            // waiting for the save starts from the next call.
            m_Option.UpdateFunc(KeyAnnounceUpdate, () =>
            {
                SetPhase((int)ePhase.SAVE);
            });

            return true;
        }

        if (GetPhase() == (int)ePhase.SAVE)
        {
            // Stays in SAVE, returning true each frame, while UISave reports busy.
            if (SingletonMonoBehaviour<UISave>.I.IsBusy())
            {
                return true;
            }

            m_Option.EndAnimation();

            SetPhase((int)ePhase.END);
            m_Top.commandMenu.StartMainAnimation((int)eWorldMapMenu.MAX);
            m_Top.commandMenu.StartSubAnimation((int)eWorldMapSystemMenu.MAX);
            m_Top.sceneName.StartAnimation();
            m_Top.moneyWindow.StartAnimation();
            m_Top.operationInfo.StartAnimation();

            m_Top.startSubMenu = true;
            // As in MAIN, returning true marks the phase as handled; INIT and END fall through to
            // false.
            Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu, false);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps a phase number to its enum name, e.g. 1 gives "MAIN".
    /// </summary>
    protected override string GetPhaseName(int no)
    {
        return ((ePhase)no).ToString();
    }

    public override IEnumerator Senece_IAwake()
    {
        SceneAwake();

        yield break;
    }

    public override IEnumerator Seq_IStart()
    {
        m_Top = Scene_WorldMap_Behaviour.R.MENU.top;
        m_Option = Scene_WorldMap_Behaviour.R.MENU.option;

        yield return Seq_Start_IEnd();
    }

    public override IEnumerator Seq_IEnd()
    {
        yield return Seq_End_IEnd();

        m_Top = null;
        m_Option = null;
    }

    public override void Seq_Update()
    {
        if (Scene_System_Behaviour.R.isFade()) { return; }

        Seq_ListUpdate();
    }
}

public class Seq_WorldMap_MenuTrophy : SeqBase
{
    /// <summary>
    /// The trophy screen has no SAVE step, so its closing callback exits straight from MAIN.
    /// </summary>
    enum ePhase
    {
        INIT,
        MAIN,
        END,

    }

    private WorldMap_Menu_Top m_Top;
    private UITrophy m_Trophy;

    void SceneAwake()
    {
        RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top, SeqEnd_Top);
    }

    IEnumerator SeqStart_Top()
    {
        m_Trophy.StartAnimation();
        m_Trophy.Initialize(false);

        SetPhase((int)ePhase.MAIN);
        KeyAnnounceUpdate();

        yield break;
    }

    IEnumerator SeqEnd_Top()
    {
        while (m_Trophy.IsAnimation())
        {
            yield return null;
        }
    }

    void PhaseKeyAnnounceUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            m_Trophy.SetKeyAnnounce();
        }
    }

    bool PhaseUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            // Unlike the options screen, the closing callback also refreshes the operation info
            // and money display from GlobalParam and calls UpdateMainMenu(false) before returning
            // to the Menu sequence.
            m_Trophy.UpdateFunc(KeyAnnounceUpdate, () =>
            {
                SetPhase((int)ePhase.END);

                m_Trophy.EndAnimation();
                m_Top.commandMenu.StartMainAnimation((int)eWorldMapMenu.MAX);
                m_Top.commandMenu.StartSubAnimation((int)eWorldMapSystemMenu.MAX);
                m_Top.sceneName.StartAnimation();
                m_Top.operationInfo.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.operation);
                m_Top.operationInfo.StartAnimation();
                m_Top.moneyWindow.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.Mony);
                m_Top.moneyWindow.StartAnimation();
                m_Top.UpdateMainMenu(false);

                m_Top.startSubMenu = true;
                Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu, false);
            });

            return true;
        }

        return false;
    }

    protected override string GetPhaseName(int no)
    {
        return ((ePhase)no).ToString();
    }

    public override IEnumerator Senece_IAwake()
    {
        SceneAwake();

        yield break;
    }

    public override IEnumerator Seq_IStart()
    {
        m_Top = Scene_WorldMap_Behaviour.R.MENU.top;
        m_Trophy = Scene_WorldMap_Behaviour.R.MENU.trophy;

        yield return Seq_Start_IEnd();
    }

    public override IEnumerator Seq_IEnd()
    {
        yield return Seq_End_IEnd();

        // References are cleared only after the end coroutine has finished, so SeqEnd_Top can
        // still poll m_Trophy.
        m_Top = null;
        m_Trophy = null;
    }

    public override void Seq_Update()
    {
        if (Scene_System_Behaviour.R.isFade()) { return; }

        Seq_ListUpdate();
    }
}
