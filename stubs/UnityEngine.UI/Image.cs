// Stand-in for UnityEngine.UI.Image (the engine's UI package): keeps the sprite it shows; draws nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; SetVerticesDirty(); }
        }

        // Sizes the rect to the sprite's pixel size.
        public void SetNativeSize()
        {
            if (m_Sprite == null)
            {
                return;
            }
            rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
            SetVerticesDirty();
        }
    }
}
