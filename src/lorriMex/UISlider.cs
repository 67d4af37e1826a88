/*
 * Maps an integer range onto a Scrollbar. Initialize stores the range and starting position, and
 * SetParam moves the handle and reports the clamped value through the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace lorriMex
{

public class UISlider : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup     m_HideObject = null;
    [SerializeField]
    private Scrollbar       m_UIScrollbar = null;
    public void SetActive(bool flag)
    {
        m_HideObject.alpha = flag == true ? 1 : 0;
    }
    public delegate void SetParamCallback(int number, bool play_se);
    private SetParamCallback m_Callback = null;


    private int         m_Min    = 0;
    private int         m_Max    = 0;
    private int         m_Range  = 0;
    private int         m_Number = 0;

    /// <summary>
    /// For example, min 10, max 20 and now 15 give a range of 10, a value of 0.5 and 11 steps. When
    /// min is not below max, the scrollbar is left untouched.
    /// </summary>
    public void Initialize(int min, int max, int now, SetParamCallback callback = null, bool set_active = true)
    {
        SetActive(set_active);
        m_Min    = min;
        m_Max    = max;
        m_Range  = m_Max - m_Min;
        m_Number = now - m_Min;
        m_Callback = callback;
        
        if(m_Min >= m_Max)
        {
            return;
        }
        m_UIScrollbar.value = (float)m_Number / m_Range;
        m_UIScrollbar.numberOfSteps = m_Range + 1;

    }

    /// <summary>
    /// Returns number clamped to min..max and passes it to the callback with play_se true. With an
    /// empty range it returns number unchanged and calls nothing.
    /// </summary>
    public int SetParam(int number)
    {
        m_Number = number - m_Min;
        if(m_Min >= m_Max)
        {
            return number;
        }
        m_UIScrollbar.value = (float)m_Number / m_Range;
        if(number < m_Min)
        {
            number = m_Min;
        }
        if(number > m_Max)
        {
            number = m_Max;
        }
        if(m_Callback != null)
        {
            m_Callback(number, true);
        }

        return number;
    }
    public void OnScroll()
    {
        return;
    }
};

}
