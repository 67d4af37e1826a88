// Job 7, the battle as a player runs it: booted through the start program on the shipped data (the first
// stage's row, map, party, enemies and scripts) and driven by keys.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class BattleJobsStartTests
{
	/// <summary>The printed run and the save folder of one boot with the given keys after the title.</summary>
	internal static string Run(string keys, out string save)
	{
		save = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N"));
		var output = Console.Out;
		var printed = new StringWriter();
		try
		{
			Host.Reset();
			Host.PersistentDataPath = save;
			Console.SetOut(printed);
			Assert.Equal(0, Program.Boot(3600, new NewGameKeys(keys)));
		}
		finally
		{
			Console.SetOut(output);
		}
		return printed.ToString();
	}

	/// <summary>The keys, with "newgame" standing for the title's New Game, story (fixed by the trial),
	/// difficulty NORMAL and Yes, up to ModeSelect's GAME_INIT: the title's mode panel ships on branch
	/// title, and these lines give way to its keys once it is merged.</summary>
	sealed class NewGameKeys : TextReader
	{
		readonly StringReader m_Keys;
		public NewGameKeys(string keys) { m_Keys = new StringReader(keys); }

		public override string ReadLine()
		{
			string line = m_Keys.ReadLine();
			if (line != "newgame") return line;
			GlobalParam.I.s.StoryType = eStoryType.CS;
			GlobalParam.I.stageSelect = StageLabel.STAGE_CAT01;
			Scene_System_Behaviour.R.SetLoadingMode(true, true);
			GlobalParam.I.s.GameMode = 1;
			Seq.GemeInit(false);
			GlobalParam.I.s.Turn = -1;
			GlobalParam.I.s.operation = OperationLabel.OPERATION_001;
			GlobalParam.I.SlotData1.Initialize();
			GlobalParam.I.SlotData2.Initialize();
			GlobalParam.I.battleInitState = eBattleState.Init;
			lorriMex.SceneBehaviourManager.I.ChangeScene(eSceneLabel.Battle, false, true);
			return "wait 300";
		}
	}

	// New Game enters the Battle scene for the cat story's first stage; its start waits for confirm, its
	// script shows a message (confirm passes it) and a choice (down, then confirm, answers the second),
	// then the rules and the unit placement begin on the stage's map with its two enemies.
	[Fact]
	public void NewGameRunsTheStageStartAndItsScript()
	{
		string text = Run("newgame\nReturn 200\nReturn 120\nS 20\nReturn 300\nReturn 200\nReturn 200\n", out _);

		Assert.True(text.IndexOf("sequence CharaSet") > text.IndexOf("sequence Rule"), text);
		Assert.True(text.IndexOf("sequence Scp") > text.IndexOf("sequence StageStart"), text);
		Assert.Equal(StageLabel.STAGE_CAT01, GlobalParam.I.s.StageNow);
		Assert.Equal(2, ScpManager.I.GetFlagParam(FlagLabel.FlagCS01));
		Assert.Equal(2, GlobalParam.I.PlayerList.Count);
		Assert.Equal(2, GlobalParam.I.EnemyList.FindAll(e => e.s.BattleFlag == eBattleChara.MAP).Count);
	}
}
