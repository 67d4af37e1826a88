/*
 * Mesh effect that tints each UI vertex by blending two colors along a direction set by m_angle.
 * Unless m_ignoreRatio is set, the direction is first corrected for the rect's aspect ratio. Each
 * vertex position is mapped through UIGradientUtils' local position matrix, and the mapped y
 * selects the blend, from m_Color2 at 0 to m_Color1 at 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

[AddComponentMenu("UI/Effects/UI Gradient")]
public class UIGradient : BaseMeshEffect
{
    [SerializeField]
    Color m_Color1 = Color.white;

    [SerializeField]
    Color m_Color2 = Color.white;

    // 角度 -180～180
    [Range(-180f,180f)]
    public float m_angle;

    // アスペクト比を無視する 基本true
    public bool m_ignoreRatio = true;

    /// <summary>
    /// 色の設定
    /// </summary>
    /// <param name="color1"></param>
    /// <param name="color2"></param>
    public void SetColor(Color color1 , Color color2)
    {
        m_Color1 = color1;
        m_Color2 = color2;
    }
    
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!enabled)
            return;

        // 画像のサイズ取得
        Rect rect = graphic.rectTransform.rect;

        // 傾き取得
        Vector2 dir = UIGradientUtils.RotationDir(m_angle);

        // アスペクト比を考慮する場合
        if (!m_ignoreRatio)
            dir = UIGradientUtils.CompensateAspectRatio(rect, dir);

        // 傾きに法った色付け
        var matrix = UIGradientUtils.LocalPositionMatrix(rect, dir);

        UIVertex vertex = new UIVertex();
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            var position = matrix * vertex.position;
            // The existing vertex color is multiplied, not replaced. Color.Lerp clamps its factor,
            // so positions outside 0..1 take the end colors.
            vertex.color *= Color.Lerp(m_Color2, m_Color1, position.y);
            vh.SetUIVertex(vertex, i);
        }

    }

}
