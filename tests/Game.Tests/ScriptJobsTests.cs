// Job 10, event scripts: the first stage's scripts from the start, run by ScpManager and its ScpFunc handlers.
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ScriptJobsTests : BattleJobsBase
{
	// New Game enters the Battle scene for the cat story's first stage; its start waits for confirm, its
	// script gives three potions, shows a message (confirm passes it) and a choice (down, then confirm,
	// answers the second), then the rules and the unit placement begin on the stage's map with its two enemies.
	[Fact]
	public void NewGameRunsTheStageStartAndItsScript()
	{
		string text = BattleJobsRun.Run(BattleJobsRun.NewGame + BattleJobsRun.StageStart);

		Assert.True(text.IndexOf("scene Battle") > text.IndexOf("dialog \"Confirm\" \"TXT_DIALOG_MES_STORY_START\""), text);
		Assert.True(text.IndexOf("sequence Scp") > text.IndexOf("sequence StageStart"), text);
		Assert.True(text.IndexOf("sequence CharaSet") > text.IndexOf("sequence Rule"), text);
		Assert.Equal(StageLabel.STAGE_CAT01, GlobalParam.I.s.StageNow);
		Assert.Equal(2, ScpManager.I.GetFlagParam(FlagLabel.FlagCS01));
		Assert.Equal(3, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
		Assert.Equal(2, GlobalParam.I.PlayerList.Count);
		Assert.Equal(2, GlobalParam.I.EnemyList.FindAll(e => e.s.BattleFlag == eBattleChara.MAP).Count);
	}
}
