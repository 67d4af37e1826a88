using UnityEngine;

using TMPro;

using lorriMex;

/// <summary>
/// Frame-rate view. Counts frames over each half second of unscaled time and, while the view is
/// on, shows the rate on its text.
/// </summary>
public class ProfilingUI : SingletonMonoBehaviour<ProfilingUI>
{
    [SerializeField] private TextMeshProUGUI m_Text = null;

    /// <summary>
    /// Length of one measuring interval in seconds. The code gives no figure; half a second is
    /// chosen.
    /// </summary>
    private const float INTERVAL = 0.5f;

    private bool  m_View       = false;
    private int   m_FrameCount = 0;
    private float m_Time       = 0f;

    public void SetView( bool _flag)
    {
        m_View = _flag;

        m_Text.enabled = _flag;
    }

    private void Update()
    {
        // Unscaled time, so the rate stays true while the game's time scale is changed or 0.
        m_FrameCount++;
        m_Time += Time.unscaledDeltaTime;

        if (m_Time < INTERVAL)
        {
            return;
        }

        float fps    = m_FrameCount / m_Time;
        m_FrameCount = 0;
        m_Time       = 0f;

        if (m_View)
        {
            m_Text.text = fps.ToString("F1") + " FPS";
        }
    }
}
