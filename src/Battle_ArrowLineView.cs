/*
 * Draws a trajectory preview as a trail of small spheres along a curve from a start, through a
 * control point, to a target, with a larger marker at the target. Awake builds a fixed pool of
 * spheres, each with its own copy of the material so their colors can differ, and starts hidden.
 * ViewPoint stores the curve, derives a flight duration from the path length and turns drawing on.
 * Update then repositions and recolors the pool every frame, and HidePoint stops it. Spheres past
 * the hit rate turn red.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using lorriMex;

public class Battle_ArrowLineView : MonoBehaviour
{
    [SerializeField]
    private int m_CreateCount = 20;
    [SerializeField]
    private float m_SecInterval = (1.0f / 30);
    [SerializeField]
    private float m_OffsetSpeed = 0.5f;
    [SerializeField]
    private float m_PointSize = 0.2f;
    [SerializeField]
    private float m_SphereSize = 0.1f;
    [SerializeField]
    private GameObject m_PointPrefab = null;
    [SerializeField]
    private Material m_PointMaterial = null;
    [SerializeField]
    private bool m_DebugUpdate = false;

    /// <summary>
    /// Cached uniform scales built from m_SphereSize and m_PointSize; refreshed each frame only
    /// when m_DebugUpdate is set.
    /// </summary>
    private Vector3 m_SphereScale = Vector3.one;
    private Vector3 m_PointScale = Vector3.one;

    /// <summary>
    /// Parallel lists: index i of m_SphereMaterialList is the material assigned to the sphere at
    /// index i of m_SphereList.
    /// </summary>
    private List<GameObject> m_SphereList = new List<GameObject>(256);
    private List<Material> m_SphereMaterialList = new List<Material>(256);

    private GameObject m_SphereTarget;

    // 間隔開けの際に使用する
    private float m_Offset;
    /// <summary>
    /// Travel speed in units per second, used to turn path length into m_ArrowDuration.
    /// </summary>
    private float m_ArrowSpeed = 15;
    private Material m_TargetMaterial;

    private Vector3 m_Start;
    private Vector3 m_Center;
    private Vector3 m_Target;
    private bool m_Active;

    private float m_ArrowElapseTime;
    private float m_ArrowDuration;
    /// <summary>
    /// Curve parameter at which the path first hits terrain; 0 means no hit, so no sphere is drawn
    /// red.
    /// </summary>
    private float m_ArrowHitRate;

    void Awake()
    {
        // 大きさを求めておく.
        m_SphereScale = new Vector3(m_SphereSize, m_SphereSize, m_SphereSize);
        m_PointScale = new Vector3( m_PointSize, m_PointSize, m_PointSize );

        for ( int i = 0; i < m_CreateCount; i++ )
        {
            var sphere = RLib.Instantiate( m_PointPrefab, this.transform );
            sphere.transform.localScale = m_SphereScale;
            m_SphereList.AddEx(sphere);

            // material作成.
            Material tmp = new Material(m_PointMaterial);
            m_SphereMaterialList.AddEx(tmp);

            // Materialの差し替え.
            sphere.GetComponent<MeshRenderer>().material = tmp;
        }

        m_SphereTarget = RLib.Instantiate( m_PointPrefab, this.transform );
        m_SphereTarget.transform.localScale = m_PointScale;
        m_TargetMaterial = new Material(m_PointMaterial);
        m_SphereTarget.GetComponent<MeshRenderer>().material = m_TargetMaterial;
        m_SphereTarget.name = "TargetPoint";

        // Set true first so that HidePoint's guard passes and it really hides the freshly created
        // spheres and target.
        m_Active = true;

        HidePoint();
    }

    private void OnDestroy()
    {
        if (m_TargetMaterial != null)
        {
            // Materials made with new Material are not freed along with their GameObjects, so each
            // copy is destroyed explicitly here.
            GameObject.DestroyImmediate(m_TargetMaterial);
            m_TargetMaterial = null;
        }

        for (int i = 0; i < m_SphereList.Count; ++i)
        {
            GameObject.DestroyImmediate(m_SphereMaterialList[i]);
            GameObject.Destroy(m_SphereList[i]);
        }
        m_SphereList.Clear();
        m_SphereMaterialList.Clear();
    }

    void Update()
    {
        if ( !m_Active )
        {
            return;
        }

        // The offset cycles from 0 up to just below m_SecInterval, sliding every sphere forward
        // along the curve and wrapping back, which makes the trail appear to flow.
        m_Offset = Mathf.Repeat( Time.unscaledTime * m_OffsetSpeed, m_SecInterval );

        if ( m_DebugUpdate )
        {
            m_SphereScale = new Vector3(m_SphereSize, m_SphereSize, m_SphereSize);
            m_PointScale = new Vector3( m_PointSize, m_PointSize, m_PointSize );
            m_SphereTarget.transform.localScale = m_PointScale;
        }

        m_ArrowElapseTime = m_Offset;

        // Sphere i sits at time offset + (i+1) * interval. Example: interval 1/30, path length 10
        // and speed 15 give a duration of 0.667 s. With offset 0, sphere 0 is at t = 0.05 and
        // sphere 19 at t = 1.0, which is hidden because t must stay below 1.
        for ( int i = 0; i < m_CreateCount; i++ )
        {
            m_ArrowElapseTime += m_SecInterval;

            float hosei = m_ArrowElapseTime / m_ArrowDuration;

            if ( hosei < 1 )
            {
                bool is_danger = false;

                // A zero hit rate means a clear path, so the danger coloring is skipped entirely.
                if ( m_ArrowHitRate != 0 )
                {
                    if ( hosei > m_ArrowHitRate )
                    {
                        is_danger = true;
                    }
                }

                m_SphereList[i].transform.localPosition = Bezier.CalcLerpPoint(m_Start, m_Center, m_Target, hosei);
                m_SphereList[i].transform.localScale = m_SphereScale;

                m_SphereList[i].SetSelfActive(true);

                m_SphereMaterialList[i].SetColor(is_danger ? Color.red : Color.white);
            }
            else
            {
                m_SphereList[i].SetSelfActive(false);
            }
        }
    }

    public void ViewPoint(Vector3 start, Vector3 center, Vector3 target, float hit_rate)
    {
        m_Start = start;
        m_Center = center;
        m_Target = target;

        m_ArrowHitRate = hit_rate;

        m_ArrowElapseTime = 0;

        // Duration comes from the lengths of the two straight legs through the control point, not
        // from the curve itself.
        float move_distance = Vector3.Distance( m_Start, m_Center ) + Vector3.Distance( m_Center, m_Target );
        m_ArrowDuration = move_distance / m_ArrowSpeed;

        if ( m_DebugUpdate )
        {
            m_SphereScale = new Vector3(m_SphereSize, m_SphereSize, m_SphereSize);
            m_PointScale = new Vector3( m_PointSize, m_PointSize, m_PointSize );
            m_SphereTarget.transform.localScale = m_PointScale;
        }

        // 最初に生成しておいて非アクティブにして.
        for ( int i = 0; i < m_CreateCount; i++ )
        {
            m_SphereList[i].SetSelfActive(false);
        }

        m_SphereTarget.SetSelfActive(true);

        // The marker is placed by world position, while the trail spheres use localPosition
        // relative to this object.
        m_SphereTarget.transform.position = m_Target;
        // The marker turns red whenever any hit exists, wherever it lies along the path.
        m_TargetMaterial.SetColor( m_ArrowHitRate != 0 ? Color.red : Color.white );

        m_Active = true;
    }

    public void HidePoint()
    {
        if ( m_Active )
        {
            m_Active = false;

            // Guarded by m_Active, so repeated calls do nothing once everything is hidden.
            for (int i = 0; i < m_CreateCount; i++)
            {
                m_SphereList[i].SetSelfActive(false);
            }

            m_SphereTarget.SetSelfActive(false);
        }
    }
}
