// Stand-in for DynamicBoneColliderBase (the Dynamic Bone plug-in): the base of a collider that the
// bone chains push their particles out of: its center, axis and side, and the two calls a collider
// overrides. No bone chain runs here.
using UnityEngine;

public abstract class DynamicBoneColliderBase : MonoBehaviour
{
    public enum Direction
    {
        X, Y, Z
    }

    public enum Bound
    {
        Outside,
        Inside
    }

    public Direction m_Direction = Direction.Y;
    public Vector3 m_Center = Vector3.zero;
    public Bound m_Bound = Bound.Outside;

    public virtual void Prepare()
    {
    }

    public abstract bool Collide(ref Vector3 particlePosition, float particleRadius);
}
