// The world-map tests' stage: the system object with the singletons the map and its menus reach,
// the world-map scene with its prefab, and data tables built in memory (every row at its defaults,
// stored where ExcelDBController's loaders store them; a test sets the rows it needs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using lorriMex;
using UnityEngine;

static class WorldMapJobsWorld
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static readonly string s_Saves = Path.Combine(Path.GetTempPath(), "worldmapjobs-" + Environment.ProcessId);
    public static Scene_WorldMap_Behaviour Scene;
    public static Scene_WorldMap_Prefab R => Scene_WorldMap_Behaviour.R;

    /// <summary>Fresh engine, tables, statics and the system and world-map objects (not yet entered).</summary>
    public static void Build()
    {
        Host.Reset();
        Host.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        if (Directory.Exists(s_Saves)) Directory.Delete(s_Saves, true);
        Host.PersistentDataPath = Directory.CreateDirectory(s_Saves).FullName;
        GameWorld.Tables(New, 64, texts: true);   // label enums that list only their bounds still have rows past them
        typeof(Scene_WorldMap_Behaviour).TypeInitializer.Invoke(null, null);
        WorldMap_PointPath.paths.Clear();
        s_Shared.Clear();

        var system = Program.SystemObject();
        var boot = system.GetComponent<Scene_System_Behaviour>();
        system.AddComponent<ScpManager>();
        system.AddComponent<RandomTableManager>();
        foreach (var t in new[] { typeof(PrefabPoolManager), typeof(ScpMessageWindowManager), typeof(UIKeyAnnounce), typeof(UIDialogCommon), typeof(UIDialogShop), typeof(UIDialogTraining), typeof(UIDialogDismantle), typeof(UISave) })
            Program.Child(system, t.Name).AddComponent(t);

        foreach (var c in system.GetComponentsInChildren<MonoBehaviour>(true)) Fill(c, 0);
        system.SetActive(true);

        // What Scene_System_Behaviour.Start does once the platform is up.
        StaticParam.InitializeSave();
        GlobalParam.I.Initialize();
        GameSystem.I.StartCoroutine(GameSystem.I.LoadStart(false));   // the tables are in, so this sets up the rest
        while (GameSystem.I.isLoad) Host.RunFrame();
        ((PrefabPoolController)GameWorld.Get(PrefabPoolManager.I, "m_CategoryButton")).AddObjectInfo(Template<UICategory_Button>(system, "UICategory_Button"), 0);
        PrefabPoolManager.I.Setup_CategoryButton();

        // The scene prefabs, loaded later by the scenes (built inactive, filled, then woken).
        var prefabs = Program.Child(system, "Prefabs");
        prefabs.SetActive(false);
        Scene_Common_Behaviour.R = Program.Child(prefabs, "Scene_Common").AddComponent<Scene_Common_Prefab>();
        Scene_Battle_Behaviour.R = Program.Child(prefabs, "Scene_Battle").AddComponent<Scene_Battle_Prefab>();
        Scene_Battle_Behaviour.R.battle = Program.Child(Scene_Battle_Behaviour.R.gameObject, "battle").AddComponent<Battle_Controller>();
        Scene_Battle_Behaviour.R.m_RenderImage = Program.Child(Scene_Battle_Behaviour.R.gameObject, "render").AddComponent<UnityEngine.UI.RawImage>();
        Scene = Program.Child(prefabs, "WorldMap").AddComponent<Scene_WorldMap_Behaviour>();
        var prefab = Program.Child(Scene.gameObject, "Scene_WorldMap").AddComponent<Scene_WorldMap_Prefab>();
        Fill(Scene_Common_Behaviour.R, 0);
        var gradient = ScriptableObject.CreateInstance<TMPro.TMP_ColorGradient>();
        gradient.name = "";   // the colour every SetColor row names
        ((List<TMPro.TMP_ColorGradient>)GameWorld.Get(Scene_Common_Behaviour.R.colorList, "m_ColorList")).Add(gradient);
        GlobalParam.I.InitializeColor(Scene_Common_Behaviour.R.colorList);
        GlobalParam.I.InitializeSkillFunc().MoveNext();
        GlobalParam.I.InitializeItemFunc().MoveNext();   // as GameSystem.LoadStart does
        Fill(Scene, 0);
        Fill(prefab, 0);
        prefab.MAP.nextEpisode.transform.SetParent(Program.Child(prefab.MAP.gameObject, "NextEpisodeRoot").transform, false);
        // The scene prefab counts as loaded (as SceneBehaviour._CreateScenePrefab leaves it).
        GameWorld.Set(Scene, "m_ScenePrefab", prefab);
        GameWorld.Set(Scene, "m_IsCreateScenePrefab", true);
        Scene_WorldMap_Behaviour.R = prefab;
        prefabs.SetActive(true);

        var scenes = new SceneBehaviour[(int)eSceneLabel.Max];
        scenes[(int)eSceneLabel.WorldMap] = Scene;
        GameWorld.Set(boot, "m_SceneList", scenes);
        SceneBehaviourManager.I.Initialize(scenes);
        GameWorld.Set(boot, "m_Initialized", true);
        // Rows every visit needs: a recruit name, and an option for the options screen to list.
        ExcelDBController.GetData(RandomNameLabel.NONE).CharaTribe = CharaTribeLabel.DOG;
        ExcelDBController.GetData(OptionLabel.OPTION_GRID_VIEW).ViewIndex = 1;
        Pool("scp", "SCP_", ScriptableObject.CreateInstance<ScpData>());
    }

    /// <summary>An asset as the pool keeps it once loaded from its bundle (kept through Clear).</summary>
    public static void Pool(string bundle, string file, UnityEngine.Object asset)
    {
        var list = (List<PoolList>)GameWorld.Get(GlobalParam.I.poolRes, "m_PoolInfoList");
        var pool = list.Find(p => p.AssetBundleName == bundle);
        if (pool == null) list.Add(pool = new PoolList { AssetBundleName = bundle });
        pool.List.Add(new PoolInfo { filePath = file, pData = asset, dontDestroy = true });
    }

    /// <summary>Enters the world-map scene through the scene manager and runs until it is idle.</summary>
    public static void Enter(int frames = 30)
    {
        SceneBehaviourManager.I.ChangeScene(eSceneLabel.WorldMap, true, true);
        Host.RunFrames(frames);
    }

    public static int ActiveSeq => Scene_WorldMap_Behaviour.SEQ.GetActiveSeqID();

    /// <summary>Presses a key for one frame, then releases it and lets the next frames run.</summary>
    public static void Press(KeyCode key, int after = 10)
    {
        Host.SetKey(key, true);
        Host.RunFrame();
        Host.SetKey(key, false);
        Host.RunFrames(after);
    }

    /// <summary>A map point under a parent named after its WorldMap row, as the map prefab holds them.</summary>
    public static WorldMap_Point Point(WorldMapLabel label, Vector3 pos)
    {
        var parent = Program.Child(R.MAP.gameObject, label.ToString());
        parent.transform.position = pos;
        var point = Program.Child(parent, "point").AddComponent<WorldMap_Point>();
        Fill(point, 0);
        R.MAP.pointList.Add(point);
        return point;
    }

    /// <summary>A route between points, under a parent named after its WorldMapPath row, opened by a flag.</summary>
    public static GameObject Route(WorldMapPathLabel label, FlagLabel flag, int value)
    {
        var row = ExcelDBController.GetData(label);
        row.FlagLabel = flag;
        row.Operation = eComparisonOperation.EQUAL;
        row.OperationParam = value;
        var parent = Program.Child(R.MAP.gameObject, label.ToString());
        var path = Program.Child(parent, "path").AddComponent<WorldMap_PointPath>();
        Fill(path, 0);
        R.MAP.pointPathList.Add(path);
        return parent;
    }

    /// <summary>A story stage reachable now (no flag), marked at a map point.</summary>
    public static Stage Story(StageLabel label, WorldMapLabel map)
    {
        var st = ExcelDBController.GetData(label);
        st.Stype = eStageType.STORY_BATTLE;
        st.WorldMap = map;
        return st;
    }

    /// <summary>Equipment that job 1 may wear, owned in the given number.</summary>
    public static Equip Gear(EquipLabel label, EquipTypeLabel type, eEquipSlot slot, int have)
    {
        var e = ExcelDBController.GetData(label);
        e.EquipType = type;
        e.EquipSlot = slot;
        e.Job[0] = true;
        if (have > 0) GlobalParam.I.AddHave(label, have, RuneLabel.NONE, RuneLabel.NONE);
        return e;
    }

    /// <summary>A party member of the given max HP (level 1, job leverage 100%).</summary>
    public static CharaInfo Member(int hp)
    {
        var row = ExcelDBController.GetData((CharaLabel)1);
        row.InitHP = row.MaxHP = hp;
        row.InitMP = row.MaxMP = hp / 2;
        ExcelDBController.GetData((JobLabel)1).LeverageHP = 100;
        ExcelDBController.GetData((JobLabel)1).LeverageMP = 100;
        var c = new CharaInfo();
        c.s.UType = eUType.PLAYE;
        c.s.CLabel = (CharaLabel)1;
        c.s.JobLabel[0] = (JobLabel)1;
        c.s.Lv = 1;
        GlobalParam.I.PlayerList.Add(c);
        return c;
    }

    // ---- tables: a blank row ----
    static object New(Type t)
    {
        if (t == typeof(string)) return "";
        if (t.IsArray)
        {
            var a = Array.CreateInstance(t.GetElementType(), 256);
            if (!t.GetElementType().IsValueType)
                for (int i = 0; i < a.Length; i++) a.SetValue(New(t.GetElementType()), i);
            return a;
        }
        if (t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        var o = Activator.CreateInstance(t);
        foreach (var f in t.GetFields())
            if (!f.FieldType.IsValueType && f.GetValue(o) == null && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.FieldType != t)
                f.SetValue(o, New(f.FieldType));
        return o;
    }

    // ---- objects ----
    /// <summary>A prefab asset: an inactive object whose component is filled in.</summary>
    public static GameObject Template<T>(GameObject parent, string name) where T : MonoBehaviour
    {
        var go = Program.Child(parent, name);
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        Fill(go.AddComponent<T>(), 0);
        return go;
    }

    /// <summary>Each serialized engine-object field still empty points at a blank object of its type (a
    /// component on a child named after the field, filled the same way), as the prefab would.</summary>
    public static void Fill(MonoBehaviour owner, int depth)
    {
        for (var t = owner.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(Any | BindingFlags.DeclaredOnly))
            {
                if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                var ft = f.FieldType;
                if (ft.IsArray && (typeof(Component).IsAssignableFrom(ft.GetElementType()) || ft.GetElementType() == typeof(GameObject)) && !ft.GetElementType().IsAbstract)
                {
                    var cur = (Array)f.GetValue(owner);
                    if (cur != null && cur.Length > 0 && cur.GetValue(0) != null) continue;
                    int n = cur != null && cur.Length > 0 ? cur.Length : ft.GetElementType().Assembly == typeof(Vector3).Assembly ? 8 : 16;
                    var a = Array.CreateInstance(ft.GetElementType(), n);
                    for (int i = 0; i < n; i++) a.SetValue(Blank(ft.GetElementType(), f.Name + i, owner, depth), i);
                    f.SetValue(owner, a);
                    continue;
                }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Component).IsAssignableFrom(ft.GetGenericArguments()[0])
                    && !(owner is WorldMap_Map) && f.GetValue(owner) is IList list && list.Count == 0)
                {
                    for (int i = 0; i < 2; i++) list.Add(Blank(ft.GetGenericArguments()[0], f.Name + i, owner, depth));
                    continue;
                }
                if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft.IsAbstract) continue;
                if ((UnityEngine.Object)f.GetValue(owner) != null) continue;
                // A scroll list's row template is of the row type its list reads back (UIScrollList: _ChildBase).
                if (ft == typeof(ScrollListItemBase_Behaviour))
                    foreach (var n in new[] { "_Child", "_ChildBase" })
                        if (ft.IsAssignableFrom(ft.Assembly.GetType(owner.GetType().Name + n))) { ft = ft.Assembly.GetType(owner.GetType().Name + n); break; }
                f.SetValue(owner, Blank(ft, f.Name, owner, depth));
            }
    }

    static readonly Dictionary<Type, Component> s_Shared = new Dictionary<Type, Component>();

    static UnityEngine.Object Blank(Type type, string name, MonoBehaviour owner, int depth)
    {
        if (type == typeof(GameObject)) return Program.Child(owner.gameObject, name);
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (depth > 6) return null;
            // The unit windows are one set, shown by the character and the formation screens alike.
            if (type.Name.StartsWith("UIUnitInfo0") && s_Shared.TryGetValue(type, out var shared)) return shared;
            var go = Program.Child(owner.gameObject, name);
            go.AddComponent<RectTransform>();
            var c = go.GetComponent(type) ?? go.AddComponent(type);
            if (c is UnityEngine.UI.ScrollRect sr)
            {
                sr.viewport = go.AddComponent<RectTransform>();
                sr.viewport.sizeDelta = new Vector2(400, 400);
                sr.content = Program.Child(go, "content").AddComponent<RectTransform>();
            }
            if (c is MonoBehaviour mb && type.Assembly != typeof(Vector3).Assembly) Fill(mb, depth + 1);
            if (type.Name.StartsWith("UIUnitInfo0")) s_Shared[type] = c;
            return c;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
        var ctor = type.GetConstructor(Any, null, Type.EmptyTypes, null);
        return ctor != null ? (UnityEngine.Object)ctor.Invoke(null) : null;
    }
}
