// Stand-in for the Unity engine: the live object registry behind Object/GameObject/Component (activation,
// destruction, cloning) and the by-name calls of the engine's messages (Awake, OnEnable, Start, Update, ...).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Calls an engine message (a parameterless method found by name, of any visibility) on an object.</summary>
    internal static class Messages
    {
        // Read without a lock (each behaviour asks each frame); a method found twice at once is the same method.
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> s_Cache = new ConcurrentDictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            s_Cache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls the message; an IEnumerator result of Start runs as a coroutine. Exceptions are logged, as the engine does.</summary>
        internal static void Call(Object target, string name) => Call(target, Find(target.GetType(), name));

        internal static void Call(Object target, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, null);
                if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }
    }

    internal static class ObjectTree
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        static List<Behaviour> s_Active;
        internal static int s_Changes;  // counts the changes: a list taken at one count is current while it stays
        static readonly Dictionary<string, List<(Behaviour, MethodInfo)>> s_ActiveWith = new Dictionary<string, List<(Behaviour, MethodInfo)>>();

        internal static void Register(GameObject go)
        {
            if (go.m_Registered) return;
            go.m_Registered = true;
            s_Objects.Add(go);
            Changed();
        }

        internal static List<GameObject> LiveObjects() => s_Objects;

        /// <summary>Drops the lists of active behaviours: an object was registered, destroyed, (de)activated or
        /// moved, or a component was added or removed.</summary>
        internal static void Changed()
        {
            s_Changes++;
            s_Active = null;
            if (s_ActiveWith.Count > 0) s_ActiveWith.Clear();
        }

        /// <summary>Behaviours of live objects that are active in the hierarchy, in creation order. The list is
        /// kept until the tree changes (the frame's Start, Update and LateUpdate mostly find the same); never altered.</summary>
        internal static List<Behaviour> ActiveBehaviours()
        {
            if (s_Active != null) return s_Active;
            var list = new List<Behaviour>();
            foreach (var go in s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components) if (c is Behaviour b) list.Add(b);
            }
            return s_Active = list;
        }

        /// <summary>Of the active behaviours, those whose class has the message, with its method, in the same order; kept as that list is.</summary>
        internal static List<(Behaviour, MethodInfo)> ActiveBehaviours(string message)
        {
            if (s_ActiveWith.TryGetValue(message, out var list)) return list;
            list = new List<(Behaviour, MethodInfo)>();
            foreach (var b in ActiveBehaviours())
            {
                var m = Messages.Find(b.GetType(), message);
                if (m != null) list.Add((b, m));
            }
            return s_ActiveWith[message] = list;
        }

        static void Subtree(Transform t, List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !t.m_GameObject.m_ActiveSelf) return;
            list.Add(t.m_GameObject);
            foreach (var c in t.m_Children) Subtree(c, list, activeOnly);
        }

        // ---- activation ----
        internal static void CallEnable(Behaviour b)
        {
            if (b.m_EnableCalled) return;
            b.m_EnableCalled = true;
            Messages.Call(b, "OnEnable");
        }

        internal static void CallDisable(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            Messages.Call(b, "OnDisable");
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour b) || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.Runs) CallEnable(b);
        }

        /// <summary>The object has just become active in the hierarchy: Awake (once) and OnEnable down the tree.</summary>
        internal static void Activate(GameObject go)
        {
            var list = new List<GameObject>();
            Subtree(go.transform, list, true);
            foreach (var g in list)
                foreach (var c in g.m_Components.ToArray())
                    if (!g.m_Destroyed && g.activeInHierarchy) AwakeAndEnable(c);
        }

        /// <summary>The object has just become inactive in the hierarchy: OnDisable down the tree; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            var list = new List<GameObject>();
            Subtree(go.transform, list, false);
            foreach (var g in list)
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b)
                    {
                        if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                        CallDisable(b);
                    }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t) => s_PendingDestroy.Add((obj, Time.time + t));

        /// <summary>Carries out the destroys that are due (end of the frame).</summary>
        internal static void ProcessDestroys()
        {
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                if (s_PendingDestroy[i].time <= Time.time)
                {
                    due.Add(s_PendingDestroy[i].obj);
                    s_PendingDestroy.RemoveAt(i--);
                }
            }
            foreach (var o in due) if (!o.m_Destroyed) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                bool live = !go.m_IsAsset;
                if (live && go.activeInHierarchy) Deactivate(go);
                var list = new List<GameObject>();
                Subtree(go.transform, list, false);
                foreach (var g in list)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken && live) { b.m_Awoken = false; Messages.Call(b, "OnDestroy"); }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                bool registered = false;
                foreach (var g in list)
                {
                    foreach (var c in g.m_Components)
                    {
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                        c.m_Destroyed = true;
                    }
                    g.m_Destroyed = true;
                    if (g.m_Registered) { g.m_Registered = false; registered = true; }
                }
                // The whole subtree leaves the registry in one pass (not one search of the list per object).
                if (registered) s_Objects.RemoveAll(g => !g.m_Registered);
                Changed();
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed; destroy the game object instead.");
                    return;
                }
                if (c is Behaviour b)
                {
                    if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                    CallDisable(b);
                    if (b.m_Awoken) { b.m_Awoken = false; Messages.Call(b, "OnDestroy"); }
                }
                c.m_GameObject?.m_Components.Remove(c);
                c.m_Destroyed = true;
                Changed();
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>Destroys every live object and forgets pending destroys (Host.Reset).</summary>
        internal static void DestroyAll()
        {
            s_PendingDestroy.Clear();
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            Changed();
        }

        // ---- cloning ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place)
        {
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy;
                if (original is ScriptableObject)
                {
                    copy = (Object)Activator.CreateInstance(original.GetType(), true);
                    FieldCopier.Copy(original, copy, new Dictionary<Object, Object>());
                }
                else copy = original.CloneAsset();
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo.transform, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component sc) FieldCopier.Copy(sc, kv.Value, map);

            var rt = root.transform;
            if (place.HasValue)
            {
                rt.m_LocalPosition = place.Value.pos;
                rt.m_LocalRotation = place.Value.rot;
            }
            else if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldStays)
                {
                    rt.position = srcGo.transform.position;
                    rt.rotation = srcGo.transform.rotation;
                }
            }
            else
            {
                // Without a parent the copy stands where the original stands in the world.
                rt.m_LocalPosition = srcGo.transform.position;
                rt.m_LocalRotation = srcGo.transform.rotation;
            }

            var all = new List<GameObject>();
            Subtree(rt, all, false);
            foreach (var g in all) { g.m_IsAsset = false; Register(g); }
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            var sg = src.m_GameObject;
            var go = new GameObject(sg.name, true, src is RectTransform);
            go.m_ActiveSelf = sg.m_ActiveSelf;
            go.layer = sg.layer;
            go.tag = sg.tag;
            map[sg] = go;
            map[src] = go.transform;
            foreach (var c in sg.m_Components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.m_Children)
            {
                var cg = CloneTree(child, map);
                cg.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cg.transform);
            }
            return go;
        }
    }
}
