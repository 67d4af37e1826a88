/*
 * Debug text panel shown and hidden through its CanvasGroup alpha; SetParam writes the text and
 * always makes it visible.
 */
using UnityEngine;
using TMPro;

public class UIBattleDebug : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_CanvasGroup;
    [SerializeField]
    private TextMeshProUGUI m_Text;

    public void SetActive(bool flag)
    {
        m_CanvasGroup.alpha = flag ? 1 : 0;
    }

    public void SetParam(string text)
    {
        SetActive(true);
        WrappingText.SetTextEx(m_Text, text);
    }
}
