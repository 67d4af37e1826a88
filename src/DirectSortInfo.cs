/*
 * Pairs a direction with an integer key that CompareID sorts on.
 */
using UnityEngine;

public class DirectSortInfo
{
    public eDirect     direct;
    public int         sortParam;

    public DirectSortInfo(eDirect _direct, int _param)
    {
        direct = _direct;
        sortParam = _param;
    }

    /// <summary>
    /// Orders larger sortParam first; equal keys compare as 0.
    /// </summary>
    static public int CompareID(System.Object r, System.Object l)
    {
        DirectSortInfo  left  = (DirectSortInfo)r;
        DirectSortInfo  right = (DirectSortInfo)l;

        if (left.sortParam < right.sortParam)
            return 1;

        if (left.sortParam > right.sortParam)
            return -1;

        return 0;
    }
}
