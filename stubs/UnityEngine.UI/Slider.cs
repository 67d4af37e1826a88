// Stand-in for UnityEngine.UI.Slider (the engine's UI package): a value kept between its minimum and
// maximum; draws nothing.
using System;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, m_MinValue, Math.Max(m_MinValue, m_MaxValue)); }
        }
    }
}
