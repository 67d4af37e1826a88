/*
 * Serializable storage for a parsed script: its lines, named labels and system entries, plus a
 * current line position. ScpData is the asset form and ScpCopyData is a plain class of the same
 * shape with larger starting capacities. init empties all three lists and rewinds linePos to 0,
 * and each entry type has a Copy method that builds a new instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScpData : ScriptableObject
{
    public int linePos;

    public void init()
    {
        linePos = 0;
        line.Clear();
        label.Clear();
        sys.Clear();
    }

    /// <summary>
    /// The constructor arguments only preset list capacity; the lists still start empty.
    /// </summary>
    public List<ScpLineData> line = new List<ScpLineData>(64);
    public List<ScpLabelData> label = new List<ScpLabelData>(64);
    public List<ScpSystemData> sys = new List<ScpSystemData>(64);
}

//call等処理中のスクリプトを保持しておく為にコピーする時の構造
[System.Serializable]
public class ScpCopyData
{
    public int linePos;

    public void init()
    {
        linePos = 0;
        line.Clear();
        label.Clear();
        sys.Clear();
    }

    /// <summary>
    /// Larger starting capacities than ScpData, so copied scripts can be added without early
    /// regrowth.
    /// </summary>
    public List<ScpLineData> line = new List<ScpLineData>(1024);
    public List<ScpLabelData> label = new List<ScpLabelData>(512);
    public List<ScpSystemData> sys = new List<ScpSystemData>(512);
}

[System.Serializable]
public class ScpLineData
{
    public eScpLineState state;
    public int stackNum;
    public int listPos;
    public float paramTime;
    public float[] paramTimeXY = new float[2];
    public float waitTime;
    public List<string> list = new List<string>(64);

    public ScpLineData Copy()
    {
        // Only state, stackNum, listPos and the list strings are carried over; paramTime,
        // paramTimeXY and waitTime keep their defaults in the copy.
        ScpLineData copy = new ScpLineData();
        copy.state = this.state;
        copy.stackNum = stackNum;
        copy.listPos = listPos;

        copy.state = state;

        // The strings go into a new list, so adding to or removing from the copy's list does not
        // change the original.
        for (int i = 0; i < this.list.Count; i++)
        {
            copy.list.Add(list[i]);
        }
        return copy;
    }
}

[System.Serializable]
public class ScpLabelData
{
    public int linePos;
    public string name;

    public ScpLabelData Copy()
    {
        // Both fields are copied; since string is immutable, sharing the name reference is
        // harmless.
        ScpLabelData copy = new ScpLabelData();
        copy.linePos = linePos;
        copy.name = name;
        return copy;
    }
}

[System.Serializable]
public class ScpSystemData
{
    public int linePos;
    public string name;

    public ScpSystemData Copy()
    {
        ScpSystemData copy = new ScpSystemData();
        copy.linePos = linePos;
        copy.name = name;
        return copy;
    }
}
