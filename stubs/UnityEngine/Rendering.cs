// Stand-in for the Unity engine: cameras, renderers, materials, shaders, textures, sprites, meshes, particle
// systems, line renderers, canvases, render and lightmap settings. They keep the state callers set and read
// back, and draw nothing. Camera projection (world to viewport/screen) is real math.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

        Shader(string name) { this.name = name; }

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any name, null aside, gives a shader here: a new one is made and kept on first
            // request, unlike Unity, whose Shader.Find returns null for a shader that is not in
            // the build.
            if (!s_Shaders.TryGetValue(name, out var s) || s == null) s_Shaders[name] = s = new Shader(name);
            return s;
        }

        /// <summary>A stable id per property name.</summary>
        public static int PropertyToID(string name)
        {
            lock (s_PropertyIds)
            {
                if (!s_PropertyIds.TryGetValue(name, out var id)) s_PropertyIds[name] = id = s_PropertyIds.Count + 1;
                return id;
            }
        }
    }

    /// <summary>A material: its shader and the property values set on it. HasProperty answers for the values it holds.</summary>
    public class Material : Object
    {
        static readonly int s_Color = Shader.PropertyToID("_Color");
        [SerializeField] Shader m_Shader;
        [SerializeField] int m_RenderQueue = -1;
        [SerializeField] Vector2 m_MainTextureOffset;
        Dictionary<int, object> m_Props = new Dictionary<int, object>();

        public Material() : this((Shader)null) { }
        public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            m_MainTextureOffset = source.m_MainTextureOffset;
            m_Props = new Dictionary<int, object>(source.m_Props);
            name = source.name;
        }

        internal override Object CloneAsset()
        {
            var m = (Material)base.CloneAsset();
            m.m_Props = new Dictionary<int, object>(m_Props);
            return m;
        }

        public Shader shader { get => m_Shader; set => m_Shader = value; }
        public int renderQueue { get => m_RenderQueue; set => m_RenderQueue = value; }
        public Color color { get => GetColor(s_Color); set => SetColor(s_Color, value); }
        public Vector2 mainTextureOffset { get => m_MainTextureOffset; set => m_MainTextureOffset = value; }

        /// <summary>
        /// True only for ids that a Set call has stored on this material, and false for a property
        /// that is declared but never set; Unity instead answers from the properties that the
        /// material's shader declares.
        /// </summary>
        public bool HasProperty(int nameID) => m_Props.ContainsKey(nameID);

        public float GetFloat(int nameID) => m_Props.TryGetValue(nameID, out var v) && v is float f ? f : 0f;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_Props[nameID] = value;
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public Color GetColor(int nameID) => m_Props.TryGetValue(nameID, out var v) && v is Color c ? c : default;
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_Props[nameID] = value;
        public void SetTexture(int nameID, Texture value) => m_Props[nameID] = value;
    }

    public class Texture : Object
    {
        [SerializeField] int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class ImageConversion
    {
        static readonly byte[] s_Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>Takes the texture's size from the PNG header; the pixels are not decoded, since nothing is drawn.
        /// False for data that is not a PNG.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Only the PNG signature is accepted, so JPG data returns false and leaves the size
            // unchanged, unlike Unity's LoadImage, which also loads JPG; the width and height are
            // read big-endian from the header's bytes 16 to 23.
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(s_Png)) return false;
            tex.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            tex.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(RenderTexture textureToCopy)
        {
            if (textureToCopy == null) throw new ArgumentNullException(nameof(textureToCopy));
            width = textureToCopy.width;
            height = textureToCopy.height;
        }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Does nothing, since no GPU memory is held; in Unity this frees the texture's hardware
        /// resources.
        /// </summary>
        public void Release() { }
    }

    public sealed class Cubemap : Texture { }

    public sealed class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect;
        [SerializeField] Vector2 m_Pivot;

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        /// <summary>The sprite's extent in world units (100 pixels per unit), around its pivot.</summary>
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(m_Rect.width / 100f, m_Rect.height / 100f, 0.2f);
                return new Bounds(new Vector3(size.x * 0.5f - m_Pivot.x / 100f, size.y * 0.5f - m_Pivot.y / 100f, 0f), size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    [Serializable]
    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
        public int subMeshIndex { get; set; }
    }

    public sealed class Mesh : Object
    {
        [SerializeField] BoneWeight[] m_BoneWeights = new BoneWeight[0];
        [SerializeField] Matrix4x4[] m_Bindposes = new Matrix4x4[0];
        [SerializeField] int m_SubMeshCount = 1;

        public BoneWeight[] boneWeights { get => (BoneWeight[])m_BoneWeights.Clone(); set => m_BoneWeights = value != null ? (BoneWeight[])value.Clone() : new BoneWeight[0]; }
        public Matrix4x4[] bindposes { get => (Matrix4x4[])m_Bindposes.Clone(); set => m_Bindposes = value != null ? (Matrix4x4[])value.Clone() : new Matrix4x4[0]; }
        public int subMeshCount => m_SubMeshCount;

        /// <summary>Takes over the bone weights and bind poses of the combined meshes (no geometry is kept).</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var w = new List<BoneWeight>();
            var b = new List<Matrix4x4>();
            // Both flags are ignored: the matrices are not applied, and subMeshCount stays 1
            // whatever mergeSubMeshes says, unlike Unity, where unmerged input gives one submesh
            // per combine entry.
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                w.AddRange(ci.mesh.m_BoneWeights);
                b.AddRange(ci.mesh.m_Bindposes);
            }
            m_BoneWeights = w.ToArray();
            m_Bindposes = b.ToArray();
        }
        /// <summary>
        /// Does nothing, since there are no vertices to measure; in Unity this recomputes the mesh
        /// bounds from its vertices.
        /// </summary>
        public void RecalculateBounds() { }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] int m_LightmapIndex = -1;
        [SerializeField] Vector4 m_LightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        [NonSerialized] bool[] m_Instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int lightmapIndex { get => m_LightmapIndex; set => m_LightmapIndex = value; }
        public Vector4 lightmapScaleOffset { get => m_LightmapScaleOffset; set => m_LightmapScaleOffset = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = null; }
        }
        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = null; }
        }

        /// <summary>The renderer's own copy of its first material, made on first use as the engine does.</summary>
        public Material material
        {
            get { Instance(0); return sharedMaterial; }
            set { sharedMaterial = value; }
        }
        /// <summary>Copies of all its materials, made on first use; the array is new, its elements are the renderer's.</summary>
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Instance(i); return (Material[])m_Materials.Clone(); }
        }

        void Instance(int i)
        {
            if (i >= m_Materials.Length || m_Materials[i] == null) return;
            if (m_Instanced == null || m_Instanced.Length != m_Materials.Length) m_Instanced = new bool[m_Materials.Length];
            if (m_Instanced[i]) return;
            var copy = new Material(m_Materials[i]);
            copy.name = m_Materials[i].name + " (Instance)";
            m_Materials[i] = copy;
            m_Instanced[i] = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;
        [SerializeField] Transform[] m_Bones = new Transform[0];
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Transform[] bones { get => (Transform[])m_Bones.Clone(); set => m_Bones = value != null ? (Transform[])value.Clone() : new Transform[0]; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public int SetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(positions, m_Positions, n);
            return n;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        [SerializeField] Material m_TrailMaterial;
        public Material trailMaterial { get => m_TrailMaterial; set => m_TrailMaterial = value; }
    }

    /// <summary>A particle system keeps its play state and time; it emits nothing. A playing system is alive
    /// until its duration has passed (for ever when looping).</summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] internal float m_Duration = 5f;
        [SerializeField] internal bool m_Loop = true;
        [SerializeField] internal bool m_PlayOnAwake = true;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StartTime;

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem ps) { m_System = ps; }
            public float duration => m_System.m_Duration;
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
            public bool playOnAwake { get => m_System.m_PlayOnAwake; set => m_System.m_PlayOnAwake = value; }
        }

        public MainModule main => new MainModule(this);
        public float time => m_Playing ? Time.time - m_StartTime : 0f;
        public bool isPlaying => m_Playing && (m_Loop || time < m_Duration);
        public bool isEmitting => isPlaying;

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) { ps.m_Playing = true; ps.m_StartTime = Time.time; }
        }
        public void Stop(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) ps.m_Playing = false;
        }
        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) if (ps.isPlaying) return true;
            return false;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in ObjectTree.LiveObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        internal int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
        internal int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
        internal float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        /// <summary>Viewport position (0..1 across the view) of a world point; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            var local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfH = m_Orthographic ? m_OrthographicSize : local.z * MathF.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, local.z);
            float nx = local.x / (halfH * aspect), ny = local.y / halfH;
            return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    public sealed class Light : Behaviour { }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] int m_SortingOrder;
        [SerializeField] Camera m_Camera;
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        /// <summary>The world point under a screen point on the rect's plane (for an overlay or no camera: the screen point itself).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            if (cam == null) { worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z); return true; }
            var ct = cam.transform;
            float aspect = cam.aspect;
            float nx = screenPoint.x / cam.pixelWidth * 2f - 1f, ny = screenPoint.y / cam.pixelHeight * 2f - 1f;
            Vector3 origin, dir;
            if (cam.orthographic)
            {
                origin = ct.position + ct.rotation * new Vector3(nx * cam.orthographicSize * aspect, ny * cam.orthographicSize, 0f);
                dir = ct.forward;
            }
            else
            {
                float th = MathF.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                origin = ct.position;
                dir = (ct.rotation * new Vector3(nx * th * aspect, ny * th, 1f)).normalized;
            }
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float denom = Vector3.Dot(plane.normal, dir);
            if (MathF.Abs(denom) < 1e-6f) return false;
            float dist = -plane.GetDistanceToPoint(origin) / denom;
            if (dist < 0f) return false;
            worldPoint = origin + dir * dist;
            return true;
        }
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static float haloStrength { get; set; }
        public static int defaultReflectionResolution { get; set; }
        public static DefaultReflectionMode defaultReflectionMode { get; set; }
        public static int reflectionBounces { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1f;
        public static Texture customReflection { get; set; }
        public static SphericalHarmonicsL2 ambientProbe { get; set; }
        public static Color subtractiveShadowColor { get; set; }
        public static float flareStrength { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static float flareFadeSpeed { get; set; }
    }

    public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }

    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
        public Texture2D lightmapDir { get; set; }
        public Texture2D shadowMask { get; set; }
    }

    public sealed class LightProbes : Object { }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public static class GraphicsSettings
    {
        public static ScriptableObject renderPipelineAsset { get; set; }
    }

    public struct FrameTiming
    {
        public double gpuFrameTime;
    }

    /// <summary>No frames are rendered, so no timings are captured.</summary>
    public static class FrameTimingManager
    {
        public static void CaptureFrameTimings() { }
        public static uint GetLatestTimings(uint numFrames, FrameTiming[] timings) => 0;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
