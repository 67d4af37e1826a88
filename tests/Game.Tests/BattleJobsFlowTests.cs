// Battle flow: Scene_Battle_Behaviour's sequences, MBattle.NextChara and the stage's win/lose check.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class BattleJobsFlowTests : BattleJobsBase
{
	/// <summary>The first round from placement: CHARA_001 strikes ENEMY_CAT01_01, CHARA_002's skill finishes
	/// it (a kill's experience: a level up); then the foes' turn.</summary>
	internal const string FirstRound =
		"S 20\nS 20\nReturn 120\nReturn 60\nReturn 60\nReturn 200\nwait 300\nReturn 60\nwait 200\n" +
		"S 20\nS 20\nS 20\nReturn 120\nS 20\nReturn 60\nReturn 60\nReturn 60\nReturn 200\nwait 400\nReturn 60\nwait 600\n";

	/// <summary>The first stage won from placement: the first round, then CHARA_001 strikes ENEMY_CAT01_02
	/// from its side and fells it.</summary>
	internal const string Win = FirstRound + "D 20\nD 20\nReturn 120\nReturn 60\nReturn 60\nReturn 200\nwait 300\nReturn 60\nwait 300\n";

	// The first stage from the start: on CHARA_001's first turn the system menu saves the battle (its
	// file appears in the save folder); CHARA_001 waits, facing right, and on CHARA_002's turn the system
	// menu loads the save back, to CHARA_001's turn as it was. Then the stage is won: the last foe down,
	// the result shows the stage and the units' experience (CHARA_001 rose a level on its kill, CHARA_002
	// on its skill's: a kill's experience, not a buff's), the stage's achievements are set, and a won story
	// stage goes on to the world map. A script's message passed plays SE 15, which has no name; the level
	// up's jingle plays on a level up only.
	[Fact]
	public void SavedBattleLoadsBackAndTheWonStageGoesToTheWorldMap()
	{
		string saveLoad = "X 60\nS 20\nS 20\nReturn 60\nReturn 120\nwait 120\nC 60\n" + "Return 60\nW 20\nReturn 60\nA 20\nReturn 60\nwait 100\n"
			+ "X 60\nS 20\nS 20\nS 20\nReturn 60\nE 30\nReturn 60\nReturn 120\nwait 300\n";
		bool saved = false;
		var turns = new System.Collections.Generic.List<(CharaLabel, eDirect)>();
		string text = BattleJobsRun.Run(BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement + saveLoad + Win + WorldMapJobsWorld.Result, line =>
		{
			saved |= System.IO.Directory.Exists(Host.PersistentDataPath + "/save") && System.IO.Directory.GetFiles(Host.PersistentDataPath + "/save", "slot*").Length > 0;
			CharaInfo active = GlobalParam.I.ActiveChara;
			if (active != null && active.s.UType == eUType.PLAYE && (turns.Count == 0 || turns[^1].Item1 != active.s.CLabel))
				turns.Add((active.s.CLabel, BattleJobsRun.Player(CharaLabel.CHARA_001).s.Direct));
		});

		Assert.True(saved);
		Assert.Equal(new[] { (CharaLabel.CHARA_001, eDirect.D), (CharaLabel.CHARA_002, eDirect.R), (CharaLabel.CHARA_001, eDirect.D) }, turns.Take(3));
		Assert.True(text.IndexOf("scene Load") > text.IndexOf("dialog \"Confirm\" \"TXT_DIALOG_MES_LOAD\""), text);
		Assert.True(text.IndexOf("sequence Result") > text.LastIndexOf("sequence CharaAI"), text);
		Assert.True(text.IndexOf("phase CHARA", text.IndexOf("sequence Result")) > 0, text);
		Assert.True(text.IndexOf("scene WorldMap") > text.IndexOf("sequence Result"), text);
		Assert.Equal((2, 2), (BattleJobsRun.Player(CharaLabel.CHARA_001).s.Lv, BattleJobsRun.Player(CharaLabel.CHARA_002).s.Lv));
		Assert.True(GlobalParam.I.EnemyList.TrueForAll(e => e.s.HpNow <= 0));
		Sys.InOrder(text, "sequence Result", "achievement PS_TROPHY_TABLE_CS01_01", "scene WorldMap");
		Sys.InOrder(text, "sound SE_15", "phase LVUP_CSL", "sound JIN_LVUP");
		Assert.True(text.IndexOf("sound JIN_LVUP") > text.IndexOf("phase LVUP_CSL"), text);
	}

	// A stage lost: the party only waits (on guard) while the foes strike, round after round until both
	// have fallen. The lose screen offers no retry on a story's first stage (as the code says), so its
	// confirm asks to go back to the title, and Yes goes there; on the second stage, entered from the world
	// map after the first is won, the retry is offered, and Yes goes back to the world map.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LostStageGivesTheLoseScreenAndGoesBack(bool secondStage)
	{
		string first = BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement;
		bool retry = !secondStage;
		string text = BattleJobsRun.Run(UntilLost(secondStage ? first + Win + WorldMapJobsWorld.Result + "Return\nReturn 300\nwait 400\nReturn 200\nReturn 200\n" + BattleJobsRun.Placement : first), line =>
		{
			if (Lost) retry = Scene_Battle_Behaviour.R.uiMain.battleEffect_Lose.GetButtonEnable(0);
		});

		int lose = text.LastIndexOf("sequence Lose");
		Assert.True(lose > text.LastIndexOf("sequence CharaAI"), text);
		Assert.Equal(secondStage ? StageLabel.STAGE_CAT02 : StageLabel.STAGE_CAT01, GlobalParam.I.s.StageNow);
		Assert.Equal(secondStage, retry);
		Assert.True(text.IndexOf(secondStage ? "dialog \"Confirm\" \"TXT_DIALOG_MES_RETRY\"" : "dialog \"Confirm\" \"TXT_DIALOG_MES_TITLE\"", lose) > 0, text);
		Assert.True(text.IndexOf(secondStage ? "scene WorldMap" : "scene Title", lose) > 0, text);
	}

	static bool Lost => Scene_Battle_Behaviour.SEQ?.GetActiveSeqID() == (int)eBattleState.Lose;

	// The keys before the party's turns, then rounds of waiting on guard (at most twelve) until the lose
	// screen, then its confirm and the dialog's Yes.
	static System.Collections.Generic.IEnumerable<string> UntilLost(string before)
	{
		const string round = BattleJobsRun.Guard + "wait 900\n";
		foreach (string line in BattleJobsRun.Lines(before)) yield return line;
		for (int i = 0; i < 12 && !Lost; i++)
			foreach (string line in BattleJobsRun.Lines(round).TakeWhile(_ => !Lost)) yield return line;
		foreach (string line in BattleJobsRun.Lines("wait 300\nReturn 60\nwait 60\nReturn 120\nwait 200\n")) yield return line;
	}
}

