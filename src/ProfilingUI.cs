using UnityEngine;

using TMPro;

using lorriMex;

/// <summary>
/// Frame-rate view: SetView shows or hides its text.
/// </summary>
public class ProfilingUI : SingletonMonoBehaviour<ProfilingUI>
{
    [SerializeField] private TextMeshProUGUI m_Text = null;

    public void SetView( bool _flag)
    {
        m_Text.enabled = _flag;
    }
}
