/*
 * Asset that stores three map dimensions and a flat array of MapChipData, each holding a chip
 * label and a height value.
 */
using UnityEngine;

[System.Serializable]
/// <summary>3Dマップチップデータ</summary>
public class Map_C_ScriptableObject : ScriptableObject
{
    public int MapSizeX;
    public int MapSizeY;
    public int MapSizeZ;
    public MapChipData[] pData5;
}

[System.Serializable]
public class MapChipData
{
    public MapChipLabel chipLabel;
    public int chipHeight10;
}
