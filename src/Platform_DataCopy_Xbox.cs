/*
 * Xbox asset copy step: it does the same copy as Steam from the Xbox folder, with paths written
 * using backslash separators.
 */
using UnityEngine;


public class Platform_DataCopy_Xbox : Platform_DataCopyBase
{
    public static readonly string INLINE_SPRITE_SRC = "Assets\\PublishData\\Xbox\\Image\\InLineSprite";
    public static readonly string INLINE_SPRITE_DST = "Assets\\Resources\\Font\\InLineSprite";

    public override void AssetBundleCopy()
    {
        Copy_Dir(INLINE_SPRITE_SRC, INLINE_SPRITE_DST);
    }
}
