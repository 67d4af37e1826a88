/*
 * A world map menu sequence for the manual panel. It has a single working phase, so there is no
 * separate save step. The panel gets input during MAIN. Its second callback ends the sequence at
 * once: it moves to END, restores the top menu with its sub menu, and changes back to the Menu
 * sequence. Seq_IEnd then waits for the panel's closing animation before it drops the references.
 */
using System.Collections;
using lorriMex;

public class Seq_WorldMap_MenuManual : SeqBase
{
    //--------------------------------------------------------------------------------------------------------------
    // メンバ変数
    //--------------------------------------------------------------------------------------------------------------
    private WorldMap_Menu_Top m_Top;
    /// <summary>
    /// Taken from the scene in Seq_IStart and set to null again in Seq_IEnd.
    /// </summary>
    private UIManual m_Manual;

    //--------------------------------------------------------------------------------------------------------------
    // シーケンス
    //--------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// シーケンスの初期化。シーン開始時に呼ばれる
    /// </summary>
    private void SceneAwake()
    {
        RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top, SeqEnd_Top);
    }

    //--------------------------------------------------------------------------------------------------------------
    // フェーズ
    //--------------------------------------------------------------------------------------------------------------
    enum ePhase
    {
        INIT,
        MAIN,
        END,
    }

    private IEnumerator SeqStart_Top()
    {
        m_Manual.StartAnimation();
        // The panel is set up after its opening animation starts and before the phase becomes
        // MAIN.
        m_Manual.Initialize(false);

        SetPhase((int)ePhase.MAIN);
        KeyAnnounceUpdate();

        yield break;
    }

    private IEnumerator SeqEnd_Top()
    {
        while (m_Manual.IsAnimation()) yield return null;
    }

    private void PhaseKeyAnnounceUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            // Key hints are written only in MAIN, by the panel itself.
            m_Manual.SetKeyAnnounce(true);
        }
    }

    private bool PhaseUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            m_Manual.UpdateFunc(
            delegate
            {
                // The first callback refreshes the hints when the panel asks.
                KeyAnnounceUpdate();
            },
            delegate
            {
                // The return to the menu happens inside this callback rather than in a later
                // phase. Here the panel's EndAnimation is not called by this sequence.
                SetPhase((int)ePhase.END);

                m_Top.commandMenu.StartMainAnimation((int)eWorldMapMenu.MAX);
                // Like the key config sequence, this restarts the sub menu animation and sets
                // startSubMenu.
                m_Top.commandMenu.StartSubAnimation(5);
                m_Top.sceneName.StartAnimation();
                m_Top.moneyWindow.StartAnimation();
                m_Top.operationInfo.StartAnimation();
                m_Top.startSubMenu = true;
                Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu);
            });
            return true;
        }

        // INIT and END are not handled, so false is returned.
        return false;
    }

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
        m_Manual = Scene_WorldMap_Behaviour.R.MENU.manual;
        yield return Seq_Start_IEnd();
    }
    public override IEnumerator Seq_IEnd()
    {
        // The base end step runs first, and only then are the references dropped.
        yield return Seq_End_IEnd();
        m_Top = null;
        m_Manual = null;
    }
    public override void Seq_Update()
    {
        // The update is skipped while a fade is running.
        if (Scene_System_Behaviour.R.isFade())
        {
            return;
        }
        Seq_ListUpdate();
    }
}
