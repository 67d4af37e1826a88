// Set-up shared by the battle, AI, script and ending tests: every data table built blank in the
// test (the game's tables are not shipped), the GlobalParam singleton with its skill and item
// handlers, and a small battle map loaded through Battle_Controller.MapLoad from Data/Battle.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>Base of the battle and script test classes: after each test, puts back the host's data
/// folder and drops the test's tables, bundles and scene references, so other tests load their own.</summary>
public abstract class BattleJobsBase : IDisposable
{
	public void Dispose()
	{
		Host.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");	// the host's default
		if (Host.PersistentDataPath != null && Host.PersistentDataPath.Contains("testbattle-") && Directory.Exists(Host.PersistentDataPath))
			Directory.Delete(Host.PersistentDataPath, true);
		foreach (FieldInfo f in typeof(ExcelDBController).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
			if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		lorriMex.AssetBundleSystemManager.UnloadAssetBundleAll();
		Scene_Battle_Behaviour.R = null;
		Scene_Common_Behaviour.R = null;
		Scene_Ending_Behaviour.R = null;
	}
}

static class BattleJobsWorld
{
	public static string DataDir([CallerFilePath] string file = "") => Path.Combine(Path.GetDirectoryName(file), "Data", "Battle");

	/// <summary>Fresh host, blank tables, GlobalParam with its handlers.</summary>
	public static void Setup()
	{
		Host.Reset();
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "testbattle-" + Guid.NewGuid().ToString("N"));
		StaticParam.isDefine("ASSET_BUNDLE_USE");	// both read once from the shipped Resources
		lorriMex.SystemDefine.I.IsTrialVersion();
		StaticParam.InitializeSave();
		Host.DataPath = DataDir();
		// the bundles that an earlier boot loaded from the shipped data, resident ones too
		((System.Collections.IList)typeof(lorriMex.AssetBundleSystemManager).GetField("m_ResidentList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		lorriMex.AssetBundleSystemManager.UnloadAssetBundleAll();
		GameWorld.Tables(t => Blank(t, 0));	// every table: one blank row per label value
		Scene_Battle_Behaviour.R = null;
		new GameObject("GlobalParam").AddComponent<GlobalParam>();
		GlobalParam.I.InitializeEditorPath();
		lorriMex.ColorList colors = new GameObject("Colors").AddComponent<lorriMex.ColorList>();
		GameWorld.Set(colors, "m_ColorList", new System.Collections.Generic.List<TMPro.TMP_ColorGradient> { ScriptableObject.CreateInstance<TMPro.TMP_ColorGradient>() });
		GlobalParam.I.InitializeColor(colors);	// every colour row names the one blank gradient
		Run(GlobalParam.I.InitializeSkillFunc());
		Run(GlobalParam.I.InitializeItemFunc());
		new GameObject("Sound").AddComponent<lorriMex.SoundManager>();
		new GameObject("GameSystem").AddComponent<GameSystem>();
		new GameObject("Random").AddComponent<lorriMex.RandomTableManager>().Initialize(1234);
	}

	/// <summary>Fails with the first exception the host swallowed, if any.</summary>
	public static void Clean()
	{
		if (Host.Exceptions.Count > 0) throw new Exception("host caught: " + Host.Exceptions[0], Host.Exceptions[0]);
	}

	public static void Run(IEnumerator e)
	{
		while (e.MoveNext()) { if (e.Current is IEnumerator inner) Run(inner); }
	}

	// A blank table row: arrays of 16, strings empty.
	static object Blank(Type t, int depth)
	{
		if (t == typeof(string)) return "";
		if (t.IsArray)
		{
			Array a = Array.CreateInstance(t.GetElementType(), 16);
			for (int i = 0; i < 16; i++) a.SetValue(Blank(t.GetElementType(), depth + 1), i);
			return a;
		}
		if (t.IsValueType) return Activator.CreateInstance(t);
		if (depth > 3 || typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
		object o = Activator.CreateInstance(t);
		foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsInitOnly || (f.GetValue(o) != null && !f.FieldType.IsArray)) continue;
			if (f.FieldType == typeof(string) || f.FieldType.IsArray || (!f.FieldType.IsValueType)) f.SetValue(o, Blank(f.FieldType, depth + 1));
		}
		return o;
	}

	/// <summary>Edits one row of a table, found by its label.</summary>
	public static void SetRow<TLabel, TRow>(TLabel label, Action<TRow> edit) where TLabel : Enum
	{
		edit(Row<TLabel, TRow>(label));
	}

	public static TRow Row<TLabel, TRow>(TLabel label) where TLabel : Enum
	{
		MethodInfo get = typeof(ExcelDBController).GetMethod("GetData", new[] { typeof(TLabel) });
		return (TRow)get.Invoke(null, new object[] { label });
	}

