// Stand-in for UnityEngine.UI.ScrollRect (the engine's UI package): the content and viewport rects and
// the directions it scrolls in; callers move the content themselves.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        public RectTransform viewport { get; set; }

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;
    }
}
