/*
 * Fills a difficulty description panel by setting its label and info text from localised text
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// モード選択難易度説明プレハブ
/// </summary>
public class Title_DiffcultyInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI m_TextLabel = null;
    [SerializeField] private TextMeshProUGUI m_TextInfo  = null;

    public void SetText( SystemTextLabel label_text, SystemTextLabel info_text)
    {
        m_TextLabel.SetLanguageText( label_text);
        m_TextInfo .SetLanguageText( info_text);
    }
}
