// Stand-in for UIGradientUtils of the UI extensions (UnityEngine.UI.Extensions): the direction of a
// gradient angle and the matrix that maps a vertex of a rect to its place along the gradient.
using System;

namespace UnityEngine.UI.Extensions
{
    public static class UIGradientUtils
    {
        // x runs across the gradient, y along it: 0 at the rect's edge the gradient starts from,
        // 1 at the edge it ends at.
        public struct Matrix2x3
        {
            public float m00, m01, m02, m10, m11, m12;

            public static Vector2 operator *(Matrix2x3 m, Vector2 v)
            {
                return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
            }
        }

        // The unit direction of an angle in degrees, 0 pointing right and 90 up.
        public static Vector2 RotationDir(float angle)
        {
            double rad = angle * Math.PI / 180.0;
            return new Vector2((float)Math.Cos(rad), (float)Math.Sin(rad));
        }

        // Tilts the direction so that the angle holds on the rect as it is drawn, not on a square.
        public static Vector2 CompensateAspectRatio(Rect rect, Vector2 dir)
        {
            if (rect.width == 0f || rect.height == 0f)
            {
                return dir;
            }
            float x = dir.x * rect.width / rect.height;
            float y = dir.y;
            float len = (float)Math.Sqrt(x * x + y * y);
            return new Vector2(x / len, y / len);
        }

        // Maps a local position to the rect's square (each side from -0.5 to 0.5), projects it on the
        // direction and on its normal, and scales so the corners land on 0 and 1.
        public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
        {
            float w = rect.width != 0f ? rect.width : 1f;
            float h = rect.height != 0f ? rect.height : 1f;
            float cx = rect.x + rect.width * 0.5f;
            float cy = rect.y + rect.height * 0.5f;
            float k = 1f / (Math.Abs(dir.x) + Math.Abs(dir.y));
            var m = new Matrix2x3();
            m.m00 = -dir.y * k / w;
            m.m01 = dir.x * k / h;
            m.m02 = 0.5f - (m.m00 * cx + m.m01 * cy);
            m.m10 = dir.x * k / w;
            m.m11 = dir.y * k / h;
            m.m12 = 0.5f - (m.m10 * cx + m.m11 * cy);
            return m;
        }
    }
}
