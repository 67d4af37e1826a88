/*
 * PS4 asset copy step, whose override copies nothing at all.
 */
using UnityEngine;


public class Platform_DataCopy_PS4 : Platform_DataCopyBase
{

    public override void AssetBundleCopy()
    {
        return;
    }
}
