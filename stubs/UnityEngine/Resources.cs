// Stand-in for the Unity engine: Resources, AssetBundle and the asynchronous operations. Assets are read from
// the data folder (Host.DataPath, which is also Application.streamingAssetsPath): Resources/<path> for
// Resources.Load, and for AssetBundle.LoadFromFile a bundle that is a folder or a zip archive of asset files
// (a relative path is taken under DataPath/AssetBundles). An asset <name> is one of
//   <name>.json         an object of serialized fields (a ScriptableObject, or the type asked for; "$type" may name it),
//   <name>.prefab.json  a prefab: {"name", "active", "layer", "tag", "components":[{"type","fields"}], "children":[...]},
//   <name>.png          a Texture2D (or a Sprite over the whole texture), <name>.wav/.ogg an AudioClip.
// Nothing there gives null, as the engine does. Loads finish at once; a request is done when made.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
        public float progress => 1f;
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

        /// <summary>A bundle is a folder or a zip archive of asset files: the path as given, or relative to
        /// DataPath/AssetBundles. Null when there is none.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            var full = Path.IsPathRooted(path) ? path : Path.Combine(Host.DataPath, "AssetBundles", path);
            AssetSource src = null;
            if (Directory.Exists(full)) src = AssetSource.Folder(full);
            else if (File.Exists(full))
            {
                try { src = AssetSource.Zip(full); }
                catch (InvalidDataException) { }
            }
            if (src == null)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { m_Source = src, name = Path.GetFileName(full.TrimEnd('/', '\\')) };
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

    /// <summary>Where assets are read from: a folder, or a zip archive read into memory.</summary>
    internal sealed class AssetSource
    {
        string m_Dir;
        Dictionary<string, byte[]> m_Entries;
        internal string Id;

        internal static AssetSource Folder(string dir) => new AssetSource { m_Dir = dir, Id = dir };

        internal static AssetSource Zip(string file)
        {
            var entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            using (var zip = ZipFile.OpenRead(file))
                foreach (var e in zip.Entries)
                {
                    if (e.FullName.EndsWith("/")) continue;
                    using var s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    entries[e.FullName] = ms.ToArray();
                }
            return new AssetSource { m_Entries = entries, Id = file };
        }

        /// <summary>The key of the asset's file: name.json, name.prefab.json, name, or name with any extension.</summary>
        internal string Find(string name)
        {
            foreach (var k in new[] { name + ".json", name + ".prefab.json", name })
                if (Exists(k)) return k;
            if (m_Entries != null)
            {
                foreach (var k in m_Entries.Keys)
                    if (k.StartsWith(name + ".", StringComparison.OrdinalIgnoreCase) && k.IndexOf('/', name.Length) < 0) return k;
                return null;
            }
            var full = Path.Combine(m_Dir, name);
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            foreach (var f in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
                return Path.GetRelativePath(m_Dir, f);
            return null;
        }

        bool Exists(string key) => m_Entries != null ? m_Entries.ContainsKey(key) : File.Exists(Path.Combine(m_Dir, key));
        internal byte[] Read(string key) => m_Entries != null ? m_Entries[key] : File.ReadAllBytes(Path.Combine(m_Dir, key));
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
                    var root = ReadPrefab(json, filler, register);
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
            if (lower.EndsWith(".wav") || lower.EndsWith(".ogg"))
            {
                var clip = new AudioClip { name = AssetName(key) };
                if (lower.EndsWith(".wav")) ReadWavLength(src.Read(key), clip);
                return clip;
            }
            return null;
        }

        /// <summary>Builds the prefab's objects as stored; they stay assets, outside the scene (no messages),
        /// until instantiated, when the copy is filled first and then activated.</summary>
        static GameObject ReadPrefab(JsonObject json, JsonFiller filler, Action<Object> register)
        {
            var root = BuildObject(json, null, filler, out var fills);
            register(root);
            filler.m_PrefabRoot = root;
            foreach (var f in fills) f();
            filler.ResolveDeferred();
            return root;
        }

        static GameObject BuildObject(JsonObject json, Transform parent, JsonFiller filler, out List<Action> fills)
        {
            fills = new List<Action>();
            var go = new GameObject((string)json["name"] ?? "GameObject", true);
            if (json["layer"] != null) go.layer = (int)json["layer"];
            if (json["tag"] != null) go.tag = (string)json["tag"];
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
                    if (c["fields"] is JsonObject fj) fills.Add(() => filler.Fill(comp, fj));
                }
            }
            if (json["children"] is JsonArray children)
                foreach (var ch in children)
                {
                    BuildObject(ch.AsObject(), go.transform, filler, out var childFills);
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

        /// <summary>The clip length of a PCM WAV file from its header.</summary>
        static void ReadWavLength(byte[] b, AudioClip clip)
        {
            if (b.Length < 44 || b[0] != 'R' || b[8] != 'W') return;
            int byteRate = BitConverter.ToInt32(b, 28), pos = 12;
            while (pos + 8 <= b.Length)
            {
                int size = BitConverter.ToInt32(b, pos + 4);
                if (b[pos] == 'd' && b[pos + 1] == 'a' && b[pos + 2] == 't' && b[pos + 3] == 'a')
                {
                    clip.SetLength(byteRate > 0 ? (float)size / byteRate : 0f, BitConverter.ToInt32(b, 24));
                    return;
                }
                pos += 8 + size;
            }
        }
    }
}
