// Battle rules: damage, hit, facing and turn order (MBattle, DF, CharaInfo), skills, items, states.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class BattleJobsRulesTests : BattleJobsBase
{
	// A player's turns on the first stage, from the start with keys: CHARA_001 (at 2,1) is refused a
	// tile up a 40 step (the map cursor shows one of its four direction pieces), moves two squares,
	// shows its status (the menu canvas is off again once closed), strikes ENEMY_CAT01_01 (ATK 40
	// against DEF 20: 40 * 40 / 20 = 80 of its 100 HP), which is given a counter that strikes back,
	// and ends facing right; CHARA_002 walks up and finishes it with its skill (5 MP; the skill list
	// shows its own key hints, not the sort's); after the foes' turn CHARA_001 steps aside and heals
	// CHARA_002 with a potion (30 HP, one of the three the script gave), and the map turns a quarter.
	[Fact]
	public void PlayerUnitMovesStrikesUsesSkillAndItemAndTurns()
	{
		string[] keys =
		{
			"A 20", "A 20", "S 20", "S 20", "Return 60",
			"D 20", "D 20", "Return 120", "S 20", "S 20", "S 20", "Return 60", "C 60", "W 20", "W 20", "W 20", "Return 60", "Return 60", "Return 200", "wait 300",
			"A 20", "Return 60", "wait 200",
			"S 20", "S 20", "S 20", "Return 120", "S 20", "Return 60", "Return 60", "Return 60", "Return 200", "wait 400", "Return 60", "wait 600",
			"D 20", "Return 120", "S 20", "S 20", "Return 60", "Return 60", "Return 60", "Return 200", "Alpha3 60",
		};
		string prefix = BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement;
		int at = prefix.Split('\n').Length - 1;	// the state before keys[i] is seen[at + i]
		var seen = new System.Collections.Generic.List<(Vector2Int pos, eDirect dir, int foeHp, int hp2, int hp1, bool menu, string arrows, string hint)>();
		string text = BattleJobsRun.Run(prefix + string.Join("\n", keys) + "\n", line =>
		{
			CharaInfo c = BattleJobsRun.Player(CharaLabel.CHARA_001), foe = BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01);
			if (seen.Count == at + 16)	// before the blow: the foe counters, and surely hits (HIT 90 + 20 against AVD 10)
			{
				foe.SetStateParam(StateLabel.BUF_COUNTER, 0, eTurnType.TURN, 4, null, false);
				foe.SetStateParam(StateLabel.BUF_HIT_UP, 20, eTurnType.TURN, 4, null, false);
			}
			var pieces = Scene_Battle_Behaviour.R?.mapCursor.GetComponentsInChildren<CursorPointController>(true).Where(p => p.GetEnable());
			seen.Add(c == null || foe == null ? default : (BattleJobsRun.Pos(c), c.s.Direct, foe.s.HpNow, BattleJobsRun.Player(CharaLabel.CHARA_002).s.HpNow, c.s.HpNow,
				Scene_Battle_Behaviour.R.uiMenuCanvas.enabled, string.Concat(pieces.Select(p => p.rendererList.Take(4).Count(r => r.gameObject.activeSelf))),
				((TMPro.TMP_Text)GameWorld.Get(UIKeyAnnounce.I, "m_MessageText")).text));
		});

		CharaInfo c1 = BattleJobsRun.Player(CharaLabel.CHARA_001), c2 = BattleJobsRun.Player(CharaLabel.CHARA_002);
		Assert.Equal(new Vector2Int(2, 1), seen[at + 5].pos);	// after the refused tile
		Assert.Equal((new Vector2Int(2, 3), 20), (seen[at + 19].pos, seen[at + 19].foeHp));	// moved, and the blow landed
		Assert.True(seen[at + 19].hp1 < seen[at + 16].hp1, seen[at + 19].hp1.ToString());	// the counter landed
		Assert.DoesNotContain("Exception", text);
		Assert.Contains("phase STATUS", text);
		Assert.Equal((true, false), (seen[at + 12].menu, seen[at + 14].menu));	// status open, then closed
		Assert.Equal("1", seen[at + 5].arrows);	// one direction piece of the placed cursor
		Assert.DoesNotContain(seen, s => s.hint == "TXT_ANNOUNCE_COMMON_SORT");	// the skill list shows its own key hints, not the sort's
		Assert.Equal(eDirect.R, seen[at + 22].dir);
		Assert.Equal(eBattleChara.OFF, BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01).s.BattleFlag);
		Assert.Equal(15, c2.s.MpNow);
		Assert.Equal(new Vector2Int(1, 3), BattleJobsRun.Pos(c1));
		Assert.Equal(2, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
		Assert.Equal(seen[at + 35].hp2 + 30, c2.s.HpNow);
		Assert.Equal(45f, Scene_Battle_Behaviour.R.mapCamera.GetRotateAngles().y, 1);
	}
}

