// Stand-in for XftWeapon.XWeaponTrail (the weapon trail plug-in): a trail that is switched on and off,
// or faded out over a time and then switched off on the frame loop. It draws nothing.
using UnityEngine;

namespace XftWeapon
{
    public class XWeaponTrail : MonoBehaviour
    {
        private bool m_Active;
        private float m_FadeLeft;

        public void Activate()
        {
            m_Active = true;
            m_FadeLeft = 0f;
        }

        public void Deactivate()
        {
            m_Active = false;
            m_FadeLeft = 0f;
        }

        public void StopSmoothly(float fadeTime)
        {
            if (m_Active)
            {
                m_FadeLeft = fadeTime;
            }
        }

        private void Update()
        {
            if (m_Active && m_FadeLeft > 0f)
            {
                m_FadeLeft -= Time.deltaTime;
                if (m_FadeLeft <= 0f)
                {
                    Deactivate();
                }
            }
        }
    }
}
