// Job 10, event scripts: the first stage's scripts from the start; ScpManager and its ScpFunc handlers running a script asset (Data/Battle/AssetBundle/scp).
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

	static ScpManager Scripts()
	{
		BattleJobsWorld.Setup();
		BattleJobsWorld.Map();
		BattleJobsWorld.SetRow(ScpLabel.SCP_NEWGAME_DS01, (Scp s) => s.FileName = "T01");
		BattleJobsWorld.SetRow(ScpLabel.SCP_NEWGAME_CS01, (Scp s) => s.FileName = "T02");
		BattleJobsWorld.SetRow(ScpLabel.SCP_WORLD_MAP_INIT_DS, (Scp s) => s.FileName = "T03");
		BattleJobsWorld.SetRow(ScpLabel.SCP_WORLD_MAP_INIT_CS, (Scp s) => s.FileName = "T04");
		BattleJobsWorld.SetRow(ItemLabel.ITEM_001_HP_01, (Item i) => i.NumMax = -1);
		BattleJobsWorld.SetRow((ScpText1Label)1, (ScpText1 t) => { t.ScpText1Label_string = "MSG_T01"; t.text = new lorriMex.rLanguageText("Hello there"); });
		BattleJobsWorld.Run(lorriMex.AssetBundleSystemManager.ILoadAssetBundle("scp", false));
		GameObject window = (GameObject)Object.Instantiate(Resources.Load<GameObject>("ScpWindow"));
		Scene_Common_Behaviour.R = window.GetComponentInChildren<Scene_Common_Prefab>();
		return new GameObject("ScpManager").AddComponent<ScpManager>();
	}

	// Sets a flag, jumps over a line to a label, runs both branches of an if, adds an item and money.
	[Fact]
	public void ScriptSetsFlagsJumpsAndGives()
	{
		ScpManager scp = Scripts();
		GlobalParam.I.s.Mony = 0;

		scp.SetData(ScpLabel.SCP_NEWGAME_DS01, false);
		for (int i = 0; i < 20 && scp.isEnable(); i++) scp.UpdateFrame();

		Assert.False(scp.isEnable());
		Assert.Equal(5, scp.GetFlagParam(FlagLabel.FlagDS01));
		Assert.Equal(0, scp.GetFlagParam(FlagLabel.FlagDS02));
		Assert.Equal(2, scp.GetFlagParam(FlagLabel.FlagDS03));
		Assert.Equal(0, scp.GetFlagParam(FlagLabel.FlagDS04));
		Assert.Equal(3, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
		Assert.Equal(100, GlobalParam.I.s.Mony);
		BattleJobsWorld.Clean();
	}

	// A message line shows its text in the window, typed out, and holds the script until tapped;
	// a timed wait holds it for its time, a tap wait until the screen is tapped.
	[Fact]
	public void MessageAndWaitsHoldTheScript()
	{
		ScpManager scp = Scripts();
		scp.SetData(ScpLabel.SCP_NEWGAME_CS01, true);
		Host.RunFrames(120);
		BattleJobsWorld.Clean();

		TMPro.TextMeshProUGUI text = Object.FindObjectOfType<TextTypingView>().GetTextMeshObject();
		Assert.Equal("Hello there", text.text);
		Assert.Equal(eMsgSeq.MSG_WAIT, scp.MessageSeq);
		Assert.Equal(0, scp.GetFlagParam(FlagLabel.FlagDS05));

		scp.OnTapButton();
		Host.RunFrames(15);		// a quarter second into the half-second wait
		Assert.Equal(1, scp.GetFlagParam(FlagLabel.FlagDS05));
		Assert.Equal(0, scp.GetFlagParam(FlagLabel.FlagDS06));
		Host.RunFrames(30);
		Assert.Equal(1, scp.GetFlagParam(FlagLabel.FlagDS06));
		Assert.Equal(0, scp.GetFlagParam(FlagLabel.FlagDS07));

		scp.OnTapButton();
		Host.RunFrames(3);
		Assert.Equal(1, scp.GetFlagParam(FlagLabel.FlagDS07));
		Assert.False(scp.isEnable());
		BattleJobsWorld.Clean();
	}

	// Camera lines: set the camera on a tile, turn it, then glide to another tile over half a second
	// while the script waits.
	[Fact]
	public void CameraLinesPlaceTurnAndMoveTheCamera()
	{
		ScpManager scp = Scripts();
		Battle_MapCamera cam = Object.Instantiate(Resources.Load<GameObject>("MapCamera")).GetComponent<Battle_MapCamera>();
		Scene_Battle_Behaviour.R.mapCamera = cam;
		Transform pos = cam.GetMap3DCamera().transform.parent.parent;

		scp.SetData(ScpLabel.SCP_WORLD_MAP_INIT_DS, true);
		Host.RunFrame();
		Assert.Equal(Scene_Battle_Behaviour.R.battle.GetMapPosition(3, 2), pos.position);
		Assert.Equal(new Vector3(3.5f, 0.01f, 2.5f), pos.position);
		Host.RunFrame();
		Assert.Equal(90f, cam.GetMap3DCamera().transform.parent.localEulerAngles.y, 1);
		Host.RunFrames(15);
		Assert.InRange(pos.position.x, 0.6f, 3.4f);
		Assert.Equal(0, scp.GetFlagParam(FlagLabel.FlagDS08));
		Host.RunFrames(30);
		Assert.Equal(1, scp.GetFlagParam(FlagLabel.FlagDS08));
		Assert.InRange(pos.position.x, 0.49f, 0.6f);
		Assert.InRange(pos.position.z, 0.49f, 0.6f);
		BattleJobsWorld.Clean();
	}

	// Bust-up lines: a portrait rented from the pool comes in on the left (mirrored, face 2 shown)
	// and goes back to the pool on OUT.
	[Fact]
	public void BustupComesInAndGoesBackToThePool()
	{
		ScpManager scp = Scripts();
		BattleJobsWorld.SetRow(BustupLabel.BUP_01_FELIX, (Bustup b) => { b.BustupLabel_string = "BU_T01"; b.BustupFileName = "BU_T01"; b.BustupCreateNum = 1; });
		BattleJobsWorld.Run(lorriMex.AssetBundleSystemManager.ILoadAssetBundle("chara_bustup", false));
		lorriMex.PrefabPoolManager pool = new GameObject("Pool").AddComponent<lorriMex.PrefabPoolManager>();
		typeof(lorriMex.PrefabPoolManager).GetField("m_ParentObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(pool, pool.transform);
		pool.Setup_Bustup();
		CharaBustupController face = pool.GetComponentInChildren<CharaBustupController>(true);
		Assert.NotNull(face);

		StaticParam.SetOption(OptionLabel.OPTION_BUSTUP_VIEW, 0);	// portraits shown
		scp.SetData(ScpLabel.SCP_WORLD_MAP_INIT_CS, true);
		Host.RunFrames(30);
		BattleJobsWorld.Clean();
		Assert.Equal("L0", face.transform.parent.name);
		Assert.True(face.gameObject.activeSelf);
		Assert.Equal(-1f, face.transform.localScale.x);
		Assert.True(face.faceList[1].enabled);
		Assert.False(face.faceList[0].enabled);

		scp.OnTapButton();
		Host.RunFrames(5);
		Assert.False(face.gameObject.activeSelf);
		Assert.NotEqual("L0", face.transform.parent.name);
		Assert.False(scp.isEnable());
		BattleJobsWorld.Clean();
	}
}
