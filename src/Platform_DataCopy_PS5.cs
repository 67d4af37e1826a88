/*
 * PS5 asset copy step, whose override copies nothing at all.
 */
using UnityEngine;


public class Platform_DataCopy_PS5 : Platform_DataCopyBase
{
    public override void AssetBundleCopy()
    {
        return;
    }
}
