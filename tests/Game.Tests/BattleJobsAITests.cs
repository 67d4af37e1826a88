// Enemy AI: AIThinking with its heat map (AIHeatMapInfo) and scores (AIScoreInfo).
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
		string keys = BattleJobsRun.Guard + string.Concat(Enumerable.Repeat("wait 60\n", 15));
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
}

public partial class BattleJobsOnStage
{
	// CHARA_001 (at 2,1) thinks as an AI unit (ASSAULT) with both foes beside it, each guarded by a
	// defence buff (+20 DEF) so that no blow of CHARA_001's, from any side or height, fells ENEMY_CAT01_01
	// (at 2,2, 100 HP), while any fells ENEMY_CAT01_02 (at 3,1) down to 30 HP. The kill scores higher.
	[Fact]
	public void AttackGoesToTheFoeItCanKill()
	{
		using Kept kept = new Kept();
		CharaInfo unit = BattleJobsRun.Player(CharaLabel.CHARA_001);
		AITypeLabel was = unit.s.aiType;
		unit.s.aiType = AITypeLabel.ASSAULT;
		CharaInfo strong = BattleJobsRun.Put(BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01), 2, 2, eDirect.D);
		CharaInfo weak = BattleJobsRun.Put(BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_02), 3, 1, eDirect.L);
		weak.s.HpNow = 30;
		foreach (CharaInfo foe in new[] { strong, weak }) foe.SetStateParam(StateLabel.BUF_DEF_UP, 20, eTurnType.ALL, 1, null, false);

		for (var start = GlobalParam.I.aiThinking.StartAI(unit); start.MoveNext();) { }
		Stopwatch w = Stopwatch.StartNew();
		while (GlobalParam.I.aiThinking.IsBusy() && w.ElapsedMilliseconds < 10000) System.Threading.Thread.Sleep(1);
		AIResultInfo r = GlobalParam.I.aiThinking.GetResult();
		unit.s.aiType = was;

		Assert.False(GlobalParam.I.aiThinking.IsBusy());
		Assert.Empty(Host.Exceptions);
		int i = System.Array.IndexOf(r.Func, eAIResultType.ATTACK);
		Assert.True(i >= 0, "no attack: " + r.Func[0] + " " + r.Func[1]);
		Assert.Equal(new Vector2Int(3, 1), r.FuncMap[i]);
	}
}
