// The world the system-job tests run in: a fresh save folder and data folder per test (the shipped
// Resources, and empty "exceldb" and "sound" asset bundles), the game's statics reset; and a run of the
// start program on the shipped data (Play).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using lorriMex;
using UnityEngine;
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
        GameWorld.Set(typeof(UnityEngine.Random), "s_Rng", new System.Random(1));   // the same draws each run: a battle's rolls too
    }

    /// <summary>A run of the start program: a fresh game boots on the shipped data and this test's save
    /// folder to the title, then the keys (one a line) are pressed. Returns what it printed, errors too.</summary>
    public static string Play(out int code, params string[] keys) => Play(out code, Saves, new StringReader(string.Join("\n", keys)));

    /// <summary>The same on the given save folder, with the keys read from a reader of the player's lines.</summary>
    public static string Play(out int code, string saves, TextReader keys)
    {
        Host.Reset();
        ResetStatics();
        Host.DataPath = s_ShippedData;
        Host.PersistentDataPath = saves;
        var (output, error) = (Console.Out, Console.Error);
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        try { code = Program.Boot(3600, keys); }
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
}
