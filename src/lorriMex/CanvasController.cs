/*
 * Turns a canvas on or off by enabling the Canvas and setting the CanvasGroup alpha to 1 or 0.
 * Reset or the context menu fills both references from this object.
 */
using UnityEngine;

namespace lorriMex
{
  public class CanvasController : MonoBehaviour
  {
    [SerializeField] private Canvas m_Canvas;
    [SerializeField] private CanvasGroup m_CanvasGroup;

    private void Reset()
    {
      FindComponent();
    }

    [ContextMenu("FindComponent")]
    private void FindComponent()
    {
      m_Canvas = GetComponent<Canvas>();
      m_CanvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetActive(bool flag)
    {
      if (m_Canvas != null)
      {
        m_Canvas.enabled = flag;
      }
      if (m_CanvasGroup != null)
      {
        m_CanvasGroup.alpha = flag ? 1 : 0;
      }
    }
  }
}
