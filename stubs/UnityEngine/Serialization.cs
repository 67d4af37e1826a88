// Stand-in for the Unity engine: the engine's field serialization rules, used by Instantiate (deep copy of a
// component's fields), by the data loader and by JsonUtility (JSON of serialized fields, with System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Engine and plug-in stand-ins keep their state in private fields, all of which the engine serializes.</summary>
        internal static bool IsEngineType(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal) || t.Namespace.StartsWith("TMPro", StringComparison.Ordinal));

        /// <summary>The fields the engine serializes: public or [SerializeField], not static, readonly, const or
        /// [NonSerialized], of a serializable type; from the type up to UnityEngine.Object.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    bool engine = IsEngineType(t);
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                        if (engine) { list.Add(f); continue; }
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (IsSerializable(f.FieldType)) list.Add(f);
                    }
                }
                return s_Cache[type] = list.ToArray();
            }
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            if (IsEngineType(t) && t.IsValueType) return true;
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t));
        }

        static bool IsElement(Type e) => !e.IsArray && !IsList(e) && IsSerializable(e);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>A new instance as the engine makes one when deserializing: the parameterless constructor when there is one.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    /// <summary>Copies serialized fields from one object to another (Instantiate); references to objects
    /// inside the copied tree are pointed at their copies.</summary>
    internal static class FieldCopier
    {
        internal static void Copy(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields.Of(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var et = a.GetType().GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
                return na;
            }
            var t = v.GetType();
            if (SerializedFields.IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, et, map, depth + 1));
                return nl;
            }
            if (t.IsValueType) return v;
            if (SerializedFields.IsSerializable(t) && t.IsDefined(typeof(SerializableAttribute), false))
            {
                var n = SerializedFields.New(t);
                foreach (var f in SerializedFields.Of(t)) f.SetValue(n, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
                return n;
            }
            return v;
        }
    }

    /// <summary>Fills objects from JSON: each key names a serialized field. Enums may be given by name or number;
    /// a field of a UnityEngine.Object type takes "@Child/Sub" (an object of the prefab being read, by the path of
    /// names from the object of the component filled; ".." is the parent, a leading "/" the prefab's root),
    /// {"resource":"path"} (Resources.Load), {"asset":"name"} or a plain name (from the same place as the file;
    /// for a Shader, Shader.Find). Fields the JSON leaves out keep their initial values.</summary>
    internal sealed class JsonFiller
    {
        readonly Func<string, Type, Object> m_LoadAsset;
        readonly List<Action> m_Deferred = new List<Action>();
        internal GameObject m_PrefabRoot;
        GameObject m_Owner;

        internal JsonFiller(Func<string, Type, Object> loadAsset) { m_LoadAsset = loadAsset; }

        /// <summary>Runs the references into the prefab, once the whole tree exists.</summary>
        internal void ResolveDeferred()
        {
            foreach (var a in m_Deferred) a();
            m_Deferred.Clear();
        }

        /// <summary>Fills a component of the prefab's object owner, whose paths start there.</summary>
        internal void Fill(Component target, JsonObject json, GameObject owner)
        {
            m_Owner = owner;
            Fill(target, json);
        }

        internal void Fill(object target, JsonObject json)
        {
            var fields = SerializedFields.Of(target.GetType());
            foreach (var kv in json)
            {
                if (kv.Key.StartsWith("$", StringComparison.Ordinal)) continue;
                var f = Array.Find(fields, x => x.Name == kv.Key);
                if (f == null) continue;
                if (DeferPath(kv.Value, f.FieldType, v => f.SetValue(target, v))) continue;
                f.SetValue(target, Read(kv.Value, f.FieldType, f.GetValue(target)));
            }
            Defaults(target, 0);
        }

        /// <summary>As the engine deserializes: a serialized field that the data leaves null holds an empty
        /// string, array or list, or a new object of its [Serializable] class (to the engine's depth limit).</summary>
        static void Defaults(object target, int depth)
        {
            if (depth > 7 || SerializedFields.IsEngineType(target.GetType())) return;
            foreach (var f in SerializedFields.Of(target.GetType()))
            {
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (SerializedFields.IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (!t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract)
                {
                    var v = SerializedFields.New(t);
                    Defaults(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        /// <summary>A reference "@..." into the prefab is set once the whole tree exists.</summary>
        bool DeferPath(JsonNode node, Type type, Action<Object> set)
        {
            if (!typeof(Object).IsAssignableFrom(type) || !(node is JsonValue v) || !v.TryGetValue(out string path) || !path.StartsWith("@")) return false;
            var owner = m_Owner;
            m_Deferred.Add(() => set(FindInPrefab(owner, path.Substring(1), type)));
            return true;
        }

        Object FindInPrefab(GameObject owner, string path, Type type)
        {
            if (m_PrefabRoot == null) return null;
            var t = path.StartsWith("/") ? m_PrefabRoot.transform : owner.transform;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                t = part == ".." ? t.m_Parent : t.m_Children.Find(c => c.name == part);
                if (t == null) return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        internal object Read(JsonNode node, Type type, object existing)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum)
            {
                var v = node.AsValue();
                return v.TryGetValue(out string s) ? Enum.Parse(type, s) : Enum.ToObject(type, v.GetValue<long>());
            }
            if (type == typeof(string)) return (string)node;
            if (type == typeof(bool)) return (bool)node;
            if (type.IsPrimitive) return Convert.ChangeType(node.AsValue().GetValue<double>(), type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (node is JsonObject r)
                {
                    if (r["resource"] != null) return Resources.Load((string)r["resource"], type);
                    if (r["asset"] != null) return m_LoadAsset?.Invoke((string)r["asset"], type);
                    return null;
                }
                var name = (string)node;
                return type == typeof(Shader) ? Shader.Find(name) : m_LoadAsset?.Invoke(name, type);
            }
            if (type.IsArray)
            {
                var arr = node.AsArray();
                var et = type.GetElementType();
                var a = Array.CreateInstance(et, arr.Count);
                for (int i = 0; i < arr.Count; i++)
                {
                    int n = i;
                    if (!DeferPath(arr[i], et, v => a.SetValue(v, n))) a.SetValue(Read(arr[i], et, null), i);
                }
                return a;
            }
            if (SerializedFields.IsList(type))
            {
                var et = type.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(type);
                foreach (var e in node.AsArray())
                {
                    int n = l.Count;
                    l.Add(DeferPath(e, et, v => l[n] = v) ? null : Read(e, et, null));
                }
                return l;
            }
            var obj = existing ?? SerializedFields.New(type);
            Fill(obj, node.AsObject());
            return obj;
        }
    }

    /// <summary>JSON of an object's serialized fields, as the engine writes it: enums as numbers, nested
    /// [Serializable] objects written even when null, references to engine objects as {"instanceID":n}.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return Write(obj, obj.GetType(), 0).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            return (T)new JsonFiller(null).Read(JsonNode.Parse(json), typeof(T), null);
        }

        static JsonNode Write(object v, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return new JsonObject { ["instanceID"] = v is Object o && o != null ? o.GetInstanceID() : 0 };
            if (type == typeof(string)) return JsonValue.Create((string)v ?? "");
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (type == typeof(bool)) return JsonValue.Create((bool)v);
            if (type == typeof(float)) return JsonValue.Create((float)v);
            if (type == typeof(double)) return JsonValue.Create((double)v);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
            if (type.IsArray || SerializedFields.IsList(type))
            {
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var arr = new JsonArray();
                if (v != null) foreach (var e in (IEnumerable)v) arr.Add(Write(e, et, depth + 1));
                return arr;
            }
            var jo = new JsonObject();
            if (depth > 10) return jo;
            if (v == null) v = SerializedFields.New(type);
            foreach (var f in SerializedFields.Of(type)) jo[f.Name] = Write(f.GetValue(v), f.FieldType, depth + 1);
            return jo;
        }
    }
}