	/// <summary>The battle scene's controller with the 5x5 map T01 (tile 4,4 two steps up), loaded by MapLoad.</summary>
	public static Battle_Controller Map()
	{
		SetRow(MapDataLabel.MAP_001_EV, (MapData m) => m.MmeCFileName[0] = "T01");
		SetRow((MapChipLabel)1, (MapChip c) => { for (int i = 0; i < 16; i++) { c.MoveFlag[i] = c.StopFlag[i] = true; c.MoveCost[i] = 1; } });
		Run(lorriMex.AssetBundleSystemManager.ILoadAssetBundle("map", false));
		GameObject root = new GameObject("Scene_Battle");
		Scene_Battle_Prefab r = root.AddComponent<Scene_Battle_Prefab>();
		r.battle = Child<Battle_Controller>(root, "battle");
		r.mapChip = Child<MapChipController>(root, "mapChip");
		r.mapCursor = Child<MapCursorController>(root, "mapCursor");
		r.m_RenderImage = Child<UnityEngine.UI.RawImage>(root, "render");
		r.mapCamera = Child<Battle_MapCamera>(root, "mapCamera", false);	// no 3D camera: nothing drawn
		Scene_Battle_Behaviour.R = r;
		r.battle.MapLoad(MapDataLabel.MAP_001_EV);
		for (int i = 0; i < 10 && !r.battle.MapLoadEnd(); i++) Host.RunFrame();
		Clean();
		Assert.True(r.battle.MapLoadEnd());
		return r.battle;
	}

	/// <summary>The component on the object named "parent/name" under root.</summary>
	public static T Part<T>(Component root, string path) where T : Component
	{
		foreach (T c in root.GetComponentsInChildren<T>(true))
			if (c.transform.parent != null && c.transform.parent.name + "/" + c.name == path) return c;
		throw new Exception("no " + path);
	}

	public static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		GameObject go = Program.Child(parent, name);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	/// <summary>An enemy at level 1 whose stats are the given table values, placed on the map facing dir.</summary>
	public static CharaInfo Enemy(EnemyLabel label, int x, int y, eDirect dir, int atk = 50, int def = 20, int hit = 90, int avd = 10, int spd = 10, int hp = 100)
	{
		SetRow(label, (Enemy e) =>
		{
			e.InitHP = e.MaxHP = hp; e.InitMP = e.MaxMP = 10; e.InitATK = e.MaxATK = atk; e.InitDEF = e.MaxDEF = def;
			e.InitMAT = e.MaxMAT = atk; e.InitMDF = e.MaxMDF = def; e.InitHIT = e.MaxHIT = hit; e.InitAVD = e.MaxAVD = avd; e.InitSPD = e.MaxSPD = spd;
			e.LeverageHP = e.LeverageMP = e.LeverageATK = e.LeverageDEF = e.LeverageMAT = e.LeverageMDF = e.LeverageHIT = e.LeverageAVD = e.LeverageSPD = 100;
			for (int i = 0; i < 4; i++) e.Regi[i] = 2;
			e.Move = 4; e.Jump = 2; e.MoveType = eMoveType.LAND; e.CharaSize = eCharaSize.S1x1;
		});
		CharaInfo c = new CharaInfo();
		c.InitCharaData(label, 1);
		return Place(c, GlobalParam.I.EnemyList, x, y, dir, hp);
	}

	/// <summary>A unit of the player's side (main job JOB_DOG_FIGHTER), the same way.</summary>
	public static CharaInfo Player(CharaLabel label, int x, int y, eDirect dir, int atk = 50, int def = 20, int hit = 90, int avd = 10, int spd = 10, int hp = 100)
	{
		SetRow(label, (Chara e) =>
		{
			e.Lv = 1; e.MainJob = JobLabel.JOB_DOG_FIGHTER; e.MoveType = eMoveType.LAND;
			e.InitHP = e.MaxHP = hp; e.InitMP = e.MaxMP = 10; e.InitATK = e.MaxATK = atk; e.InitDEF = e.MaxDEF = def;
			e.InitMAT = e.MaxMAT = atk; e.InitMDF = e.MaxMDF = def; e.InitHIT = e.MaxHIT = hit; e.InitAVD = e.MaxAVD = avd; e.InitSPD = e.MaxSPD = spd;
		});
		SetRow(JobLabel.JOB_DOG_FIGHTER, (Job j) =>
		{
			j.LeverageHP = j.LeverageMP = j.LeverageATK = j.LeverageDEF = j.LeverageMAT = j.LeverageMDF = j.LeverageHIT = j.LeverageAVD = j.LeverageSPD = 100;
			for (int i = 0; i < 4; i++) j.Regi[i] = 2;
			j.Move = 4; j.Jump = 2; j.CharaSize = eCharaSize.S1x1;
		});
		CharaInfo c = new CharaInfo();
		c.InitCharaData(label, 1);
		GlobalParam.I.PlayerList.Add(c);
		return Place(c, GlobalParam.I.BattlePlayerList, x, y, dir, hp);
	}

	static CharaInfo Place(CharaInfo c, System.Collections.Generic.List<CharaInfo> list, int x, int y, eDirect dir, int hp)
	{
		c.BattleDataInit(true);
		c.s.BattleFlag = eBattleChara.MAP;
		c.s.PosX = x; c.s.PosY = y;
		c.s.Direct = dir;
		c.s.HpNow = hp;
		list.Add(c);
		if (Scene_Battle_Behaviour.R != null) Scene_Battle_Behaviour.R.battle.SetMapChara(c, x, y, false);
		return c;
	}
}
