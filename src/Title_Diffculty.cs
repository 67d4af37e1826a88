/*
 * Drives one difficulty entry on the mode-select screen. It has a selection highlight toggled
 * through UISelectAnimation, an optional icon, and a localised name whose colour shows whether the
 * entry is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering;

/// <summary>
/// モード選択難易度設定プレハブ
/// </summary>
public class Title_Diffculty : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI m_TextName = null;

    [SerializeField] private UISelectAnimation m_SelectWindow = null;

    [SerializeField] private Image m_ImageIcon = null;

    private void Awake()
    {
        // Stopping the select animation in Awake happens before any SetSelect call.
        m_SelectWindow.Stop();
    }

    public void SetSelect( bool flag)
    {
        m_SelectWindow.SetActive( flag);
    }

    public void SetIconImage( string icon_name)
    {
        // A null or empty icon name hides the icon instead of setting one.
        if ( !string.IsNullOrEmpty( icon_name)) 
        {
            m_ImageIcon.SetIcon( icon_name);
        }
        else 
        {
            m_ImageIcon.enabled = false;
        }
    }
    public void SetText( SystemTextLabel name_text_label, bool enable)
    {
        // Enabled entries use the base text colour; disabled ones use grey.
        m_TextName.SetLanguageText( name_text_label, enable ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_GRAY);
    }
}
