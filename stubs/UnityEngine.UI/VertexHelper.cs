// Stand-in for UnityEngine.UI.VertexHelper (the engine's UI package): the vertices of a graphic
// being rebuilt, handed to the mesh effects.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices;

        internal VertexHelper(List<UIVertex> vertices)
        {
            m_Vertices = vertices;
        }

        public int currentVertCount
        {
            get { return m_Vertices.Count; }
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Vertices[i] = vertex;
        }
    }
}
