// Stand-in for UnityEngine.UI.Scrollbar (the engine's UI package): a value from 0 to 1, snapped to
// its number of steps when there are more than one; draws nothing.
using System;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        private float m_Value;
        private int m_NumberOfSteps;

        public int numberOfSteps
        {
            get { return m_NumberOfSteps; }
            set { m_NumberOfSteps = value; }
        }

        public float value
        {
            get
            {
                if (m_NumberOfSteps > 1)
                {
                    return MathF.Round(m_Value * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                }
                return m_Value;
            }
            set { m_Value = Math.Clamp(value, 0f, 1f); }
        }
    }
}
