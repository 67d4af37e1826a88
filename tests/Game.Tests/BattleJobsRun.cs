// The battle as a player runs it: one boot through the start program on the shipped data (the first
// stage's row, map, party, enemies and scripts), then the keys typed after the title.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class BattleJobsRun
{
	/// <summary>Title: any key, New Game, the story (fixed by the trial), difficulty NORMAL, the dialog's Yes.</summary>
	public const string NewGame = "Return\nwait 60\nReturn 120\nReturn 60\nReturn 60\nReturn 60\nReturn 60\nReturn 300\n";
	/// <summary>The stage start, its script's message and choice (down: the second answer), the rules.</summary>
	public const string StageStart = "Return 200\nReturn 120\nS 20\nReturn 300\nReturn 200\nReturn 200\n";
	/// <summary>Placement: each start tile takes a unit from the list, facing as it is; the battle starts (Yes).</summary>
	public const string Placement = "Return 60\nReturn 90\nReturn 60\nE 30\nReturn 60\nReturn 90\nReturn 60\nReturn 200\nwait 300\n";

	/// <summary>The printed run of one boot with the given keys after the title, on a fresh save folder
	/// (removed afterwards); probe, when given, is called with each key line as it is read, before it is pressed.</summary>
	public static string Run(string keys, Action<string> probe = null)
	{
		string save = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N"));
		var output = Console.Out;
		var printed = new StringWriter();
		try
		{
			Host.Reset();
			Sys.ResetStatics();
			Host.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
			Host.PersistentDataPath = save;
			Console.SetOut(printed);
			if (Program.Boot(3600, new Probe(keys, probe)) != 0) throw new InvalidOperationException("no title\n" + printed);
		}
		finally
		{
			Console.SetOut(output);
			if (Directory.Exists(save)) Directory.Delete(save, true);
		}
		return printed.ToString();
	}

	sealed class Probe : TextReader
	{
		readonly StringReader m_Keys;
		readonly Action<string> m_Probe;
		public Probe(string keys, Action<string> probe) { m_Keys = new StringReader(keys); m_Probe = probe; }

		public override string ReadLine()
		{
			string line = m_Keys.ReadLine();
			if (line != null) m_Probe?.Invoke(line);
			return line;
		}
	}

	public static CharaInfo Player(CharaLabel label) => GlobalParam.I.PlayerList.Find(p => p.s.CLabel == label);
	public static CharaInfo Enemy(EnemyLabel label) => GlobalParam.I.EnemyList.Find(e => e.s.ELabel == label);
	public static Vector2Int Pos(CharaInfo c) => new Vector2Int(c.s.PosX, c.s.PosY);
}
