// Job 8, battle rules: damage, hit, facing and turn order (MBattle, DF, CharaInfo), skills, items, states.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class BattleJobsRulesTests : BattleJobsBase
{
	// A player's turns on the first stage, from the start with keys: CHARA_001 (at 2,1) is refused a
	// tile up a 40 step, moves two squares, shows its status, strikes ENEMY_CAT01_01 (ATK 40 against
	// DEF 20: 40 * 40 / 20 = 80 of its 100 HP) and ends facing right; CHARA_002 walks up and finishes it
	// with its skill (5 MP); after the foes' turn CHARA_001 steps aside and heals CHARA_002 with a potion
	// (30 HP, one of the three the script gave), and the map turns a quarter.
	[Fact]
	public void PlayerUnitMovesStrikesUsesSkillAndItemAndTurns()
	{
		string[] keys =
		{
			"A 20", "A 20", "S 20", "S 20", "Return 60",
			"D 20", "D 20", "Return 120", "S 20", "S 20", "S 20", "Return 60", "C 60", "W 20", "W 20", "W 20", "Return 60", "Return 60", "Return 200", "wait 300",
			"A 20", "Return 60", "wait 200",
			"S 20", "S 20", "S 20", "Return 120", "S 20", "Return 60", "Return 60", "Return 60", "Return 200", "wait 200", "Return 60", "wait 600",
			"D 20", "Return 120", "S 20", "S 20", "Return 60", "Return 60", "Return 60", "Return 200", "Alpha3 60",
		};
		string prefix = BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement;
		int at = prefix.Split('\n').Length - 1;	// the state before keys[i] is seen[at + i]
		var seen = new System.Collections.Generic.List<(Vector2Int pos, eDirect dir, int foeHp, int hp2)>();
		string text = BattleJobsRun.Run(prefix + string.Join("\n", keys) + "\n", line =>
		{
			CharaInfo c = BattleJobsRun.Player(CharaLabel.CHARA_001), foe = BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01);
			seen.Add(c == null || foe == null ? default : (BattleJobsRun.Pos(c), c.s.Direct, foe.s.HpNow, BattleJobsRun.Player(CharaLabel.CHARA_002).s.HpNow));
		});

		CharaInfo c1 = BattleJobsRun.Player(CharaLabel.CHARA_001), c2 = BattleJobsRun.Player(CharaLabel.CHARA_002);
		Assert.Equal(new Vector2Int(2, 1), seen[at + 5].pos);	// after the refused tile
		Assert.Equal((new Vector2Int(2, 3), 20), (seen[at + 19].pos, seen[at + 19].foeHp));	// moved, and the blow landed
		Assert.Contains("phase STATUS", text);
		Assert.Equal(eDirect.R, seen[at + 22].dir);
		Assert.Equal(eBattleChara.OFF, BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01).s.BattleFlag);
		Assert.Equal(15, c2.s.MpNow);
		Assert.Equal(new Vector2Int(1, 3), BattleJobsRun.Pos(c1));
		Assert.Equal(2, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
		Assert.Equal(seen[at + 35].hp2 + 30, c2.s.HpNow);
		Assert.Equal(45f, Scene_Battle_Behaviour.R.mapCamera.GetRotateAngles().y, 1);
	}

	static (CharaInfo atk, CharaInfo def) Pair(int ax, int ay, int dx, int dy, eDirect defFacing)
	{
		BattleJobsWorld.Setup();
		BattleJobsWorld.Map();
		CharaInfo atk = BattleJobsWorld.Player(CharaLabel.CHARA_001, ax, ay, eDirect.U, atk: 50, hit: 90);
		CharaInfo def = BattleJobsWorld.Enemy(EnemyLabel.ENEMY_DOG01_01, dx, dy, defFacing, def: 20, avd: 10);
		return (atk, def);
	}

	// Defender at (2,2) facing up (+y); the side struck sets the bonus. On tile (4,4), two steps
	// above (4,3), the attacker gains 5 per step; from below it loses as much.
	[Theory]
	[InlineData(2, 3, 2, 2, eDirect.U, eAtkDirect.FRONT, 0, 0)]
	[InlineData(3, 2, 2, 2, eDirect.U, eAtkDirect.SIDE, 15, 15)]
	[InlineData(2, 1, 2, 2, eDirect.U, eAtkDirect.BACK, 25, 25)]
	[InlineData(4, 4, 4, 3, eDirect.U, eAtkDirect.FRONT, 10, 0)]
	[InlineData(4, 3, 4, 4, eDirect.D, eAtkDirect.FRONT, -10, 0)]
	public void SideAndHeightOfABlowSetItsDamageAndHit(int ax, int ay, int dx, int dy, eDirect facing, eAtkDirect side, int atkBonus, int hitBonus)
	{
		var (atk, def) = Pair(ax, ay, dx, dy, facing);

		Assert.Equal(side, MBattle.GetAtkDirect(atk, def));
		Assert.Equal(90 - 10 + hitBonus, MBattle.GetHitAtk(atk, def));
		int a = 50 * (100 + atkBonus) / 100;
		Assert.Equal(a * a / 20, MBattle.GetDamageAtk(atk, def, 100, atk.GetAttackRegiType()).damage);
		BattleJobsWorld.Clean();
	}

	// The damage preview for a plain attack from behind: hit capped at 100, the blow with its back
	// bonus shown as HP lost, the back icon lit and the side icon dark.
	[Fact]
	public void DamagePreviewShowsABackAttack()
	{
		var (atk, def) = Pair(2, 1, 2, 2, eDirect.U);
		UIDamageTest view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIDamageTest")).GetComponent<UIDamageTest>();
		CharaDamageTest a = new CharaDamageTest(), d = new CharaDamageTest();
		a.Initialize(); d.Initialize();

		a.SetParamAtk(atk, def, 100);
		view.SetParam(a, d);
		Host.RunFrames(30);

		Assert.Equal("100", BattleJobsWorld.Part<TMPro.TextMeshProUGUI>(view, "HIT/Num").text);
		Assert.Equal("0", BattleJobsWorld.Part<TMPro.TextMeshProUGUI>(view, "CRT/Num").text);
		Assert.Equal((-(62 * 62 / 20)).ToString(), BattleJobsWorld.Part<TMPro.TextMeshProUGUI>(view, "HP/Num").text);
		Assert.True(BattleJobsWorld.Part<UnityEngine.UI.Image>(view, "Damage/Back").enabled);
		Assert.False(BattleJobsWorld.Part<UnityEngine.UI.Image>(view, "Damage/Side").enabled);
		Assert.True(view.IsView());
		BattleJobsWorld.Clean();
	}

	// PercentCheck: 0 or less never hits, 100 or more always hits, between both happen.
	[Theory]
	[InlineData(-20, 0, 0)]
	[InlineData(0, 0, 0)]
	[InlineData(50, 1, 199)]
	[InlineData(100, 200, 200)]
	[InlineData(130, 200, 200)]
	public void HitChanceBoundsDecideMissOrHit(int per, int minHits, int maxHits)
	{
		var (atk, def) = Pair(1, 1, 1, 2, eDirect.D);
		int hits = Enumerable.Range(0, 200).Count(_ => GlobalParam.I.PercentCheck(atk, def, per, "hit"));
		Assert.InRange(hits, minHits, maxHits);
	}

	// States change the blow: an attack buff adds to ATK, a perfect physical guard stops it, the
	// battle aura lets 1 through, a defending stance halves it.
	[Theory]
	[InlineData(StateLabel.NONE, 125)]
	[InlineData(StateLabel.BUF_ATK_UP, 151)]
	[InlineData(StateLabel.BUF_PERFECT_DEF_PYH, 0)]
	[InlineData(StateLabel.BUF_BATTLE_AURA, 1)]
	public void StatesChangeTheBlow(StateLabel state, int damage)
	{
		var (atk, def) = Pair(1, 1, 1, 2, eDirect.D);
		if (state == StateLabel.BUF_ATK_UP) atk.SetStateParam(state, 5, eTurnType.ALL, 1, null, false);
		else if (state != StateLabel.NONE) def.SetStateParam(state, 1, eTurnType.ALL, 1, null, false);

		DamageInfo[] d = { MBattle.GetDamageAtk(atk, def, 100, atk.GetAttackRegiType()), new DamageInfo() };
		d[1].Initialize();
		d = MBattle.DamageMath(atk, def, true, true, d, out bool miss, out bool critical);

		Assert.Equal(damage, d[0].damage);
		Assert.False(miss);
		BattleJobsWorld.Clean();
	}

	[Fact]
	public void DefendingStanceHalvesTheBlow()
	{
		var (atk, def) = Pair(1, 1, 1, 2, eDirect.D);
		def.s.isDeffence = true;
		DamageInfo[] d = { MBattle.GetDamageAtk(atk, def, 100, atk.GetAttackRegiType()), new DamageInfo() };
		d[1].Initialize();
		d = MBattle.DamageMath(atk, def, false, true, d, out _, out _);
		Assert.Equal(125 / 2, d[0].damage);
	}

	// A skill's damage by its table row: a power percentage through the blow formula (MAT against
	// MDF for magic, scaled by the element's resistance), a fixed amount, a heal of max HP, or the
	// skill's own rule (SkillFunc_055: ParamB blows of ParamA power, estimated without a roll).
	[Theory]
	[InlineData(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY, SkillTypeLabel.PHYSICE, eDamageParam.PARAM_A_MATH, ElementTypeLabel.NONE, 150, 2, 187)]
	[InlineData(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY, SkillTypeLabel.MAGIC, eDamageParam.PARAM_A_MATH, ElementTypeLabel.FIRE, 100, 0, 250)]
	[InlineData(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY, SkillTypeLabel.MAGIC, eDamageParam.PARAM_A_MATH, ElementTypeLabel.FIRE, 100, 4, 0)]
	[InlineData(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY, SkillTypeLabel.PHYSICE, eDamageParam.PARAM_A, ElementTypeLabel.NONE, 30, 2, 30)]
	[InlineData(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY, SkillTypeLabel.HEAL, eDamageParam.PARAM_A_MATH, ElementTypeLabel.NONE, 20, 2, 20)]
	[InlineData(SkillLabel.SKILL_055_SWORDMAN, SkillTypeLabel.MULTIHIT, eDamageParam.ETC, ElementTypeLabel.NONE, 50, 2, 62 * 3)]
	public void SkillDamageFollowsItsTableRow(SkillLabel label, SkillTypeLabel type, eDamageParam param, ElementTypeLabel element, int power, int fireRegi, int damage)
	{
		var (atk, def) = Pair(1, 1, 1, 2, eDirect.D);
		BattleJobsWorld.SetRow(label, (Skill k) =>
		{
			k.SkillType = type; k.ElementType = element; k.SkillHit = eSkillHit.MAGIC;
			k.DamageParam[0] = param; k.DamageTarget[0] = eDamageTarget.HP; k.DamageTarget[1] = eDamageTarget.NONE;
			k.ParamA[0] = power; k.ParamB[0] = 3;
		});
		BattleJobsWorld.Row<EnemyLabel, Enemy>(EnemyLabel.ENEMY_DOG01_01).Regi[(int)eCharaParam.REGI_FIRE - (int)eCharaParam.REGI_PHYSICS] = fireRegi;

		DamageInfo[] d = MBattle.GetDamageSkill(atk, def, new CharaSkillInfo(label) { Lv4 = 1 }, false);

		Assert.Equal(eDamageTarget.HP, d[0].targetType);
		Assert.Equal(damage, d[0].damage);
		Assert.True(d[1].IsDamageNone());
		Assert.Equal(80, MBattle.GetHitSkill(atk, def, new CharaSkillInfo(label) { Lv4 = 1 }));
		BattleJobsWorld.Clean();
	}

	// The key item (ItemFunc_035) targets only an unopened treasure box on a tile without a unit.
	[Theory]
	[InlineData(true, false, false, true)]
	[InlineData(false, false, false, false)]
	[InlineData(true, true, false, false)]
	[InlineData(true, false, true, false)]
	public void KeyOpensOnlyAnUnopenedBoxOnAFreeTile(bool treasure, bool opened, bool unitOnTile, bool target)
	{
		var (atk, def) = Pair(1, 1, 3, 3, eDirect.D);
		BattleJobsWorld.SetRow(MapObjectLabel.DS01_01_BOX_R, (MapObject o) => o.TreasureBox = treasure);
		GlobalParam.I.MapObjectList.Add(new MapObjectInfo(1, MapObjectLabel.DS01_01_BOX_R) { x = 1, y = 2 });
		GlobalParam.I.s.MapObjectOpen[(int)MapObjectLabel.DS01_01_BOX_R] = opened ? 1 : 0;
		if (unitOnTile) Scene_Battle_Behaviour.R.battle.SetMapChara(def, 1, 2, false);

		ItemFuncBase key = GlobalParam.I.GetItemFunc(ItemLabel.ITEM_035_KEY_01, atk);
		Assert.Equal(target, key.TargetCheck(atk, Scene_Battle_Behaviour.R.battle.GetMapData(1, 2)));
		Assert.True(key.GetType_TargetToGround());
	}

	// Faster units act first; a unit that has acted drops out until the next turn.
	[Fact]
	public void TurnOrderFollowsSpeedAndSpentActions()
	{
		BattleJobsWorld.Setup();
		BattleJobsWorld.Map();
		CharaInfo slow = BattleJobsWorld.Player(CharaLabel.CHARA_001, 1, 1, eDirect.U, spd: 10);
		CharaInfo fast = BattleJobsWorld.Enemy(EnemyLabel.ENEMY_DOG01_01, 3, 3, eDirect.D, spd: 30);
		CharaInfo mid = BattleJobsWorld.Enemy(EnemyLabel.ENEMY_CAT01_01, 2, 3, eDirect.D, spd: 20);

		GlobalParam.I.CreateBattleOrderList();
		Assert.Equal(new[] { fast, mid, slow }, GlobalParam.I.battleOrderList.Select(o => o.pChara));
		Assert.Same(fast, GlobalParam.I.GetFastChara());

		MBattle.NextChara(fast, false);
		Assert.Same(mid, GlobalParam.I.GetFastChara());
		MBattle.NextChara(mid, false);
		MBattle.NextChara(slow, false);
		Assert.Null(GlobalParam.I.GetFastChara());
		BattleJobsWorld.Clean();
	}

	// A unit with an extra action (time leap) gets a second entry at half speed, and once it has
	// begun acting it keeps the turn for that action, before a unit of the speed between.
	[Fact]
	public void ExtraActionFollowsAtOnce()
	{
		BattleJobsWorld.Setup();
		BattleJobsWorld.Map();
		CharaInfo slow = BattleJobsWorld.Player(CharaLabel.CHARA_001, 1, 1, eDirect.U, spd: 20);
		CharaInfo fast = BattleJobsWorld.Enemy(EnemyLabel.ENEMY_DOG01_01, 3, 3, eDirect.D, spd: 30);
		fast.SetStateParam(StateLabel.OTH_TIME_LEAP, 1, eTurnType.ALL, 1, null, false);

		GlobalParam.I.CreateBattleOrderList();
		Assert.Equal(new[] { 30, 20, 15 }, GlobalParam.I.battleOrderList.Select(o => o.speed));
		Assert.Equal(2, fast.s.FuncMax);

		MBattle.NextChara(fast, false);
		Assert.Same(fast, GlobalParam.I.GetFastChara());
		MBattle.NextChara(fast, false);
		Assert.Same(slow, GlobalParam.I.GetFastChara());
		BattleJobsWorld.Clean();
	}

	// Each SkillFunc_NNN class serves the skill whose label value is NNN; other skills get the base.
	[Fact]
	public void SkillHandlersAreBoundByTheirNumber()
	{
		BattleJobsWorld.Setup();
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
		Assert.IsType<ItemFunc_035>(GlobalParam.I.ItemFunc[(int)ItemLabel.ITEM_035_KEY_01]);
	}
}
