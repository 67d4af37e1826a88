// Stand-in for TMPro.TMP_ColorGradient (TextMeshPro): a named asset holding the four corner colors of
// a text gradient.
using UnityEngine;

namespace TMPro
{
    public class TMP_ColorGradient : ScriptableObject
    {
        public Color topLeft = Color.white;
        public Color topRight = Color.white;
        public Color bottomLeft = Color.white;
        public Color bottomRight = Color.white;
    }
}
