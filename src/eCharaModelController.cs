/*
 * Stores character model entries indexed by CharaModelLabel, each giving asset bundle, directory
 * and file names plus body, top and per-axis SS offsets.
 */
using System;
using UnityEngine;
using lorriMex;

[Serializable]
public class CharaModel_Data
{
    [SerializeField, EnumListLabel(typeof(CharaModelLabel))]
    public CharaModel[] ListArray;

    public CharaModel GetData(CharaModelLabel id)
    {
        return ListArray[(int)id];
    }

    public CharaModel GetData(string label_name)
    {
        // Linear search by label string; the first match wins and null means no match.
        for (int i = 0; i < ListArray.Length; i++)
        {
            if (ListArray[i].CharaModelLabel_string == label_name)
                return ListArray[i];
        }
        return null;
    }
}

[System.Serializable]
public class CharaModel
{
    public CharaModelLabel CharaModelLabel;
    public string CharaModelLabel_string;

    public string AssetBundleName;
    public string DirName;
    public string FileName;

    public float[] BodyOffset;
    public float[] TopOffset;

    public float SSOffsetX;
    public float SSOffsetY;
    public float SSOffsetZ;
}
