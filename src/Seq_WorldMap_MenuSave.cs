/*
 * A serializable pair of item and character info, with the character part optional, plus the world
 * map menu sequence for the save screen. In MAIN the slot list takes cursor and page input.
 * Pressing A on an empty slot saves at once, and on a used slot it opens a yes/no dialog first.
 * Both save paths gather slot data, record the slot as the continue slot and the last save/load
 * position, and start the save with the list redraw as a callback. Input is held while the list
 * cannot update or while UISave is busy. Pressing B restores the top menu and returns to the Menu
 * sequence.
 */
using System.Collections;
using lorriMex;

[System.Serializable]
public class CustomEquipInfo
{
    public ItemInfo pItemInfo;
    public CharaInfo pCharaInfo;

    /// <summary>
    /// The character info defaults to null when only an item is given.
    /// </summary>
    public CustomEquipInfo(ItemInfo _info, CharaInfo _chara = null)
    {
        pItemInfo = _info;
        pCharaInfo = _chara;
    }
}
public class Seq_WorldMap_MenuSave : SeqBase
{
    //--------------------------------------------------------------------------------------------------------------
    // メンバ変数
    //--------------------------------------------------------------------------------------------------------------
    private WorldMap_Menu_Top m_Top;

    /// <summary>
    /// Public, unlike the other panel fields, but it is still set in Seq_IStart and cleared in
    /// Seq_IEnd.
    /// </summary>
    public UISaveLoad m_SaveLoad;
    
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
        m_SaveLoad.StartAnimation();
        // Both flags are false here, while the load sequence passes true as the second argument.
        m_SaveLoad.Initialize(SystemTextLabel.TXT_SCENE_SAVE, false, false);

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
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);

            // メッセージ
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_SAVE);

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
            // Input is held while the list cannot update, and also while UISave reports busy from
            // a save that may still be running.
            if (!m_SaveLoad.GetUpdateEnable())
            {
                return true;
            }
            if (UISave.I.IsBusy())
            {
                return true;
            }
            if(GameSystem.I.FuncLaungageChange())
            {
                return true;
            }
            // If both up and down repeat, down wins with 1. The branch returns even when nothing
            // moved.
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
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
            {
                int select = m_SaveLoad.GetListSelect();
                // A slot with no save is written without asking, and a used slot must be confirmed
                // in the dialog.
                if (!StaticParam.system.Data.slotHeader[select].isSave)
                {
                    //初回セーブ前はダイアログを挟まずそのままセーブ
                    GlobalParam.I.SlotData1.SetData();
                    // ClearNum is checked after SetData has run. This code only ever sets
                    // hardClear to true, never back to false.
                    GlobalParam.I.SlotData2.Initialize();
                    if (GlobalParam.I.SlotData1.SaveData.ClearNum > 0)
                    {
                        StaticParam.system.Data.hardClear = true;
                    }

                    StaticParam.system.Data.continueSlot = select;
                    StaticParam.system.Data.lastSaveLoadSlot = select;
                    StaticParam.system.Data.lastSaveLoadScroll = m_SaveLoad.GetScrollPos();
                    // The continue slot, last slot and scroll are stored before the save starts.
                    MSaveLoad.StartSave(select, true, m_SaveLoad.ListRedraw);
                }
                else
                {
                    SetPhase((int)ePhase.DIALOG);
                    KeyAnnounceUpdate();
                    // 確認ダイアログ
                    UIDialogCommon.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true);
                    // The dialog was opened with DF.SE_OK, and SE_OK is also played below in the
                    // same frame.
                    UIDialogCommon.I.AddText(SystemTextLabel.TXT_DIALOG_MES_SAVE);
                    UIDialogCommon.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
                    UIDialogCommon.I.StartDialog();
                }
                // Played on both paths, the immediate save and the dialog.
                SoundManager.I.PlaySE((int)DF.SE_OK);
                return true;
            }
            // There is no category switch here, unlike the load screen.
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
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

            if (UIDialogCommon.I.GetActive()) 
            {
                return true;
            }
            // Read only after the dialog has closed.
            int select = UIDialogCommon.I.GetSelectPos();
            if (select == (int)UIDialogCommon.eSelect.YES)
            {
                // Repeats the immediate save steps from MAIN for the confirmed slot.
                GlobalParam.I.SlotData1.SetData();
                GlobalParam.I.SlotData2.Initialize();
                if (GlobalParam.I.SlotData1.SaveData.ClearNum > 0)
                {
                    StaticParam.system.Data.hardClear = true;
                }

                int _slot = m_SaveLoad.GetListSelect();
                StaticParam.system.Data.continueSlot = _slot;
                StaticParam.system.Data.lastSaveLoadSlot = _slot;
                StaticParam.system.Data.lastSaveLoadScroll = m_SaveLoad.GetScrollPos();
                MSaveLoad.StartSave(_slot, true, m_SaveLoad.ListRedraw);
                // Goes back to MAIN, where input waits while UISave is busy.
                SetPhase((int)ePhase.MAIN);
                KeyAnnounceUpdate();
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
        // While a fade is running, no phase handler runs.
        if (Scene_System_Behaviour.R.isFade())
        {
            return;
        }
        Seq_ListUpdate();
    }
}
