/*
 * Moves the two in-memory slot data blocks to and from numbered save slots. StartLoad reads a slot
 * file and copies its two entries into GlobalParam. StartSave starts a coroutine on GameSystem
 * that plays the save UI animation, writes the slot file and then the system file, and runs the
 * end callback. m_Busy stays true until that whole sequence finishes, so callers can poll IsBusy.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using lorriMex;
using UnityEngine.UI;

public static class MSaveLoad
{
    public static void StartLoad(int slot_no)
    {
        // Both blocks are reset first, then replaced by the entries at index 0 and 1 of the loaded
        // slot.
        GlobalParam.I.SlotData1.Initialize();
        GlobalParam.I.SlotData2.Initialize();

        // Compression is used only when the slot header marks the slot as both saved and
        // compressed.
        bool compress = StaticParam.system.Data.slotHeader[slot_no].isSave && StaticParam.system.Data.slotHeader[slot_no].useCompress;
        StaticParam.slot[slot_no].Load(compress);

        GlobalParam.I.SlotData1 = StaticParam.slot[slot_no].Data.GetData(0);
        GlobalParam.I.SlotData2 = StaticParam.slot[slot_no].Data.GetData(1);
    }

    /// <summary>
    /// Start time of a visible save, used to keep the save message on screen for at least one
    /// second.
    /// </summary>
    static float m_SaveloadTime = 0;
    static bool m_Busy = false;
    
    public static bool IsBusy()
    {
        return m_Busy;
    }
    
    /// <summary>
    /// A slot_no of -1 skips the slot file and writes only system data. m_Busy is set before the
    /// coroutine starts, so IsBusy is already true when this call returns.
    /// </summary>
    public static void StartSave(int slot_no = -1, bool saveing_view = false, Action end_callback = null)
    {
        m_Busy = true;
        GameSystem.I.StartCoroutine(_StartSave(slot_no, saveing_view, end_callback));
    }
    
    static IEnumerator _StartSave(int slot_no, bool saveing_view, Action end_callback)
    {
        m_Busy = true;
        if (saveing_view)
        {
            m_SaveloadTime = Time.realtimeSinceStartup;
        }

        if (saveing_view)
            UISave.I.StartAnimation(true, true, false);

        else
            UISave.I.StartAnimation(false, false, true);
        
        yield return null;

        while (UISave.I.IsAnimation())
        {
            yield return null;
        }

        if (saveing_view)
        {
            float wait_time = 0.2f;
            while (wait_time > 0)
            {
                wait_time -= Time.unscaledDeltaTime;
                yield return null;
            }
        
            yield return null;
        }

        if (slot_no >= 0)
        {
            //セーブファイルに情報を入れる込む
            yield return StaticParam.slot[slot_no].Data.SetData(GlobalParam.I.SlotData1, 0);
            // Index 0 and 1 match the order StartLoad reads them back in.
            yield return StaticParam.slot[slot_no].Data.SetData(GlobalParam.I.SlotData2, 1);

            //ファイルに書き込む
            StaticParam.slot[slot_no].Save(true, false);

            while (StaticParam.slot[slot_no].IsBusy())
            {
                yield return null;
            }

            // The header is refreshed from SlotData1 only after the slot file write has finished.
            StaticParam.system.Data.slotHeader[slot_no].SetData(GlobalParam.I.SlotData1.SaveData);
        }

        //システムデータを書き込む
        StaticParam.system.Save(false, true);

        while (StaticParam.system.IsBusy())
        {
            yield return null;
        }

        // For example, if the save took 0.4 s from the recorded start, the loop below waits about
        // 0.6 s more.
        if (saveing_view)
        {
            //最短表示するための処理
            while (Time.realtimeSinceStartup - m_SaveloadTime < 1.0f)
            {
                yield return null;
            }
        }

        if (saveing_view)
        {
            SoundManager.I.PlaySE((int) DF.SE_SAVELOAD);
        }

        if (end_callback != null)
        {
            end_callback();
        }
        
        //メッセージを消す
        if (saveing_view)
        {
            UISave.I.EndAnimation();
        }
        
        yield return null;

        // Cleared only after the callback and one more frame, so the callback still sees IsBusy as
        // true.
        m_Busy = false;
    }
}
