/*
 * Stores animation type entries indexed by AnimeTypeLabel, each pairing attack and event type
 * numbers with an animator trigger; AnimeType_DataObject wraps the list as a ScriptableObject
 * asset.
 */
using System;
using UnityEngine;
using lorriMex;

[Serializable]
public class AnimeType_Data
{
    [SerializeField, EnumListLabel(typeof(AnimeTypeLabel))]
    public AnimeType[] ListArray;

    public AnimeType GetData(AnimeTypeLabel id)
    {
        return ListArray[(int)id];
    }

    public AnimeType GetData(string label_name)
    {
        // Linear scan that returns the first entry whose label string matches exactly, or null
        // when none does.
        for (int i = 0; i < ListArray.Length; i++)
        {
            if (ListArray[i].AnimeTypeLabel_string == label_name)
                return ListArray[i];
        }
        return null;
    }
}

[System.Serializable]
public class AnimeType
{
    public AnimeTypeLabel AnimeTypeLabel;
    public string AnimeTypeLabel_string;

    public int AttackType;
    public int EventType;

    public eAnimatorTrigger AnimatorTrigger;
}

public class AnimeType_DataObject : ScriptableObject
{
    public AnimeType_Data Data;
    public int GetListArrayNum()
    {
        return Data.ListArray.Length;
    }
}
