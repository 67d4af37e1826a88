/*
 * Stores AI type entries indexed by AITypeLabel and finds them by label or label string;
 * AIType_DataObject wraps the list as a ScriptableObject asset.
 */
using System;
using UnityEngine;
using lorriMex;

[Serializable]
public class AIType_Data
{
    [SerializeField, EnumListLabel(typeof(AITypeLabel))]
    public AIType[] ListArray;

    public AIType GetData(AITypeLabel id)
    {
        // Entry order must match the enum values: a label whose value is 2 returns ListArray[2],
        // and a value past the end throws.
        return ListArray[(int)id];
    }

    public AIType GetData(string label_name)
    {
        for (int i = 0; i < ListArray.Length; i++)
        {
            if (ListArray[i].AITypeLabel_string == label_name)
                return ListArray[i];
        }
        return null;
    }
}

[System.Serializable]
public class AIType
{
    public AITypeLabel AITypeLabel;
    public string AITypeLabel_string;
    public bool VisibleFlag;

    public string IconName;
    public rLanguageText name_text;
    public rLanguageText info_text;

    public eAIRange AIRange;            //@eAIRange
    public bool[]   HealBonus;          //@回復ボーナス
    public int[]    AIPersonalityType;  //@AIの性格(割合)
}

public class AIType_DataObject : ScriptableObject
{
    public AIType_Data Data;
    public int GetListArrayNum()
    {
        return Data.ListArray.Length;
    }
}
