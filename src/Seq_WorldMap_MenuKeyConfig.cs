/*
 * A world map menu sequence for the key config panel, with the same shape as the debug menu
 * sequence. The panel is filled from the saved system key config and gets input during MAIN. Its
 * second callback moves to SAVE. Once UISave is no longer busy, SAVE ends the panel, restores the
 * top menu with its sub menu, and goes back to the Menu sequence.
 */
using System.Collections;
using lorriMex;

public class Seq_WorldMap_MenuKeyConfig : SeqBase
{
    //--------------------------------------------------------------------------------------------------------------
    // メンバ変数
    //--------------------------------------------------------------------------------------------------------------
    private WorldMap_Menu_Top m_Top;
    /// <summary>
    /// Taken from the scene in Seq_IStart and cleared in Seq_IEnd.
    /// </summary>
    private UIKeyConfig m_KeyConfig;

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
        SAVE,
        END,
    }

    private IEnumerator SeqStart_Top()
    {
        m_KeyConfig.StartAnimation();
        // The panel starts from the key config stored in the system data.
        m_KeyConfig.Initialize(StaticParam.system.Data.keyConfig, false);

        SetPhase((int)ePhase.MAIN);
        // Comes after SetPhase so that the MAIN-only announce handler writes the hints.
        KeyAnnounceUpdate();

        yield break;
    }

    private IEnumerator SeqEnd_Top()
    {
        while (m_KeyConfig.IsAnimation()) yield return null;
    }

    private void PhaseKeyAnnounceUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            m_KeyConfig.SetKeyAnnounce();
        }
    }

    private bool PhaseUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            m_KeyConfig.UpdateFunc(
            delegate
            {
                KeyAnnounceUpdate();
            },
            delegate
            {
                // This close callback is the only move out of MAIN.
                SetPhase((int)ePhase.SAVE);
            });
            return true;
        }

        if (GetPhase() == (int)ePhase.SAVE)
        {
            // Holds in SAVE while a save is busy, and then runs the return steps once, since END
            // is set next.
            if (UISave.I.IsBusy())
            {
                return true;
            }

            m_KeyConfig.EndAnimation();
            SetPhase((int)ePhase.END);

            m_Top.commandMenu.StartMainAnimation((int)eWorldMapMenu.MAX);
            // Unlike the debug sequence, the sub menu is animated again and startSubMenu is set to
            // true.
            m_Top.commandMenu.StartSubAnimation(5);
            m_Top.sceneName.StartAnimation();
            m_Top.moneyWindow.StartAnimation();
            m_Top.operationInfo.StartAnimation();
            m_Top.startSubMenu = true;
            Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu);
            return true;
        }

        // INIT and END are not handled here.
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
        m_KeyConfig = Scene_WorldMap_Behaviour.R.MENU.keyConfig;
        yield return Seq_Start_IEnd();
    }
    public override IEnumerator Seq_IEnd()
    {
        yield return Seq_End_IEnd();
        m_Top = null;
        m_KeyConfig = null;
    }
    public override void Seq_Update()
    {
        // Skips phase updates while a fade is running.
        if (Scene_System_Behaviour.R.isFade())
        {
            return;
        }
        Seq_ListUpdate();
    }
}
