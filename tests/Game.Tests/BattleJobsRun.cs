// The battle as a player runs it: one boot through the start program on the shipped data (the first
// stage's row, map, party, enemies and scripts), then the keys typed after the title.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Base of the battle and script test classes: afterwards drops the game's tables, bundles and
/// scene references, so other tests load their own.</summary>
public abstract class BattleJobsBase : IDisposable
{
	public void Dispose()
	{
		foreach (FieldInfo f in typeof(ExcelDBController).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
			if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		lorriMex.AssetBundleSystemManager.UnloadAssetBundleAll();
		Scene_Battle_Behaviour.R = null;
		Scene_Common_Behaviour.R = null;
		Scene_Ending_Behaviour.R = null;
	}
}

/// <summary>The first stage booted from the start to CHARA_001's first turn (placement done), once for
/// all tests of a class: they work on that live battle.</summary>
public sealed class BattleJobsStage : BattleJobsBase
{
	public readonly string Printed = BattleJobsRun.Run(BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement);
}

/// <summary>What a rule test changes on the live stage, put back on Dispose: each unit's tile, facing,
/// HP, states and spent actions, then the zones of control and the turn order.</summary>
sealed class Kept : IDisposable
{
	readonly List<(CharaInfo c, int x, int y, eDirect dir, int hp, int states, int funcNum)> m_Units = new();

	public Kept()
	{
		foreach (CharaInfo c in GlobalParam.I.BattlePlayerList.Concat(GlobalParam.I.EnemyList))
			m_Units.Add((c, c.s.PosX, c.s.PosY, c.s.Direct, c.s.HpNow, c.s.Status.Count, c.s.FuncNum));
	}

	public void Dispose()
	{
		Battle_Controller battle = Scene_Battle_Behaviour.R.battle;
		foreach (var u in m_Units) battle.RemoveMapChara(u.c.s.PosX, u.c.s.PosY);
		foreach (var u in m_Units)
		{
			battle.SetMapChara(u.c, u.x, u.y, false);
			u.c.s.Direct = u.dir;
			u.c.s.HpNow = u.hp;
			u.c.s.Status.RemoveRange(u.states, u.c.s.Status.Count - u.states);
			u.c.s.FuncNum = u.funcNum;
		}
		battle.SetZoc();
		GlobalParam.I.CreateBattleOrderList();
	}
}

static class BattleJobsRun
{
	/// <summary>Title: any key, New Game, the story (fixed by the trial), difficulty NORMAL, the dialog's Yes.</summary>
	public const string NewGame = "Return\nwait 60\nReturn 120\nReturn 60\nReturn 60\nReturn 60\nReturn 60\nReturn 300\n";
	/// <summary>The stage start, its script's message and choice (down: the second answer), the rules.</summary>
	public const string StageStart = "Return 200\nReturn 120\nS 20\nReturn 300\nReturn 200\nReturn 200\n";
	/// <summary>Placement: each start tile takes a unit from the list, facing as it is; the battle starts (Yes).</summary>
	public const string Placement = "Return 60\nReturn 90\nReturn 60\nE 30\nReturn 60\nReturn 90\nReturn 60\nReturn 200\nwait 300\n";
	/// <summary>A round of the party's turns: each unit only waits, on guard (up), as the foes come.</summary>
	public const string Guard = "Return 60\nW 20\nReturn 60\nReturn 60\nwait 100\nReturn 60\nW 20\nReturn 60\nReturn 60\n";

	/// <summary>The printed run of one boot with the given keys after the title, on a fresh save folder
	/// (removed afterwards); probe, when given, is called with each key line as it is read, before it is pressed.</summary>
	public static string Run(string keys, Action<string> probe = null) => Run(Lines(keys), probe);

	/// <summary>The same, with the key lines given one by one as they are read.</summary>
	public static string Run(IEnumerable<string> keys, Action<string> probe = null) => Run(new Probe(keys, probe));

	/// <summary>The same, with the keys read from a reader of the player's lines.</summary>
	public static string Run(TextReader keys)
	{
		string save = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N"));
		try
		{
			string printed = Sys.Play(out int code, save, keys);
			if (code != 0) throw new InvalidOperationException("no title\n" + printed);
			return printed;
		}
		finally
		{
			if (Directory.Exists(save)) Directory.Delete(save, true);
		}
	}

	public static IEnumerable<string> Lines(string keys)
	{
		var reader = new StringReader(keys);
		for (string line; (line = reader.ReadLine()) != null;) yield return line;
	}

	sealed class Probe : TextReader
	{
		readonly IEnumerator<string> m_Keys;
		readonly Action<string> m_Probe;
		public Probe(IEnumerable<string> keys, Action<string> probe) { m_Keys = keys.GetEnumerator(); m_Probe = probe; }

		public override string ReadLine()
		{
			string line = m_Keys.MoveNext() ? m_Keys.Current : null;
			if (line != null) m_Probe?.Invoke(line);
			return line;
		}
	}

	public static CharaInfo Player(CharaLabel label) => GlobalParam.I.PlayerList.Find(p => p.s.CLabel == label);
	public static CharaInfo Enemy(EnemyLabel label) => GlobalParam.I.EnemyList.Find(e => e.s.ELabel == label);
	public static Vector2Int Pos(CharaInfo c) => new Vector2Int(c.s.PosX, c.s.PosY);

	/// <summary>Moves a unit of the live stage to a tile, facing dir.</summary>
	public static CharaInfo Put(CharaInfo c, int x, int y, eDirect dir)
	{
		Scene_Battle_Behaviour.R.battle.SetMapChara(c, x, y, false);
		c.s.Direct = dir;
		return c;
	}
}
