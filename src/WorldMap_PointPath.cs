/*
 * Shows or hides a world map path's parent object by a per-path flag looked up through the
 * parent's name. Enabled instances are also registered in a static lookup keyed by the lowercased
 * parent name.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class WorldMap_PointPath : MonoBehaviour
{
    //線
    public GameObject startPointObject = null;
    public GameObject endPointObject = null;
    public Color pathColor = Color.cyan;
    public float pathWidth2 = 1.0f;
    public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };
    public List<Vector3> last_nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };
    public List<Vector3> gizmo_nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };
    public int nodeCount = 0;
    public bool initialized = false;
    public bool pathVisible = true;
    public LineRenderer lineRenderer = null;

    /// <summary>
    /// Looked up by parent name on the first Initialize or SetAnimation. If the lookup finds
    /// nothing, both methods return without changing anything.
    /// </summary>
    WorldMapPath m_WorldMapPath = null;

    //現在開いているパスか
    public void Initialize(bool full_open)
    {
        if (m_WorldMapPath == null)
        {
            m_WorldMapPath = ExcelDBController.GetDataWorldMapPath(this.transform.parent.name);
        }
        if (m_WorldMapPath == null)
        {
            return;
        }
       
        bool isFlag = full_open;
        if (full_open == false)
        {
            isFlag = GlobalParam.I.s.worldMapPath[(int)m_WorldMapPath.WorldMapPathLabel];
        }

        RLib.SetSelfActive(this.transform.parent.gameObject, isFlag);
    }

    //フラグの変更検知
    public void SetAnimation()
    {
        if (m_WorldMapPath == null)
        {
            m_WorldMapPath = ExcelDBController.GetDataWorldMapPath(this.transform.parent.name);
        }
        if (m_WorldMapPath == null)
        {
            return;
        }

        bool isFlag = GlobalParam.I.CheckFlag(m_WorldMapPath.FlagLabel, m_WorldMapPath.Operation, m_WorldMapPath.OperationParam);
        GlobalParam.I.s.worldMapPath[(int)m_WorldMapPath.WorldMapPathLabel] = isFlag;

        RLib.SetSelfActive(this.transform.parent.gameObject, isFlag);
    }

    void OnEnable()
    {
        if (paths.ContainsKey(this.transform.parent.name) == false)
        {
            paths.Add(this.transform.parent.name.ToLower(), this);
        }
    }

    /// <summary>
    /// Removes by the lowercased parent name, the same form OnEnable uses as the key.
    /// </summary>
    void OnDisable()
    {
        paths.Remove(this.transform.parent.name.ToLower());
    }

    /// <summary>
    /// Static and shared by every instance; an entry exists only between OnEnable and OnDisable.
    /// </summary>
    public static Dictionary<string, WorldMap_PointPath> paths = new Dictionary<string, WorldMap_PointPath>();
}
