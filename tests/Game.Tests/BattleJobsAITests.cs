// Job 9, enemy AI: AIThinking with its heat map (AIHeatMapInfo) and scores (AIScoreInfo).
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class BattleJobsAITests : BattleJobsBase
{
	// The foes' turn on the first stage, from the start with keys: both players only wait (CHARA_001
	// at 2,1 on guard), then Seq_Battle_CharaAI runs AIThinking for ENEMY_CAT01_01 (at 2,4): it walks up
	// to CHARA_001 and strikes it; the blow comes off CHARA_001's HP.
	[Fact]
	public void EnemyWalksUpAndStrikes()
	{
		string keys = "Return 60\nW 20\nReturn 60\nReturn 60\nwait 100\nReturn 60\nW 20\nReturn 60\nReturn 60\n" + string.Concat(Enumerable.Repeat("wait 60\n", 15));
		var chosen = new List<(eAIResultType, Vector2Int)>();
		string text = BattleJobsRun.Run(BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement + keys, line =>
		{
			AIResultInfo r = GlobalParam.I.aiFunc_ResultInfo;
			if (chosen.Count == 0 && r != null && GlobalParam.I.ActiveChara?.s.ELabel == EnemyLabel.ENEMY_CAT01_01)
				for (int i = 0; i < r.Func.Length && r.Func[i] != eAIResultType.NONE; i++) chosen.Add((r.Func[i], r.FuncMap[i]));
		});

		CharaInfo foe = BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01), c1 = BattleJobsRun.Player(CharaLabel.CHARA_001);
		Assert.Contains("sequence CharaAI", text);
		Assert.Equal(new Vector2Int(2, 2), BattleJobsRun.Pos(foe));
		Assert.Equal(new[] { (eAIResultType.MOVE, new Vector2Int(2, 2)), (eAIResultType.ATTACK, new Vector2Int(2, 1)) }, chosen);
		Assert.True(c1.s.HpNow < 60, c1.s.HpNow.ToString());
	}

	static AIResultInfo Think(CharaInfo unit)
	{
		Scene_Battle_Behaviour.R.HeatMapInfo.Initialize(5, 5, 10);
		Scene_Battle_Behaviour.R.AreaMapInfo.Initialize(5, 5);
		GlobalParam.I.DengerDijkstraInfo.Initialize(5, 5);
		GlobalParam.I.CreateBattleOrderList();
		BattleJobsWorld.Run(GlobalParam.I.aiThinking.StartAI(unit));
		Stopwatch w = Stopwatch.StartNew();
		while (GlobalParam.I.aiThinking.IsBusy() && w.ElapsedMilliseconds < 10000) System.Threading.Thread.Sleep(1);
		Assert.False(GlobalParam.I.aiThinking.IsBusy());
		BattleJobsWorld.Clean();
		return GlobalParam.I.aiThinking.GetResult();
	}

	static CharaInfo Thinker()
	{
		BattleJobsWorld.Setup();
		BattleJobsWorld.Map();
		BattleJobsWorld.SetRow(EquipLabel.NONE, (Equip e) => { e.LenMin = 1; e.LenMax = 1; e.ExtentType = ExtentTypeLabel.NORMAL; });
		BattleJobsWorld.SetRow(AITypeLabel.ASSAULT, (AIType a) => { a.AIRange = eAIRange.S; a.AIPersonalityType[(int)eAIFuncType.ATTACK] = 100; });
		CharaInfo unit = BattleJobsWorld.Player(CharaLabel.CHARA_001, 2, 2, eDirect.U, atk: 50);
		unit.s.aiType = AITypeLabel.ASSAULT;
		return unit;
	}

	// Two foes in reach: the one the blow kills scores higher than the one it only scratches.
	[Fact]
	public void AttackGoesToTheFoeItCanKill()
	{
		CharaInfo unit = Thinker();
		BattleJobsWorld.Enemy(EnemyLabel.ENEMY_DOG01_01, 3, 2, eDirect.L, def: 20, hp: 1000);
		BattleJobsWorld.Enemy(EnemyLabel.ENEMY_CAT01_01, 2, 3, eDirect.D, def: 20, hp: 100);

		AIResultInfo r = Think(unit);

		int i = System.Array.IndexOf(r.Func, eAIResultType.ATTACK);
		Assert.True(i >= 0, "no attack: " + r.Func[0] + " " + r.Func[1]);
		Assert.Equal(new Vector2Int(2, 3), r.FuncMap[i]);
	}

	// A foe beyond move and reach (8 tiles off): no attack is scored, so the enemy walks its full
	// move toward it instead.
	[Fact]
	public void EnemyOutOfReachWalksTowardTheFoe()
	{
		Thinker();
		BattleJobsWorld.SetRow(EnemyLabel.ENEMY_DOG01_01, (Enemy e) => e.AITypeLabel = AITypeLabel.ASSAULT);
		CharaInfo enemy = BattleJobsWorld.Enemy(EnemyLabel.ENEMY_DOG01_01, 0, 4, eDirect.D);
		Scene_Battle_Behaviour.R.battle.SetMapChara(GlobalParam.I.BattlePlayerList[0], 4, 0, false);

		AIResultInfo r = Think(enemy);

		Assert.Equal(eAIResultType.MOVE, r.Func[0]);
		Vector2Int to = r.FuncMap[0];
		Assert.Equal(4, Mathf.Abs(to.x - 4) + Mathf.Abs(to.y - 0));	// a full move of 4 closer
	}
}
