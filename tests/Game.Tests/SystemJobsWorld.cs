// The world the system-job tests run in: a fresh save folder and data folder per test (the shipped
// Resources, plus the "exceldb" and "sound" asset bundles written by the test), the game's statics reset,
// and the system object of the boot scene (GlobalParam, GameSystem, SoundManager, RandomTableManager,
// UISave) started the way the game starts it; or a run of the start program on the shipped data (Play).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class Sys
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    static readonly string s_ShippedData = Host.DataPath;
    public static string Data, Saves;
    static string s_Root;

    public static string Bundle(string name) => Directory.CreateDirectory(Path.Combine(Data, "AssetBundle", name)).FullName;

    public static void Begin()
    {
        Host.Reset();
        s_Root = Path.Combine(Path.GetTempPath(), "sysjobs-" + Guid.NewGuid().ToString("N"));
        Saves = Host.PersistentDataPath = Path.Combine(s_Root, "save");
        Data = Host.DataPath = Path.Combine(s_Root, "data");
        foreach (var f in Directory.GetFiles(Path.Combine(s_ShippedData, "Resources"), "*", SearchOption.AllDirectories))
        {
            var to = Path.Combine(Data, "Resources", Path.GetRelativePath(Path.Combine(s_ShippedData, "Resources"), f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        Bundle("exceldb");
        Bundle("sound");
        ResetStatics();
    }

    /// <summary>A restart of the game: every object and static goes, the save and data folders stay.</summary>
    public static void Restart()
    {
        Host.Reset();
        ResetStatics();
    }

    public static void End()
    {
        Host.Reset();
        Host.DataPath = s_ShippedData;
        Host.PersistentDataPath = null;
        ResetStatics();
        Directory.Delete(s_Root, true);
    }

    public static void ResetStatics()
    {
        foreach (var f in typeof(ExcelDBController).GetFields(All))
            if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        GameWorld.Set(typeof(ExcelDBController), "m_Loaded", false);
        ((IDictionary)GameWorld.Get(typeof(AssetBundleSystemManager), "m_AssetBundleList")).Clear();
        ((IList)GameWorld.Get(typeof(AssetBundleSystemManager), "m_ResidentList")).Clear();
        ((IList)GameWorld.Get(typeof(AssetBundleSystemManager), "m_LoadingList")).Clear();
        GameWorld.Set(typeof(AssetBundleSystemManager), "m_Busy", false);
        StaticParam.system = null;
        StaticParam.slot = null;
        StaticParam.define = null;
        GameWorld.Set(typeof(TrophyManager), "m_Initialized", false);
        GameWorld.Set(typeof(TrophyManager), "m_TrophyTestFlg", null);
        ((IList)GameWorld.Get(typeof(TrophyManager), "m_CodeList")).Clear();
        ((HashSet<string>)GameWorld.Get(GalaxyManager.Instance.StatsAndAchievements, "m_Achieved")).Clear();
        GameWorld.Set(typeof(MSaveLoad), "m_Busy", false);
        GameWorld.Set(typeof(Platform_GamePad), "m_Steam", new Platform_GamePad_PC());
        rLanguageSettings.language = rLanguageType.JP;
        GamePadTypeManager.gamePadType = GamePadType.KeyBoard;
        InControl.InputManager.ActiveDevice = InControl.InputDevice.Null;
        UnityEngine.InputSystem.Gamepad.all.Clear();
        UnityEngine.InputSystem.Gamepad.current = null;
        UnityEngine.InputSystem.DualShock.DualShockGamepad.current = null;
        UnityEngine.InputSystem.Joystick.all.Clear();
        GameWorld.Set(typeof(SystemDefine), "m_SystemDefine", null);
    }

    /// <summary>A run of the start program: a fresh game boots on the shipped data and this test's save
    /// folder to the title, then the keys (one a line) are pressed. Returns what it printed, errors too.</summary>
    public static string Play(out int code, params string[] keys)
    {
        Host.Reset();
        ResetStatics();
        Host.DataPath = s_ShippedData;
        Host.PersistentDataPath = Saves;
        var (output, error) = (Console.Out, Console.Error);
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        try { code = Program.Boot(3600, new StringReader(string.Join("\n", keys))); }
        finally { Console.SetOut(output); Console.SetError(error); }
        return printed.ToString();
    }

    /// <summary>The lines stand in the printed text in this order.</summary>
    public static void InOrder(string printed, params string[] lines)
    {
        int at = 0;
        foreach (var line in lines)
        {
            int i = printed.IndexOf(line, at, StringComparison.Ordinal);
            Assert.True(i >= 0, "\"" + line + "\" is missing after character " + at + " of:\n" + printed);
            at = i + line.Length;
        }
    }

    // ---- data tables: <Name>_DB in the exceldb bundle, one row per label value, label fields filled ----
    public static void Table<TRow>(string name, int count, Action<int, TRow> fill = null) where TRow : new()
    {
        var rows = new TRow[count];
        var label = typeof(TRow).GetField(name + "Label");
        for (int i = 0; i < count; i++)
        {
            rows[i] = new TRow();
            if (label != null)
            {
                label.SetValue(rows[i], Enum.ToObject(label.FieldType, i));
                typeof(TRow).GetField(name + "Label_string")?.SetValue(rows[i], Enum.GetName(label.FieldType, i));
            }
            fill?.Invoke(i, rows[i]);
        }
        var data = Activator.CreateInstance(typeof(ExcelDBController).Assembly.GetType(name + "_Data"));
        data.GetType().GetField("ListArray").SetValue(data, rows);
        File.WriteAllText(Path.Combine(Bundle("exceldb"), name + "_DB.json"), "{\"Data\":" + JsonUtility.ToJson(data) + "}");
    }

    /// <summary>A PCM WAV of the given length (8 kHz, 8 bit, mono) in the sound bundle.</summary>
    public static void Wav(string name, float seconds)
    {
        int n = (int)(8000 * seconds);
        using var w = new BinaryWriter(File.Create(Path.Combine(Bundle("sound"), name + ".wav")));
        w.Write("RIFF".ToCharArray()); w.Write(36 + n); w.Write("WAVEfmt ".ToCharArray());
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
        w.Write("data".ToCharArray()); w.Write(n); w.Write(new byte[n]);
    }

    public static int Count<E>() => Enum.GetValues(typeof(E)).Cast<int>().Max() + 1;

    /// <summary>The tables that UI rows read: every system text (one kanji each in Japanese, its label
    /// name in English), base icon, key icon, key text, colour and stage.</summary>
    public static void UiTables()
    {
        Table<SystemText>("SystemText", Count<SystemTextLabel>(), (i, r) => r.text = new rLanguageText(((char)(0x4E00 + i)).ToString(), Enum.GetName(typeof(SystemTextLabel), i) ?? ""));
        Table<BaseIcon>("BaseIcon", Count<BaseIconLabel>());
        Table<KeyIcon>("KeyIcon", Count<KeyIconLabel>(), (i, r) => r.KeyIconNamePC = "key" + i);
        Table<SetColor>("SetColor", Count<SetColorLabel>(), (i, r) => r.FileName = "c" + i);
        Table<KeyText>("KeyText", Count<KeyTextLabel>());
        Table<Stage>("Stage", Count<StageLabel>());
    }

    /// <summary>The colour list of the common scene, handed to GlobalParam as the boot does.</summary>
    public static void Palette()
    {
        var colors = new GameObject("Colors").AddComponent<ColorList>();
        var list = (List<TMP_ColorGradient>)GameWorld.Get(colors, "m_ColorList");
        for (int i = 0; i < Count<SetColorLabel>(); i++)
        {
            var g = ScriptableObject.CreateInstance<TMP_ColorGradient>();
            g.name = "c" + i;
            list.Add(g);
        }
        GlobalParam.I.InitializeColor(colors);
    }

    /// <summary>Gives a panel's scroll list its content rect and a row template of the given type.</summary>
    public static T Rows<T>(T panel, Type rowType, string field) where T : MonoBehaviour
    {
        var templates = new GameObject("Templates");
        templates.SetActive(false);
        var row = Program.Child(templates, "Row");
        row.AddComponent<RectTransform>();
        var list = (ScrollListBase_Behaviour)GameWorld.Get(panel, field);
        var rect = (ScrollRect)GameWorld.Get(list, "m_ScrollRect");
        rect.content = (RectTransform)Program.Child(rect.gameObject, "Content").AddComponent<RectTransform>();
        GameWorld.Set(list, "m_ItemPrefab", Fill((MonoBehaviour)row.AddComponent(rowType)));
        return panel;
    }

    /// <summary>The prefab pool of the common scene, lending the shipped category tab.</summary>
    public static void CategoryPool(GameObject system)
    {
        var pool = Fill(Program.Child(system, "Pool").AddComponent<PrefabPoolManager>());
        var button = AssetBundle.LoadFromFile(Path.Combine(s_ShippedData, "AssetBundle", "prefabs")).LoadAsset("UICategory_Button");
        ((PrefabPoolController)GameWorld.Get(pool, "m_CategoryButton")).AddObjectInfo(button, 4);
        pool.Setup_CategoryButton();
    }

    /// <summary>Runs frames, calling the scene's per-frame update after each, as the scene sequence does.</summary>
    public static void Frames(int n, Action update)
    {
        for (int i = 0; i < n; i++)
        {
            Host.RunFrame();
            update();
        }
    }

    /// <summary>One press of a key: down for one frame, then up.</summary>
    public static void Tap(KeyCode key, Action update)
    {
        Host.SetKey(key, true);
        Frames(1, update);
        Host.SetKey(key, false);
        Frames(1, update);
    }

    // ---- the system object of the boot scene ----
    public static GameObject System()
    {
        var go = new GameObject("System");
        go.SetActive(false);
        go.AddComponent<GlobalParam>();
        go.AddComponent<GameSystem>();
        go.AddComponent<SoundManager>();
        go.AddComponent<RandomTableManager>();
        go.AddComponent<SceneBehaviourManager>();
        Fill(Program.Child(go, "UISave").AddComponent<UISave>());
        go.SetActive(true);
        return go;
    }

    /// <summary>Loads every bundle, the system save and the tables, as the boot scene and GameSystem.LoadStart do.</summary>
    public static void Boot(bool sound = false)
    {
        Run(AssetBundleSystemManager.IUpdate());
        StaticParam.InitializeSave();
        Run(GameSystem.I.LoadStart(false));
        Assert.False(GameSystem.I.isLoad);
        if (sound) Run((IEnumerator)Call(GameSystem.I, "_InitializeSound"));
    }

    /// <summary>Runs a coroutine on GameSystem, frame by frame, until it ends.</summary>
    public static void Run(IEnumerator routine, int maxFrames = 600)
    {
        bool done = false;
        GameSystem.I.StartCoroutine(Then(routine, () => done = true));
        for (int i = 0; i < maxFrames && !done; i++) Host.RunFrame();
        Assert.True(done, "coroutine did not end: " + string.Join("\n", Host.Exceptions));
    }

    static IEnumerator Then(IEnumerator routine, Action end)
    {
        yield return routine;
        end();
    }

    // ---- scene objects as a scene file gives them: every empty engine-object field points at a blank ----
    public static T Fill<T>(T owner, int depth = 2) where T : Component
    {
        for (var t = owner.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly) continue;
                bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
                var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : list ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) continue;
                if (f.FieldType.IsArray || list)
                {
                    // An array of components (buttons, windows) gets eight, a list one.
                    if (!typeof(Component).IsAssignableFrom(type) || ((ICollection)f.GetValue(owner))?.Count > 0) continue;
                    var items = Array.CreateInstance(type, list ? 1 : 8);
                    for (int i = 0; i < items.Length; i++) items.SetValue(Blank(owner, f.Name + i, type, depth), i);
                    f.SetValue(owner, list ? Activator.CreateInstance(f.FieldType, items) : items);
                }
                else if ((UnityEngine.Object)f.GetValue(owner) == null)
                {
                    if (type == typeof(GameObject)) f.SetValue(owner, Program.Child(owner.gameObject, f.Name));
                    else if (typeof(Component).IsAssignableFrom(type)) f.SetValue(owner, Blank(owner, f.Name, type, depth));
                }
            }
        return owner;
    }

    static Component Blank(Component owner, string name, Type type, int depth)
    {
        var go = Program.Child(owner.gameObject, name);
        go.AddComponent<RectTransform>();
        var c = go.GetComponent(type) ?? go.AddComponent(type);
        if (depth > 0 && c is MonoBehaviour mb) Fill(mb, depth - 1);
        return c;
    }

    // ---- the game's private methods ----
    public static object Call(object target, string name, params object[] args)
    {
        var t = target as Type ?? target.GetType();
        for (; t != null; t = t.BaseType)
            foreach (var m in t.GetMethods(All | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                    return m.Invoke(target is Type ? null : target, args);
        throw new MissingMethodException(name);
    }
}
