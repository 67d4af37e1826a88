// Stand-in for the Unity engine: Resources, AssetBundle and the asynchronous operations. Assets are read from
// the data folder (Host.DataPath, which is also Application.streamingAssetsPath): Resources/<path> for
// Resources.Load, and for AssetBundle.LoadFromFile a bundle that is a folder of asset files (a relative path
// is taken under DataPath/AssetBundles). An asset <name> is one of
//   <name>.json         an object of serialized fields (a ScriptableObject, or the type asked for; "$type" may name it),
//   <name>.prefab.json  a prefab: {"name", "active", "components":[{"type","fields"}], "children":[...]}, the root
//                       named after the file unless it says otherwise; its behaviours get the blanks of a scene
//                       file (Blanks) for the fields that it leaves out, and a child given by its name alone is
//                       such a blank's place among the children,
//   <name>.png          a Texture2D (or a Sprite over the whole texture).
// Nothing there gives null, as the engine does. Loads finish at once; a request is done when made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle => m_Bundle;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
            => DataLoader.Load(AssetSource.Folder(Path.Combine(Host.DataPath, "Resources")), path, systemTypeInstance);

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
            => new ResourceRequest { m_Asset = Load(path, typeof(T)) };

        /// <summary>Forgets the loaded copy; the next load reads the file again.</summary>
        public static void UnloadAsset(Object assetToUnload) => DataLoader.Forget(assetToUnload);

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AssetBundle : Object
    {
        internal AssetSource m_Source;

        /// <summary>A bundle is a folder of asset files: the path as given, or relative to DataPath/AssetBundles.
        /// Null when there is none.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            var full = Path.IsPathRooted(path) ? path : Path.Combine(Host.DataPath, "AssetBundles", path);
            if (!Directory.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { m_Source = AssetSource.Folder(full), name = Path.GetFileName(full.TrimEnd('/', '\\')) };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
            => new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) };

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public Object LoadAsset(string name, Type type) => DataLoader.Load(m_Source, name, type);
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest { m_Asset = LoadAsset(name) };

        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            var a = LoadAsset<T>(name);
            return a != null ? new[] { a } : new T[0];
        }

        /// <summary>Closes the bundle; assets already taken out of it stay usable.</summary>
        public void Unload(bool unloadAllLoadedObjects) => m_Destroyed = true;
    }

    /// <summary>Where assets are read from: a folder.</summary>
    internal sealed class AssetSource
    {
        string m_Dir;
        internal string Id;

        internal static AssetSource Folder(string dir) => new AssetSource { m_Dir = dir, Id = dir };

        /// <summary>The key of the asset's file: name.json, name.prefab.json, name, or name with any extension.</summary>
        internal string Find(string name)
        {
            foreach (var k in new[] { name + ".json", name + ".prefab.json", name })
                if (File.Exists(Path.Combine(m_Dir, k))) return k;
            var full = Path.Combine(m_Dir, name);
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            foreach (var f in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
                return Path.GetRelativePath(m_Dir, f);
            return null;
        }

        internal byte[] Read(string key) => File.ReadAllBytes(Path.Combine(m_Dir, key));
    }

    /// <summary>Reads assets by the file formats above, one object per file and type.</summary>
    internal static class DataLoader
    {
        static readonly Dictionary<(string, string, Type), Object> s_Loaded = new Dictionary<(string, string, Type), Object>();

        internal static void Forget(Object asset)
        {
            foreach (var kv in new List<KeyValuePair<(string, string, Type), Object>>(s_Loaded))
                if (ReferenceEquals(kv.Value, asset)) s_Loaded.Remove(kv.Key);
        }

        internal static Object Load(AssetSource src, string name, Type type)
        {
            if (string.IsNullOrEmpty(name) || src == null) return null;
            var key = src.Find(name);
            if (key == null) return null;
            if (s_Loaded.TryGetValue((src.Id, key, type), out var cached) && cached != null) return cached;
            Object asset;
            try { asset = Read(src, key, type, a => s_Loaded[(src.Id, key, type)] = a); }
            catch (Exception ex) when (ex is IOException || ex is System.Text.Json.JsonException || ex is InvalidOperationException || ex is FormatException || ex is ArgumentException)
            {
                Debug.LogError("Cannot read asset " + key + " of " + src.Id + ": " + ex.Message);
                return null;
            }
            if (asset != null && !type.IsInstanceOfType(asset)) asset = null;
            if (asset != null) s_Loaded[(src.Id, key, type)] = asset;
            else s_Loaded.Remove((src.Id, key, type));
            return asset;
        }

        static string AssetName(string key)
        {
            var n = Path.GetFileName(key);
            foreach (var ext in new[] { ".prefab.json", ".json" })
                if (n.EndsWith(ext, StringComparison.OrdinalIgnoreCase)) return Path.GetFileNameWithoutExtension(n.Substring(0, n.Length - ext.Length));
            return Path.GetFileNameWithoutExtension(n);
        }

        /// <summary>Reads the asset; it is registered before its fields are filled, so references back to it resolve.</summary>
        static Object Read(AssetSource src, string key, Type type, Action<Object> register)
        {
            var filler = new JsonFiller((n, t) => Load(src, n, t));
            var lower = key.ToLowerInvariant();
            if (lower.EndsWith(".json"))
            {
                var json = JsonNode.Parse(Encoding.UTF8.GetString(src.Read(key))).AsObject();
                if (lower.EndsWith(".prefab.json") || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
                {
                    var root = ReadPrefab(json, AssetName(key), filler, register);
                    return typeof(Component).IsAssignableFrom(type) ? root.GetComponent(type) : root;
                }
                var t = json["$type"] != null ? FindType((string)json["$type"]) : type;
                if (t == null || t.IsAbstract || t == typeof(Object) || !typeof(Object).IsAssignableFrom(t)) return null;
                var obj = (Object)SerializedFields.New(t);
                obj.name = AssetName(key);
                register(obj);
                filler.Fill(obj, json);
                filler.ResolveDeferred();
                if (obj is ScriptableObject)
                {
                    Messages.Call(obj, "Awake");
                    Messages.Call(obj, "OnEnable");
                }
                return obj;
            }
            if (lower.EndsWith(".png"))
            {
                var tex = new Texture2D(0, 0);
                if (!tex.LoadImage(src.Read(key))) return null;
                tex.name = AssetName(key);
                return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            return null;
        }

        /// <summary>Builds the prefab's objects as stored, then the blanks of the fields that it leaves out; they stay
        /// assets, outside the scene (no messages), until instantiated, when the copy is filled first and then activated.</summary>
        static GameObject ReadPrefab(JsonObject json, string name, JsonFiller filler, Action<Object> register)
        {
            var named = new Dictionary<Component, ICollection<string>>();
            var root = BuildObject(json, null, filler, named, out var fills);
            if (json["name"] == null) root.name = name;
            register(root);
            filler.m_PrefabRoot = root;
            foreach (var f in fills) f();
            AddBlanks(root.transform, named);
            filler.ResolveDeferred();
            return root;
        }

        /// <summary>The blanks of the object's behaviours but for the fields that the file names, then those of its children.</summary>
        static void AddBlanks(Transform t, Dictionary<Component, ICollection<string>> named)
        {
            foreach (var c in t.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb) Blanks.Fill(mb, named.TryGetValue(c, out var keys) ? keys : Array.Empty<string>());
            foreach (var ch in t.m_Children.ToArray()) AddBlanks(ch, named);
        }

        /// <summary>An object of the file; a child given by its name alone is made as a blank is (the blank of the
        /// field of that name, kept in its place among the children).</summary>
        static GameObject BuildObject(JsonNode node, Transform parent, JsonFiller filler, Dictionary<Component, ICollection<string>> named, out List<Action> fills)
        {
            fills = new List<Action>();
            if (node is JsonValue) return Blanks.Child(parent, (string)node);
            var json = node.AsObject();
            var go = new GameObject((string)json["name"] ?? "GameObject", true);
            go.m_ActiveSelf = json["active"] == null || (bool)json["active"];
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            if (json["components"] is JsonArray comps)
            {
                foreach (var c in comps)
                {
                    var typeName = (string)c["type"];
                    var t = FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogError("Unknown component type in prefab: " + typeName);
                        continue;
                    }
                    var comp = typeof(Transform).IsAssignableFrom(t) ? (t == typeof(RectTransform) ? go.AddComponent(t) : go.transform) : go.AddComponent(t);
                    if (!(c["fields"] is JsonObject fj)) continue;
                    named[comp] = ((IDictionary<string, JsonNode>)fj).Keys;
                    fills.Add(() => filler.Fill(comp, fj, go));
                }
            }
            if (json["children"] is JsonArray children)
                foreach (var ch in children)
                {
                    BuildObject(ch, go.transform, filler, named, out var childFills);
                    fills.AddRange(childFills);
                }
            return go;
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>A type by its full name over the loaded assemblies.</summary>
        internal static Type FindType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(fullName, out var t)) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = asm.GetType(fullName, false);
                    if (t != null) break;
                }
                return s_Types[fullName] = t;
            }
        }
    }

    /// <summary>The blank objects that a scene file holds for its behaviours: each serialized field of an engine object
    /// type that is still empty points at a blank object of its declared type (a component on the child object named
    /// after the field, made when there is none, with a RectTransform under one, as the editor makes a child of a UI
    /// object), and the arrays of a serialized settings object are empty. The start fills its scenes' behaviours so,
    /// and the prefab loader those that a prefab file builds.</summary>
    public static class Blanks
    {
        public static void Fill(MonoBehaviour owner) => Fill(owner, Array.Empty<string>());

        /// <summary>The same but for the fields named (those that the file gives, null included).</summary>
        internal static void Fill(MonoBehaviour owner, ICollection<string> named)
        {
            for (var t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly) continue;
                    if (f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.GetValue(owner) is object settings)
                        foreach (var a in f.FieldType.GetFields())	// its arrays as the scene file stores them: empty, not null
                            if (a.FieldType.IsArray && a.GetValue(settings) == null) a.SetValue(settings, Array.CreateInstance(a.FieldType.GetElementType(), 0));
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || named.Contains(f.Name)) continue;
                    if ((Object)f.GetValue(owner) != null) continue;
                    f.SetValue(owner, Blank(f.FieldType, f.Name, owner.transform));
                }
        }

        static Object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = parent.m_Children.Find(c => c.name == name)?.gameObject ?? Child(parent, name);
                return type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? (Object)ctor.Invoke(null) : null;
        }

        /// <summary>A blank's object: a child of parent, with a RectTransform under one.</summary>
        internal static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name, parent.gameObject.m_IsAsset, parent is RectTransform);
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
