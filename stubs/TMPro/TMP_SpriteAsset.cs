// Stand-in for TMPro.TMP_SpriteAsset (TextMeshPro): the sprite sheet that inline sprite tags of a text
// point at; callers only hand it from one text to another.
using UnityEngine;

namespace TMPro
{
    public class TMP_SpriteAsset : ScriptableObject
    {
    }
}
