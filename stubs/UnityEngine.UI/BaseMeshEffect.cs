// Stand-in for UnityEngine.UI.BaseMeshEffect (the engine's UI package): a component that changes the
// vertices of the graphic on its object; its graphic calls ModifyMesh when it is rebuilt.
namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : MonoBehaviour
    {
        private Graphic m_Graphic;

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                {
                    m_Graphic = GetComponent<Graphic>();
                }
                return m_Graphic;
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
