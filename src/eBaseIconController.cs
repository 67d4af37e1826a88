/*
 * Maps each BaseIconLabel to an icon name, found by label as an array index or by label string;
 * BaseIcon_DataObject exposes the list as a ScriptableObject asset with its length.
 */
using System;
using UnityEngine;
using lorriMex;

[Serializable]
public class BaseIcon_Data
{
    [SerializeField, EnumListLabel(typeof(BaseIconLabel))]
    public BaseIcon[] ListArray;

    public BaseIcon GetData(BaseIconLabel id)
    {
        return ListArray[(int)id];
    }

    public BaseIcon GetData(string label_name)
    {
        // Returns the first exact string match, or null if none.
        for (int i = 0; i < ListArray.Length; i++)
        {
            if (ListArray[i].BaseIconLabel_string == label_name)
                return ListArray[i];
        }
        return null;
    }
}

[System.Serializable]
public class BaseIcon
{
    public BaseIconLabel BaseIconLabel;
    public string BaseIconLabel_string;

    public string IconName;
}

public class BaseIcon_DataObject : ScriptableObject
{
    public BaseIcon_Data Data;
    public int GetListArrayNum()
    {
        return Data.ListArray.Length;
    }
}
