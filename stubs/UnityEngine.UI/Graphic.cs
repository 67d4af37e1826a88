// Stand-in for UnityEngine.UI.Graphic (the engine's UI package): keeps its color and material and,
// when its vertices are dirty, rebuilds its quad through the mesh effects on its object (ModifyMesh).
// It draws nothing.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private static Material s_DefaultGraphicMaterial;
        private Color m_Color = Color.white;
        private Material m_Material;
        private bool m_VerticesDirty = true;
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        private static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultGraphicMaterial == null)
                {
                    s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultGraphicMaterial;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; SetVerticesDirty(); }
        }

        // With none set, the shared default material is returned, as callers copy it.
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public virtual void SetVerticesDirty()
        {
            m_VerticesDirty = true;
        }

        // Stands for the canvas update at the end of the frame: a dirty graphic is rebuilt.
        private void LateUpdate()
        {
            if (m_VerticesDirty)
            {
                Rebuild();
            }
        }

        // The quad of the rect in the graphic's color, then every enabled mesh effect on the object.
        private void Rebuild()
        {
            m_VerticesDirty = false;
            m_Vertices.Clear();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect();
            AddVert(new Vector3(r.xMin, r.yMin, 0f));
            AddVert(new Vector3(r.xMin, r.yMax, 0f));
            AddVert(new Vector3(r.xMax, r.yMax, 0f));
            AddVert(new Vector3(r.xMax, r.yMin, 0f));

            var vh = new VertexHelper(m_Vertices);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
            {
                if (effect.enabled)
                {
                    effect.ModifyMesh(vh);
                }
            }
        }

        private void AddVert(Vector3 position)
        {
            UIVertex v = new UIVertex();
            v.position = position;
            v.color = m_Color;
            m_Vertices.Add(v);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
