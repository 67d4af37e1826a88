/*
 * Steam asset copy step: it copies the top-level non-.meta files of the Steam inline sprite folder
 * into Resources/Font/InLineSprite, overwriting same-named files.
 */
using UnityEngine;


public class Platform_DataCopy_Steam : Platform_DataCopyBase
{
    public static readonly string INLINE_SPRITE_SRC = "Assets/PublishData/Steam/Image/InLineSprite";
    public static readonly string INLINE_SPRITE_DST = "Assets/Resources/Font/InLineSprite";

    public override void AssetBundleCopy()
    {
        Copy_Dir(INLINE_SPRITE_SRC, INLINE_SPRITE_DST);
    }
}