public partial class BattleJobsOnStage
{
	// The other stage conditions, set on the first stage's row for the check and put back: a named foe
	// down, a turn limit passed, a script flag set, and two win conditions joined by AND or OR.
	// ENEMY_CAT01_01 is down, ENEMY_CAT01_02 stands, the turn is 4 and the flag FlagCS03 is set.
	[Theory]
	[InlineData(eWinLose.DEAD, (int)EnemyLabel.ENEMY_CAT01_01, eWinLose.NONE, eLogicalOperation.NONE, eWinLose.NONE, 0, false)]
	[InlineData(eWinLose.DEAD, (int)EnemyLabel.ENEMY_CAT01_02, eWinLose.NONE, eLogicalOperation.NONE, eWinLose.NONE, 0, true)]
	[InlineData(eWinLose.NONE, 0, eWinLose.NONE, eLogicalOperation.NONE, eWinLose.TURN, 3, false)]
	[InlineData(eWinLose.NONE, 0, eWinLose.NONE, eLogicalOperation.NONE, eWinLose.TURN, 4, true)]
	[InlineData(eWinLose.EVENT, (int)FlagLabel.FlagCS03, eWinLose.ALL, eLogicalOperation.AND, eWinLose.NONE, 0, true)]
	[InlineData(eWinLose.EVENT, (int)FlagLabel.FlagCS03, eWinLose.ALL, eLogicalOperation.OR, eWinLose.NONE, 0, false)]
	public void StageConditionsDecideTheEnd(eWinLose win1, int val1, eWinLose win2, eLogicalOperation op, eWinLose lose, int loseVal, bool goesOn)
	{
		using Kept kept = new Kept();
		Stage stage = ExcelDBController.GetData(StageLabel.STAGE_CAT01);
		var was = (stage.WinAct, stage.WinVal, stage.LogicalOperation, stage.LoseAct, stage.LoseVal, GlobalParam.I.s.Turn, GlobalParam.I.s.Scp_EventFlag4[(int)FlagLabel.FlagCS03]);
		stage.WinAct = new[] { win1, win2, eWinLose.NONE };
		stage.WinVal = new[] { val1, 0, 0 };
		stage.LogicalOperation = new[] { op, eLogicalOperation.NONE };
		stage.LoseAct = new[] { lose, eWinLose.NONE, eWinLose.NONE };
		stage.LoseVal = new[] { loseVal, 0, 0 };
		GlobalParam.I.s.Turn = 4;
		GlobalParam.I.s.Scp_EventFlag4[(int)FlagLabel.FlagCS03] = 1;
		BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01).s.HpNow = 0;

