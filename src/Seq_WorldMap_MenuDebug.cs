/*
 * A world map menu sequence that opens the debug panel, hands it input during MAIN, and then
 * rebuilds the free stage list before going back to the main menu. SceneAwake registers the phase
 * handlers, Seq_IStart takes the top menu and the debug panel from the scene, and Seq_IEnd waits
 * for the base end step and then drops both. The panel's second callback moves MAIN to SAVE. SAVE
 * waits until UISave is no longer busy, then does its work once and moves to END. Seq_Update does
 * nothing while the system reports a fade.
 */
using System.Collections;
using lorriMex;

public class Seq_WorldMap_MenuDebug : SeqBase
{
    //--------------------------------------------------------------------------------------------------------------
    // メンバ変数
    //--------------------------------------------------------------------------------------------------------------
    private WorldMap_Menu_Top m_Top;
    /// <summary>
    /// Set in Seq_IStart and cleared in Seq_IEnd, so it holds a value only while this sequence
    /// runs.
    /// </summary>
    private UIDebug m_Debug;

    //--------------------------------------------------------------------------------------------------------------
    // シーケンス
    //--------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// シーケンスの初期化。シーン開始時に呼ばれる
    /// </summary>
    private void SceneAwake()
    {
        // The handlers are given in this order: start coroutine, key announce refresh, per-frame
        // update and end coroutine.
        RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top, SeqEnd_Top);
    }

    //--------------------------------------------------------------------------------------------------------------
    // フェーズ
    //--------------------------------------------------------------------------------------------------------------
    enum ePhase
    {
        /// <summary>
        /// Phases travel through SetPhase and GetPhase as ints, and GetPhaseName turns them back
        /// into these names.
        /// </summary>
        INIT,
        MAIN,
        SAVE,
        END,
    }

    private IEnumerator SeqStart_Top()
    {
        m_Debug.StartAnimation();
        m_Debug.Initialize(false);

        // SetPhase comes before KeyAnnounceUpdate because the announce handler here writes hints
        // only in MAIN.
        SetPhase((int)ePhase.MAIN);
        KeyAnnounceUpdate();

        yield break;
    }

    /// <summary>
    /// Holds the end of the sequence until the closing animation, started in the SAVE branch, has
    /// finished.
    /// </summary>
    private IEnumerator SeqEnd_Top()
    {
        while (m_Debug.IsAnimation()) yield return null;
    }

    private void PhaseKeyAnnounceUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            m_Debug.SetKeyAnnounce();
        }
    }

    /// <summary>
    /// Returns true when MAIN or SAVE handled the frame, and false in INIT and END.
    /// </summary>
    private bool PhaseUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            // The first callback refreshes the key hints. The second is the only way out of MAIN,
            // moving to SAVE.
            m_Debug.UpdateFunc(
            delegate
            {
                KeyAnnounceUpdate();
            },
            delegate
            {
                SetPhase((int)ePhase.SAVE);
            });
            return true;
        }

        if (GetPhase() == (int)ePhase.SAVE)
        {
            // Waits out a busy save. Because END is set right after, the rest of this branch runs
            // in one frame only.
            if (UISave.I.IsBusy())
            {
                return true;
            }

            m_Debug.EndAnimation();
            SetPhase((int)ePhase.END);
            // The list is cleared and refilled. Every label from just after NONE up to just before
            // MAX is read, and all non FREE_BATTLE stages are skipped.
            GlobalParam.I.s.FreeStageList.Clear();
            for (StageLabel i = StageLabel.NONE + 1; i < StageLabel.MAX; i++)
            {
                Stage _stage = ExcelDBController.GetData(i);
                if (_stage.Stype != eStageType.FREE_BATTLE)
                {
                    continue;
                }

                //デバッグ設定が有効であればフラグチェックを無視する
                if (StaticParam.GetDebugEnable(eDebugSave.FLEE_OPEN))
                {
                    //解放条件と世界観が異なっていれば除外する
                    eStoryType _storytype = GlobalParam.I.GetStoryType(i);
                    // With the FLEE_OPEN debug flag on, stage flags are not checked, and only
                    // stages of the other story side are dropped. For example, in a DS game a
                    // CS_WAR stage hits continue, while a DS_TRUE stage is added. If the current
                    // story type is neither DS nor CS, every free battle stage is kept.
                    if (GlobalParam.I.GetStoryType() == eStoryType.DS)
                    {
                        //物語側について
                        switch (_storytype)
                        {
                            case eStoryType.CS:
                            case eStoryType.CS_TRUE:
                            case eStoryType.CS_WAR:
                                continue;
                        }
                    }
                    else if (GlobalParam.I.GetStoryType() == eStoryType.CS)
                    {
                        //物語側について
                        switch (_storytype)
                        {
                            case eStoryType.DS:
                            case eStoryType.DS_TRUE:
                            case eStoryType.DS_WAR:
                                continue;
                        }
                    }
                }
                else if (!GlobalParam.I.CheckFlag(_stage.FlagLabel, _stage.Operation, _stage.OperationParam))
                {
                    //成立条件が揃っていなければ除外する
                    continue;
                }

                GlobalParam.I.s.FreeStageList.AddEx(i);
            }
            

            // Restores the top menu, passing the current money to the money window before it
            // animates. startSubMenu is false here, unlike the key config and manual sequences.
            m_Top.commandMenu.StartMainAnimation((int)eWorldMapMenu.MAX);
            m_Top.sceneName.StartAnimation();
            m_Top.moneyWindow.SetParam(GlobalParam.I.s.Mony);
            m_Top.moneyWindow.StartAnimation();
            m_Top.operationInfo.StartAnimation();
            m_Top.UpdateMainMenu(true);
            m_Top.startSubMenu = false;
            Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu);
            return true;
        }

        return false;
    }

    /// <summary>
    /// An int with no matching enum member comes back as its number in text form.
    /// </summary>
    protected override string GetPhaseName(int no)
    {
        return ((ePhase)no).ToString();
    }

    //--------------------------------------------------------------------------------------------------------------
    // 継承メソッド
    //--------------------------------------------------------------------------------------------------------------
    public override IEnumerator Senece_IAwake()
    {
        SceneAwake();
        yield break;
    }
    public override IEnumerator Seq_IStart()
    {
        m_Top = Scene_WorldMap_Behaviour.R.MENU.top;
        m_Debug = Scene_WorldMap_Behaviour.R.MENU.debugMenu;
        yield return Seq_Start_IEnd();
    }
    public override IEnumerator Seq_IEnd()
    {
        yield return Seq_End_IEnd();
        m_Top = null;
        m_Debug = null;
    }
    public override void Seq_Update()
    {
        // While a fade is running, the phase list is not updated at all.
        if (Scene_System_Behaviour.R.isFade())
        {
            return;
        }
        Seq_ListUpdate();
    }
}
