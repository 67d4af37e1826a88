/*
 * Stores BGM entries indexed by BGMFileLabel, each with file names, two volume values and a loop
 * flag; BGMFile_DataObject wraps the list as a ScriptableObject asset.
 */
using System;
using UnityEngine;
using lorriMex;

[Serializable]
public class BGMFile_Data
{
    [SerializeField, EnumListLabel(typeof(BGMFileLabel))]
    public BGMFile[] ListArray;

    public BGMFile GetData(BGMFileLabel id)
    {
        // Relies on entry i belonging to the label whose value is i; an out-of-range value throws.
        return ListArray[(int)id];
    }

    public BGMFile GetData(string label_name)
    {
        for (int i = 0; i < ListArray.Length; i++)
        {
            if (ListArray[i].BGMFileLabel_string == label_name)
                return ListArray[i];
        }
        return null;
    }
}

[System.Serializable]
public class BGMFile
{
    public BGMFileLabel BGMFileLabel;
    public string BGMFileLabel_string;

    public string[] FileName;

    public float VolumeSwitch;
    public float VolumePS;

    public bool Loop;
}

public class BGMFile_DataObject : ScriptableObject
{
    public BGMFile_Data Data;
    public int GetListArrayNum()
    {
        return Data.ListArray.Length;
    }
}