		bool ends = MBattle.EndCheck(false);
		(stage.WinAct, stage.WinVal, stage.LogicalOperation, stage.LoseAct, stage.LoseVal, GlobalParam.I.s.Turn, GlobalParam.I.s.Scp_EventFlag4[(int)FlagLabel.FlagCS03]) = was;

		Assert.Equal(goesOn, !ends);
	}

	// Astar over CHARA_001's move range from (2,1) to (2,3): a straight walk on open ground; with
	// ENEMY_CAT01_01 in the way at (2,2) it walks round; the foe's zone of control (front and sides)
	// stops the walk unless the walker's state voids it.
	[Theory]
	[InlineData(false, false, false, 2)]
	[InlineData(true, false, false, 4)]
	[InlineData(true, true, false, 0)]
	[InlineData(true, true, true, 4)]
	public void PathGoesRoundAFoeInTheWay(bool foe, bool foeZoc, bool zocInvalid, int steps)
	{
		using Kept kept = new Kept();
		CharaInfo unit = BattleJobsRun.Player(CharaLabel.CHARA_001);
		if (foe) BattleJobsRun.Put(BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01), 2, 2, eDirect.D);
		if (foeZoc) BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01).SetStateParam(StateLabel.BUF_ZOC_ADD, 1, eTurnType.ALL, 1, null, false);
		if (zocInvalid) unit.SetStateParam(StateLabel.BUF_ZOC_INVALID, 1, eTurnType.ALL, 1, null, false);
		Scene_Battle_Behaviour.R.battle.SetZoc();

		unit.InitLenMove();
		unit.SetLenMove(2, 1);
		Astar a = GlobalParam.I.astar;
		a.Search(unit, 2, 1, 2, 3, true);

		Assert.Equal(steps, a.GetListNum());
		Vector2Int prev = new Vector2Int(2, 1);
		for (int i = 0; i < steps; i++)
		{
			Assert.Equal(1, Mathf.Abs(a.GetList(i).x - prev.x) + Mathf.Abs(a.GetList(i).y - prev.y));
			if (foe) Assert.NotEqual(new Vector2Int(2, 2), a.GetList(i));
			prev = a.GetList(i);
		}
		if (steps > 0) Assert.Equal(new Vector2Int(2, 3), prev);
		unit.InitLenMove();
	}
}
