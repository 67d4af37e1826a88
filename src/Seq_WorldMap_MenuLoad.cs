/*
 * A world map menu sequence for the load screen, which shows save slots in two categories that the
 * player switches between with L1 and R1. The cursor and scroll of each category are kept in two
 * small arrays, so that switching back restores them. In MAIN, pressing A on a slot that holds a
 * save opens a yes/no dialog. The DIALOG phase waits for the dialog to close: YES fades out and
 * changes to the Load scene with the chosen slot, and NO goes back to MAIN. Pressing B animates
 * the top menu back in and returns to the Menu sequence.
 */
using System.Collections;
using lorriMex;

public class Seq_WorldMap_MenuLoad : SeqBase
{
    //--------------------------------------------------------------------------------------------------------------
    // メンバ変数
    //--------------------------------------------------------------------------------------------------------------
    private WorldMap_Menu_Top m_Top;
    private UISaveLoad m_SaveLoad; 
   
    // カテゴリー別の位置保持
    private int[] m_SlotSelect = new int[2];
    private float[] m_SlotScroll = new float[2];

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
        DIALOG,
        END,
    }

    private IEnumerator SeqStart_Top()
    {
        // Cleared on each start, so positions from an earlier visit are not kept.
        for (int i = 0; i < 2; i++) {
            m_SlotSelect[i] = 0;
            m_SlotScroll[i] = 0f;
        }

        m_SaveLoad.StartAnimation();
        m_SaveLoad.Initialize(SystemTextLabel.TXT_SCENE_LOAD, true, false);

        SetPhase((int)ePhase.MAIN);
        KeyAnnounceUpdate();

        yield break;
    }

    private IEnumerator SeqEnd_Top()
    {
        while (m_SaveLoad.IsAnimation()) yield return null;
    }

    private void PhaseKeyAnnounceUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            // The confirm hint gets the selected slot's isSave flag as its third argument. The
            // message depends on the category, and a category that is neither GAME nor AUTO sets
            // no message.
            int _select = m_SaveLoad.GetListSelect();
            SaveSlotHeader _SlotHeader = StaticParam.system.Data.slotHeader[_select];
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, _SlotHeader.isSave);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            // メッセージ
            int _category = m_SaveLoad.GetCategory();
            if (_category == (int)eSaveCategory.GAME)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_LOAD);
            }
            if (_category == (int)eSaveCategory.AUTO)
            {
                UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_CONTINUE_LOAD);
            }

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
        if (GetPhase() == (int)ePhase.DIALOG)
        {
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }

    private bool PhaseUpdate_Top()
    {
        if (GetPhase() == (int)ePhase.MAIN)
        {
            // MAIN checks its inputs in this order: update enabled, language change, up and down,
            // left and right, L1 and R1, A, then B. The first match returns, except L1 and R1,
            // which fall through to the A and B checks in the same frame.
            if (!m_SaveLoad.GetUpdateEnable())
            {
                return true;
            }
            if (GameSystem.I.FuncLaungageChange())
            {
                return true;
            }
            // Press opens the branch, and Repeat sets the step. If both up and down repeat, down
            // wins with 1. The branch returns even when nothing moved, so left and right are not
            // checked in the same frame.
            if (GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D))
            {
                int vec = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.U))
                {
                    vec = -1;
                }
                if (GameSystem.I.GetPad_Repeat(rPad.D))
                {
                    vec = 1;
                }
                if (vec != 0 && m_SaveLoad.AddSelectPos(vec))
                {
                    SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
                    KeyAnnounceUpdate();
                }
                return true;
            }
            if (GameSystem.I.GetPad_Press(rPad.L) || GameSystem.I.GetPad_Press(rPad.R))
            {
                int vec = 0;
                if (GameSystem.I.GetPad_Repeat(rPad.L))
                {
                    vec = -1;
                }
                if (GameSystem.I.GetPad_Repeat(rPad.R))
                {
                    vec = 1;
                }
                if (vec != 0 && m_SaveLoad.AddPagePos(vec))
                {
                    SoundManager.I.PlaySE((int)DF.SE_UI_PAGE);
                    KeyAnnounceUpdate();
                }
                return true;
            }
            // For example, with category 0, cursor 3 and scroll 0.5, those values are stored at
            // index 0. The category is set to 1 - 0 = 1 and read back, and the values at index 1
            // are restored.
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.L1) || GameSystem.I.GetPad_Trigger(eKeyConfig.R1))
            {
                SoundManager.I.PlaySE((int)DF.SE_CATEGORY);
                int _slot = m_SaveLoad.GetCategory();
                m_SlotSelect[_slot] = m_SaveLoad.GetSelectPosition();
                m_SlotScroll[_slot] = m_SaveLoad.GetScrollPos();
                m_SaveLoad.SetCategory(1 - _slot);
                int _slot2 = m_SaveLoad.GetCategory();
                m_SaveLoad.SetSelectPos(m_SlotSelect[_slot2], m_SlotScroll[_slot2]);
                KeyAnnounceUpdate();
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
            {
                int select = m_SaveLoad.GetListSelect();
                // A slot with no save ignores A.
                if (!StaticParam.system.Data.slotHeader[select].isSave) return true;

                SetPhase((int)ePhase.DIALOG);
                // The dialog is opened with SEFileLabel.NONE, and no OK sound is played here.
                UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE, true);
                UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_LOAD);
                UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
                UIDialogCommon.I.StartDialog();
                return true;
            }
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
                // Leaving with B does not restart the sub menu animation.
                SetPhase((int)ePhase.END);
                m_SaveLoad.EndAnimation();
                m_Top.commandMenu.StartMainAnimation((int)eWorldMapMenu.MAX);
                m_Top.sceneName.StartAnimation();
                m_Top.moneyWindow.StartAnimation();
                m_Top.operationInfo.StartAnimation();
                Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu);
                return true;
            }
            return true;
        }

        if (GetPhase() == (int)ePhase.DIALOG)
        {
            if (GameSystem.I.FuncLaungageChange())
            {
                return true;
            }

            // Stays in DIALOG until the dialog is no longer active, and only then reads the
            // choice.
            if (UIDialogCommon.I.GetActive())
            {
                return true;
            }
            int select = UIDialogCommon.I.GetSelectPos();
            if (select == (int)UIDialogCommon.eSelect.YES)
            {
                SoundManager.I.PlaySE((int)DF.SE_SAVELOAD);
                SetPhase((int)ePhase.END);
                Scene_System_Behaviour.R.StartFadeOut();
                // The list index is cast straight to SAVE_SLOT. It is also stored as the last slot
                // and scroll only for the GAME category, so loading an auto save leaves them
                // unchanged.
                GlobalParam.I.loadSlot = (SAVE_SLOT)m_SaveLoad.GetListSelect();
                if (m_SaveLoad.GetCategory() == (int)eSaveCategory.GAME)
                {
                    StaticParam.system.Data.lastSaveLoadSlot = (int)GlobalParam.I.loadSlot;
                    StaticParam.system.Data.lastSaveLoadScroll = m_SaveLoad.GetScrollPos();
                }
                // END is set before the scene change, so MAIN and DIALOG input are no longer
                // handled.
                SceneBehaviourManager.I.ChangeScene(eSceneLabel.Load,false,true);
            }
            else if (select == (int)UIDialogCommon.eSelect.NO)
            {
                SetPhase((int)ePhase.MAIN);
                KeyAnnounceUpdate();
            }

            // Runs after either choice. If the result is neither YES nor NO, the phase stays
            // DIALOG and this repeats every frame.
            KeyAnnounceUpdate();
            return true;
        }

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
        m_SaveLoad = Scene_WorldMap_Behaviour.R.MENU.saveLoad;
        yield return Seq_Start_IEnd();
    }
    public override IEnumerator Seq_IEnd()
    {
        yield return Seq_End_IEnd();
        m_Top = null;
        m_SaveLoad = null;
    }
    public override void Seq_Update()
    {
        // No input is handled while a fade is running.
        if (Scene_System_Behaviour.R.isFade())
        {
            return;
        }
        Seq_ListUpdate();
    }
}
