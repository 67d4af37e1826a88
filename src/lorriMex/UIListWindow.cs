/*
 * Serializable helper that marks a list entry unselectable by enabling m_DisableImage;
 * GetDisableFlag reports that state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lorriMex
{
[System.Serializable]
public class UIListWindow
{
    [SerializeField]
    Image         m_DisableImage = null;
    public bool GetDisableFlag()
    {
        // Without an image, the entry always reads as enabled.
        return m_DisableImage != null && m_DisableImage.enabled;
    }
    public void SetParam(bool select_flag, bool select_enable)
    {
        if(m_DisableImage != null)
        {
            m_DisableImage.enabled = !select_enable;
        }
    }
    public void SetParamJobSlot(bool select_flag, bool select_enable)
    {
        if(m_DisableImage != null)
        {
            m_DisableImage.enabled = !select_enable;
        }
    }

}

}
