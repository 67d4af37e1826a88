// Event scripts: the first stage's scripts from the start, run by ScpManager and its ScpFunc handlers.
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ScriptJobsTests : BattleJobsBase
{
	// New Game enters the Battle scene for the cat story's first stage; its start waits for confirm, its
	// script gives three potions, shows a message (confirm passes it) and a choice (down, then confirm,
	// answers the second), then the rules and the unit placement begin on the stage's map with its two enemies.
	// On the message, Y (the Z key) opens the back log with its one line, and cancel closes it.
	[Fact]
	public void NewGameRunsTheStageStartAndItsScript()
	{
		int logged = -1;
		string text = BattleJobsRun.Run(BattleJobsRun.NewGame + BattleJobsRun.StageStart.Insert("Return 200\n".Length, "Z 30\nC 60\n"), line =>
		{
			if (line == "C 60" && (bool)GameWorld.Get(ScpManager.I, "m_BackLogMode"))
				logged = ((System.Collections.IList)GameWorld.Get(Scene_Common_Behaviour.R.backLogList, "m_CreateList")).Count;
		});

		Assert.True(text.IndexOf("scene Battle") > text.IndexOf("dialog \"Confirm\" \"TXT_DIALOG_MES_STORY_START\""), text);
		Assert.True(text.IndexOf("sequence Scp") > text.IndexOf("sequence StageStart"), text);
		Assert.True(text.IndexOf("sequence CharaSet") > text.IndexOf("sequence Rule"), text);
		Assert.Equal(StageLabel.STAGE_CAT01, GlobalParam.I.s.StageNow);
		Assert.Equal(2, ScpManager.I.GetFlagParam(FlagLabel.FlagCS01));
		Assert.Equal(3, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
		Assert.Equal(2, GlobalParam.I.PlayerList.Count);
		Assert.Equal(2, GlobalParam.I.EnemyList.FindAll(e => e.s.BattleFlag == eBattleChara.MAP).Count);
		Assert.Equal(1, logged);
		Assert.False((bool)GameWorld.Get(ScpManager.I, "m_BackLogMode"));

		// Lines "if (1==1 || 2==3) FlagCS01 = 7" and "if (1==2 && 1==1) FlagCS01 = 9": the first sets the flag, the second not.
		var scp = new ScpCopyData();
		scp.line.Add(new ScpLineData { stackNum = 1, list = { "CHK_TBL_IF", "CHK_TBL_FUNC1", "1", "CHK_TBL_OK", "1", "CHK_TBL_OR", "2", "CHK_TBL_OK", "3", "CHK_TBL_FUNC2", "FlagCS01", "CHK_TBL_SET", "7" } });
		scp.line.Add(new ScpLineData { stackNum = 1, list = { "CHK_TBL_IF", "CHK_TBL_FUNC1", "1", "CHK_TBL_OK", "2", "CHK_TBL_AND", "1", "CHK_TBL_OK", "1", "CHK_TBL_FUNC2", "FlagCS01", "CHK_TBL_SET", "9" } });
		ScpManager.I.activeData = scp;
		ScpManager.I.InitData(scp);
		ScpManager.I.SetStateActive(scp, 0);
		ScpManager.I.UpdateFrame();
		Assert.Equal(7, ScpManager.I.GetFlagParam(FlagLabel.FlagCS01));
		ScpManager.I.UpdateFrame();
		Assert.Equal(7, ScpManager.I.GetFlagParam(FlagLabel.FlagCS01));
		Assert.False(ScpManager.I.isEnable());
	}
}
