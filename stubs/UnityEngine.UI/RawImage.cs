// Stand-in for UnityEngine.UI.RawImage (the engine's UI package): keeps the texture it shows; draws nothing.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; SetVerticesDirty(); }
        }
    }
}
