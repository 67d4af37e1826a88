/*
 * Holds one save slot's list number, slot number and header together, exactly as the constructor
 * receives them.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using lorriMex;

public class SaveLoadSlotInfo
{
    public SaveLoadSlotInfo( int list_no, int slot_no, SaveSlotHeader _pHeader )
    {
        listNo = list_no;
        slotNo = slot_no;
        pHeader = _pHeader;
    }

    public int listNo;
    public int slotNo;
    public SaveSlotHeader pHeader;
}
