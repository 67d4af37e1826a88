// Stand-in for UnityEngine.UI.ScrollRect (the engine's UI package): the content and viewport rects and
// the directions it scrolls in; callers move the content themselves.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        private RectTransform m_Content;
        private RectTransform m_Viewport;
        private bool m_Horizontal = true;
        private bool m_Vertical = true;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }
    }
}
