/*
 * Asset that stores a list of MapArrowList entries, each holding an int p and its own list of
 * MapArrowData values, each with an int p.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Map_A_ScriptableObject : ScriptableObject
{
    public List<MapArrowList> list;
}

[System.Serializable]
public class MapArrowList
{
    public int p;
    public List<MapArrowData> list;
}

[System.Serializable]
public class MapArrowData
{
    public int p;
}
