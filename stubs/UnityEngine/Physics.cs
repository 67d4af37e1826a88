// Stand-in for the Unity engine: Physics, RaycastHit, LayerMask and Collider. Colliders carry no shape in the
// stand-in, so casts and overlap checks hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => false;
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }

    /// <summary>Layer names: the engine's built-in layers, and each other name gets the next free user layer
    /// (8..31) when first asked for, standing in for the project's layer settings.</summary>
    public struct LayerMask
    {
        static readonly List<string> s_Layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
        };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_Layers)
            {
                int i = s_Layers.IndexOf(layerName);
                if (i >= 0) return i;
                if (s_Layers.Count >= 32) return -1;
                s_Layers.Add(layerName);
                return s_Layers.Count - 1;
            }
        }
    }
}
