// Stand-in for TMPro.TMP_ColorGradient (TextMeshPro): a named asset holding the corner colors of a
// text gradient that callers read (the top two).
using UnityEngine;

namespace TMPro
{
    public class TMP_ColorGradient : ScriptableObject
    {
        public Color topLeft = Color.white;
        public Color topRight = Color.white;
    }
}
