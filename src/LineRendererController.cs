/*
 * Draws a projectile trajectory with a LineRenderer: UpdateArc samples the ballistic height at
 * evenly spaced forward distances along local Z, then rotates the object to face the launch
 * direction.
 */
using lorriMex;
using UnityEngine;

public class LineRendererController : MonoBehaviour
{
    [SerializeField] private LineRenderer m_lineRenderer;
    private int m_Iterations = 20;

    private Vector3[] m_Points;

    private void Reset()
    {
        FindComponent();
    }

    [ContextMenu("FindComponent")]
    private void FindComponent()
    {
        m_lineRenderer = GetComponent<LineRenderer>();
    }

    public void UpdateArc(float speed, float distance, float angle, Vector3 direction)
    {
        // Reallocates only when the point count would change, so repeated calls reuse the same
        // array.
        if (m_Points == null || (m_Points.Length != m_Iterations + 1))
        {
            m_Points = new Vector3[m_Iterations + 1];
        }

        float part_distance = distance / (float)m_Iterations;

        for (int i = 0; i <= m_Iterations; i++)
        {
            float x = part_distance * i;
            // Time to reach x at horizontal speed speed·cos(angle), with angle in radians; for
            // example 20 iterations over distance 10 give steps of 0.5 and 21 points.
            float frame_time = x / (speed * Mathf.Cos(angle));
            float y = -0.5f * Physics.gravity.magnitude * (frame_time * frame_time) + speed * Mathf.Sin(angle) * frame_time;
            m_Points[i] = new Vector3(0, y, x);
        }

        m_lineRenderer.positionCount = m_Points.Length;
        m_lineRenderer.SetPositions(m_Points);

        transform.rotation = Quaternion.LookRotation(direction);
    }
}
