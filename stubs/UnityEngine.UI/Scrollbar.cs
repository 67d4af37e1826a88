// Stand-in for UnityEngine.UI.Scrollbar (the engine's UI package): a value from 0 to 1, snapped to
// its number of steps when there are more than one; draws nothing.
using System;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        private float m_Value;

        public int numberOfSteps { get; set; }

        public float value
        {
            get
            {
                if (numberOfSteps > 1)
                {
                    return MathF.Round(m_Value * (numberOfSteps - 1)) / (numberOfSteps - 1);
                }
                return m_Value;
            }
            set { m_Value = Math.Clamp(value, 0f, 1f); }
        }
    }
}
