/*
 * Stores bust-up entries indexed by BustupLabel, each naming a bust-up file and a cut-in file with
 * a create count for each; Bustup_DataObject wraps the list as a ScriptableObject asset.
 */
using System;
using UnityEngine;
using lorriMex;

[Serializable]
public class Bustup_Data
{
    [SerializeField, EnumListLabel(typeof(BustupLabel))]
    public Bustup[] ListArray;

    public Bustup GetData(BustupLabel id)
    {
        // The enum's integer value selects the entry directly, so array order must follow the
        // enum.
        return ListArray[(int)id];
    }

    public Bustup GetData(string label_name)
    {
        for (int i = 0; i < ListArray.Length; i++)
        {
            if (ListArray[i].BustupLabel_string == label_name)
                return ListArray[i];
        }
        return null;
    }
}

[System.Serializable]
public class Bustup
{
    public BustupLabel BustupLabel;
    public string BustupLabel_string;

    public string BustupFileName;
    public int BustupCreateNum;

    public string CutInFileName;
    public int CutInCreateNum;
}

public class Bustup_DataObject : ScriptableObject
{
    public Bustup_Data Data;
    public int GetListArrayNum()
    {
        return Data.ListArray.Length;
    }
}
