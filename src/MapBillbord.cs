/*
 * Once, in Start, snaps this object to face one of the four horizontal world axes. The axis is
 * picked from the direction toward the battle map's 3D camera, rotated by angle degrees about Y.
 * When the battle scene is absent or its map has not finished loading, the object logs an error
 * and keeps its current rotation.
 */
using UnityEngine;

public class MapBillbord : MonoBehaviour
{
    [Range(0, 360)]
    public float    angle = 315;

    void Start()
    {
        if (Scene_Battle_Behaviour.R == null || !Scene_Battle_Behaviour.R.battle.MapLoadEnd()) {
            Debug.LogError("Billbord 先のカメラがありません["+this.gameObject.name+"]");
            return;
        }
        Vector3 v = Scene_Battle_Behaviour.R.mapCamera.GetMap3DCamera().transform.position - transform.position;
        v.y = transform.position.y;
        Vector3 v2 = Quaternion.Euler(0, angle, 0) * v;

        Vector3 uv = Vector3.Cross(v2,Vector3.forward);
        Vector3 rv = Vector3.Cross(v2,Vector3.right);
        Vector3 fv = Vector3.Cross(v2,Vector3.left);

        float uA = Vector3.Angle(v2, Vector3.forward) * (uv.y < 0 ? -1 : 1);
        float rA = Vector3.Angle(v2, Vector3.right) * (rv.y < 0 ? -1 : 1);
        float fA = Vector3.Angle(v2, Vector3.left) * (fv.y < 0 ? -1 : 1);

        // The axes are tested in the order forward, right, left. A direction within 45 degrees of
        // none of them falls through to back, and a direction exactly 45 degrees from two axes
        // takes the first one tested.
        if (uA >= -45 && uA <= 45) {
            transform.LookAt(transform.position + Vector3.forward);
        } else if (rA >= -45 && rA <= 45) {
            transform.LookAt(transform.position + Vector3.right);
        } else if (fA >= -45 && fA <= 45) {
            transform.LookAt(transform.position + Vector3.left);
        } else {
            transform.LookAt(transform.position + Vector3.back);
        }
    }

}
