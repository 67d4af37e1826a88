/*
 * Asset that stores separate lists of map events, enemies and objects; each list starts empty, so
 * a newly created asset has no entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
/// <summary>イベント・敵・表示物体のScriptableObjectデータ</summary>
public class Map_O_ScriptableObject : ScriptableObject
{
    public List<MAP_EVENT> EventList = new List<MAP_EVENT>();
    public List<MAP_ENEMY> EnemyList = new List<MAP_ENEMY>();
    public List<MAP_OBJECT> ObjectList = new List<MAP_OBJECT>();
}