// Rules below the player's turns that the keyed runs never take, each reached on the first stage as it
// stands at CHARA_001's first turn (one boot for the class) by changing live values, put back afterwards.
[Collection("Game")]
public partial class BattleJobsOnStage : IClassFixture<BattleJobsStage>
{
	public BattleJobsOnStage(BattleJobsStage stage) => Assert.Contains("sequence CharaSelect", stage.Printed);

	static CharaInfo C1 => BattleJobsRun.Player(CharaLabel.CHARA_001);
	static CharaInfo C2 => BattleJobsRun.Player(CharaLabel.CHARA_002);
	static CharaInfo Foe => BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01);

	// CHARA_001 strikes ENEMY_CAT01_01 (facing down). From behind (at 2,5, the foe at 2,4) it gains 25
	// on attack and hit; from (4,3), four steps (40) above the foe moved to (4,4), 5 a step (20) on
	// attack; from behind and below, at (4,4) against the foe on (4,3), the height takes 20 off the 25.
	[Theory]
	[InlineData(2, 5, 2, 4, eAtkDirect.BACK, 25, 25)]
	[InlineData(4, 3, 4, 4, eAtkDirect.FRONT, 20, 0)]
	[InlineData(4, 4, 4, 3, eAtkDirect.BACK, 5, 25)]
	public void SideAndHeightOfABlowSetItsBonus(int ax, int ay, int dx, int dy, eAtkDirect side, int atkBonus, int hitBonus)
	{
		using Kept kept = new Kept();
		CharaInfo atk = BattleJobsRun.Put(C1, ax, ay, eDirect.U), def = BattleJobsRun.Put(Foe, dx, dy, eDirect.D);

		int hit = MBattle.GetHitAtk(atk, def);
		MBattle.GetDamageAtk(atk, def, 100, atk.GetAttackRegiType());

		Assert.Equal(side, MBattle.GetAtkDirect(atk, def));
		Assert.Equal(atk.GetParam(eCharaParam.HIT, def) - def.GetParam(eCharaParam.AVD, atk) + hitBonus, hit);
		Assert.Equal(atkBonus, atk.SetAtk);
	}

	// PercentCheck: 0 or less never hits, 100 or more always hits, without a roll.
	[Theory]
	[InlineData(0, 0)]
	[InlineData(100, 200)]
	public void HitChanceBoundsDecideMissOrHit(int per, int hits)
	{
		Assert.Equal(hits, Enumerable.Range(0, 200).Count(_ => GlobalParam.I.PercentCheck(C1, Foe, per, "hit")));
	}

	// States change CHARA_001's blow on ENEMY_CAT01_01: an attack buff adds to ATK, a perfect physical
	// guard stops it, the battle aura lets 1 through.
	[Theory]
	[InlineData(StateLabel.BUF_ATK_UP, false)]
	[InlineData(StateLabel.BUF_PERFECT_DEF_PYH, true)]
	[InlineData(StateLabel.BUF_BATTLE_AURA, true)]
	public void StatesChangeTheBlow(StateLabel state, bool onFoe)
	{
		using Kept kept = new Kept();
		DamageInfo[] plain = Blow(out _);
		(onFoe ? Foe : C1).SetStateParam(state, 5, eTurnType.ALL, 1, null, false);

		DamageInfo[] d = Blow(out bool miss);

		Assert.False(miss);
		if (state == StateLabel.BUF_ATK_UP) Assert.True(d[0].damage > plain[0].damage, d[0].damage + " after " + plain[0].damage);
		else Assert.Equal(state == StateLabel.BUF_PERFECT_DEF_PYH ? 0 : 1, d[0].damage);
	}

	static DamageInfo[] Blow(out bool miss)
	{
		DamageInfo[] d = { MBattle.GetDamageAtk(C1, Foe, 100, C1.GetAttackRegiType()), new DamageInfo() };
		d[1].Initialize();
		return MBattle.DamageMath(C1, Foe, false, false, d, out miss, out _);
	}

	// CHARA_001's skill (SKILL_004_FIGHTER) deals the fixed amount of its row (PARAM_A: 150), whatever
	// the stats; the runs use only CHARA_002's skill, a power through the blow formula.
	[Fact]
	public void FixedSkillDamageIsItsRowsAmount()
	{
		DamageInfo[] d = MBattle.GetDamageSkill(C1, Foe, new CharaSkillInfo(SkillLabel.SKILL_004_FIGHTER) { Lv4 = 1 }, false);

		Assert.Equal((eDamageTarget.HP, 150), (d[0].targetType, d[0].damage));
		Assert.True(d[1].IsDamageNone());
	}

	// The key item (ItemFunc_035) targets only an unopened treasure box (CS01_01_BOX_R at 4,0) on a tile
	// without a unit.
	[Theory]
	[InlineData(false, false, true)]
	[InlineData(true, false, false)]
	[InlineData(false, true, false)]
	public void KeyOpensOnlyAnUnopenedBoxOnAFreeTile(bool opened, bool unitOnTile, bool target)
	{
		using Kept kept = new Kept();
		int[] open = GlobalParam.I.s.MapObjectOpen;
		int was = open[(int)MapObjectLabel.CS01_01_BOX_R];
		open[(int)MapObjectLabel.CS01_01_BOX_R] = opened ? 1 : 0;
		if (unitOnTile) BattleJobsRun.Put(C2, 4, 0, eDirect.U);

		ItemFuncBase key = GlobalParam.I.GetItemFunc(ItemLabel.ITEM_035_KEY_01, C1);
		bool targets = key.TargetCheck(C1, Scene_Battle_Behaviour.R.battle.GetMapData(4, 0));
		open[(int)MapObjectLabel.CS01_01_BOX_R] = was;

		Assert.Equal(target, targets);
		Assert.True(key.GetType_TargetToGround());
	}

	// A unit with an extra action (time leap) gets a second entry at half speed; once it has begun
	// acting (CHARA_001, the active unit) it keeps the turn for that action before the units of full
	// speed that have not acted, then hands over.
	[Fact]
	public void ExtraActionFollowsAtOnce()
	{
		using Kept kept = new Kept();
		C1.SetStateParam(StateLabel.OTH_TIME_LEAP, 1, eTurnType.ALL, 1, null, false);

		GlobalParam.I.CreateBattleOrderList();
		Assert.Equal(new[] { 10, 10, 10, 10, 5 }, GlobalParam.I.battleOrderList.Select(o => o.speed));
		Assert.Equal(2, C1.s.FuncMax);

		MBattle.NextChara(C1, false);
		Assert.Same(C1, GlobalParam.I.GetFastChara());
		MBattle.NextChara(C1, false);
		Assert.NotSame(C1, GlobalParam.I.GetFastChara());
	}

	// CHARA_001's own rules: slowed, it moves one square (of its 4); its sub job (JOB_CAT_KNIGHT, open to
	// it) comes off again with NONE; a rank for a job it lacks (a dog's) is refused without a fault.
	[Fact]
	public void SlowSubJobAndRankOfAJobNotHeld()
	{
		using Kept kept = new Kept();
		C1.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4, null, false);
		C1.ChangeJob((int)eCharaJob.SUB, JobLabel.JOB_CAT_KNIGHT);
		JobLabel set = C1.GetSubJob();
		C1.ChangeJob((int)eCharaJob.SUB, JobLabel.NONE);
		JobLabel off = C1.GetSubJob();
		C1.s.JobLabel[(int)eCharaJob.SUB] = JobLabel.NONE;

		Assert.Equal(1, C1.GetParam(eCharaParam.MOV));
		Assert.Equal((JobLabel.JOB_CAT_KNIGHT, JobLabel.NONE), (set, off));
		Assert.Null(Record.Exception(() => C1.SetJobRank(JobLabel.JOB_DOG_FIGHTER, 0)));
	}

	// Each SkillFunc_NNN class serves the skill whose label value is NNN; other skills get the base.
	[Fact]
	public void SkillHandlersAreBoundByTheirNumber()
	{
		var classes = typeof(SkillFuncBase).Assembly.GetTypes().Where(t => t.Name.StartsWith("SkillFunc_")).ToList();
		Assert.NotEmpty(classes);
		foreach (Type t in classes)
		{
			int n = int.Parse(t.Name.Substring(10));
			Assert.True(Enum.IsDefined(typeof(SkillLabel), n), t.Name + " has no SkillLabel");
			Assert.StartsWith("SKILL_" + n.ToString("000") + "_", ((SkillLabel)n).ToString());
			Assert.IsType(t, GlobalParam.I.GetSkillFunc((SkillLabel)n));
		}
		Assert.Equal(typeof(SkillFuncBase), GlobalParam.I.GetSkillFunc(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY).GetType());
	}
}
