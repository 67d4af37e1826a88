/*
 * Moves a point linearly from start to end over time_scale seconds. Start sets the path, each
 * UpdatePosition call advances it by Time.deltaTime, and GetPosition reads it. The remaining time
 * also serves as the active flag.
 */
using UnityEngine;

namespace lorriMex
{ 
    public class VectorLerp
    {
        private Vector3 m_StartPosition = Vector3.zero;
        private Vector3 m_EndPosition   = Vector3.zero;
        private Vector3 m_NowPosition   = Vector3.zero;
        private Vector3 m_MovePosition  = Vector3.zero;
        private float m_TimeScale;

        public bool isActive()
        {
            return m_TimeScale > 0.0f;
        }

        public void Initialize()
        {
            m_TimeScale     = 0.0f;
        }

        public void Start(Vector3 start, Vector3 end, float time_scale)
        {
            m_TimeScale         = time_scale;
            m_StartPosition     = start;
            m_NowPosition       = start;
            m_EndPosition       = end;

            // Per-second step: start (0,0,0), end (10,0,0) and time 2 give (5,0,0).
            m_MovePosition      = (m_EndPosition - m_StartPosition) / time_scale;
        }

        public Vector3 GetPosition()
        {
            return m_NowPosition;
        }


        public void UpdatePosition()
        {
            if (m_TimeScale > 0f)
            {
                m_NowPosition += m_MovePosition * Time.deltaTime;
                m_TimeScale   -= Time.deltaTime;

                // The last frame can overshoot, so the point snaps to the end and stops.
                if (m_TimeScale <= 0.0f)
                {
                    m_TimeScale     = 0.0f;
                    m_NowPosition   = m_EndPosition;
                }
            }
        }
    }
}
