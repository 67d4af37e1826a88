/*
 * Shows or hides one grid mesh and sets its material render queue at Start. In the editor, Reset
 * fills gridObject from the same GameObject.
 */
using lorriMex;
using UnityEngine;


public class MapGridController : SingletonMonoBehaviour<MapGridController>
{
    public MeshRenderer gridObject = null;

    private void Start()
    {
        if(gridObject != null)
        {
            gridObject.material.renderQueue = DF.MAP_GRID_RENDER_QUEUE;
        }
    }

    private void Reset()
    {
        gridObject = GetComponent<MeshRenderer>();
    }

    public void SetView(bool flag)
    {
        if(gridObject != null)
        {
            gridObject.enabled = flag;
        }
    }
}
