// The developer test scenes (motion, effect, map and skill tests, the debug menu),
// each opened through the start with --scene and driven by keys; then the rules they rest on and the
// battle's damage preview.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using lorriMex;

/// <summary>The player's key lines for Program.Boot; a check between them runs once the lines before it
/// have been played, and a condition holds the next lines back (ten frames at a time, for at most 30
/// seconds) until it is met.</summary>
sealed class Keys : TextReader
{
    readonly Queue<object> m_Lines;
    readonly System.Diagnostics.Stopwatch m_Waited = new();
    public Keys(params object[] lines) => m_Lines = new Queue<object>(lines);
    public override string ReadLine()
    {
        while (m_Lines.Count > 0 && m_Lines.Peek() is Action check) ((Action)m_Lines.Dequeue())();
        if (m_Lines.Count > 0 && m_Lines.Peek() is Func<bool> until)
        {
            m_Waited.Start();
            if (!until() && m_Waited.Elapsed.TotalSeconds < 30) return "wait 10";
            m_Lines.Dequeue();
            m_Waited.Reset();
            return ReadLine();
        }
        return m_Lines.Count > 0 ? (string)m_Lines.Dequeue() : null;
    }
}

[Collection("Game")]
public class DebugJobsTests : IDisposable
{
    static readonly FieldInfo[] s_Tables = typeof(ExcelDBController)
        .GetFields(BindingFlags.Static | BindingFlags.NonPublic)
        .Where(f => f.FieldType.Name.EndsWith("_DataObject")).ToArray();

    static readonly IDictionary s_Bundles = (IDictionary)GameWorld.Get(typeof(AssetBundleSystemManager), "m_AssetBundleList");
    static readonly IList s_Resident = (IList)GameWorld.Get(typeof(AssetBundleSystemManager), "m_ResidentList");

    // The tables, loaded bundles and battle scene are static: each test starts
    // without them and puts back what it found.
    readonly object[] m_Tables = s_Tables.Select(f => f.GetValue(null)).ToArray();
    readonly List<DictionaryEntry> m_Bundles = Entries();
    readonly object[] m_Resident = s_Resident.Cast<object>().ToArray();
    readonly Scene_Battle_Prefab m_Battle = Scene_Battle_Behaviour.R;

    // IDictionary's own enumerator gives DictionaryEntry items (Cast<> would see KeyValuePair items).
    static List<DictionaryEntry> Entries()
    {
        var list = new List<DictionaryEntry>();
        foreach (DictionaryEntry e in s_Bundles) list.Add(e);
        return list;
    }

    // This test's own save folder.
    static string s_Root;

    public DebugJobsTests()
    {
        Host.Reset();
        s_Root = Directory.CreateTempSubdirectory("debugjobs").FullName;
        Host.PersistentDataPath = s_Root;
        foreach (var f in s_Tables) f.SetValue(null, null);
        s_Bundles.Clear();
        s_Resident.Clear();
        Scene_Battle_Behaviour.R = null;
    }

    public void Dispose()
    {
        for (int i = 0; i < s_Tables.Length; i++) s_Tables[i].SetValue(null, m_Tables[i]);
        s_Bundles.Clear();
        foreach (var e in m_Bundles) s_Bundles.Add(e.Key, e.Value);
        s_Resident.Clear();
        foreach (var r in m_Resident) s_Resident.Add(r);
        Scene_Battle_Behaviour.R = m_Battle;
        Directory.Delete(s_Root, true);
        foreach (var (row, was) in m_Rows)
            foreach (var f in row.GetType().GetFields()) f.SetValue(row, f.GetValue(was));
    }

    // The loaded tables outlive the test (the engine keeps a loaded asset), so the values that a test
    // sets on a shipped row are put back at its end.
    readonly List<(object row, object was)> m_Rows = new List<(object, object)>();
    static readonly MethodInfo s_Copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    Skill SkillRow(SkillLabel label)
    {
        var row = ExcelDBController.GetData(label);
        m_Rows.Add((row, s_Copy.Invoke(row, null)));
        return row;
    }

    // The developer test scene opened through the start with the player's keys; the start's output, errors too.
    static string Scene(string name, Keys keys)
    {
        var (output, error) = (Console.Out, Console.Error);
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        try { Assert.Equal(0, Program.Boot(0, keys, name)); }
        finally { Console.SetOut(output); Console.SetError(error); }
        return printed.ToString();
    }

    // The motion test: key 1 plays the attack and, waitTime (0.44 s) later, the hit effect, unless
    // another motion (key 2: the damage) comes first.
    [Theory]
    [InlineData("wait 30", true)]
    [InlineData("Alpha2 30", false)]
    public void MotionTest_Key1_PlaysAttack_ThenHitEffectAfterWaitTime(string then, bool hit)
    {
        Animator animator = null;
        string printed = Scene("CharaMotionTestManager", new Keys("wait 60", "Alpha1 10", () =>
        {
            animator = CharaMotionTestManager.I.mapCharaModelController.GetComponentInChildren<MapCharaModelController>().animator;
            Assert.True(animator.GetBool("TriggerAttack"));
            Assert.Null(UnityEngine.Object.FindObjectOfType<ParticleSystem>());
        }, then));
        Assert.Contains("[CharaMotionTestManager] Start End", printed);
        Assert.Equal(hit, UnityEngine.Object.FindObjectOfType<ParticleSystem>() != null);
        Assert.Equal(hit, animator.GetBool("TriggerAttack"));
        Assert.Equal(!hit, animator.GetBool("TriggerDamage"));
        Assert.Empty(Host.Exceptions);
    }

    // The effect test: Q (L1) and E (R1) choose the effect, round the list: Q from the first goes to the
    // last (SYS_004_BP_FLY, which names no file), E from there to the first; X plays it on the map's
    // unit, and its timing shows until it has played out.
    [Fact]
    public void EffectTest_QAndEChooseTheEffect_XPlaysIt()
    {
        string printed = Scene("EffectTestManager", new Keys("wait 60", "Q 5", () =>
            Assert.Equal("エフェクト\n[SYS_004_BP_FLY] ファイルパス null!!", EffectTestManager.I.effectNameCText.text),
            "E 5", "X 10", () =>
        {
            Assert.Equal("エフェクト\n[BTL_001_WEAPON]", EffectTestManager.I.effectNameCText.text);
            Assert.StartsWith("BTL_001_WEAPON\nBTL_001_WEAPON\n", EffectTestManager.I.frameText.text);
            Assert.Contains("IsPlay = True", EffectTestManager.I.frameText.text);
        }, "wait 60"));
        Assert.Contains("MAP_002_EV Load", printed);
        Assert.StartsWith("BTL_001_WEAPON　(PlayEnd)", EffectTestManager.I.frameText.text);
        Assert.Empty(Host.Exceptions);
    }

    // The map test: its first map (MAP_001_EV) has no 3D map, so none loads; the selection starts before
    // it at NONE, which LeftShift loads as no map; Q goes round to the last (141), E from there to the first,
    // E twice more chooses MAP_002_EV, LeftShift (start) loads it; then E and LeftShift load each label in
    // turn, round to MAP_002_EV again.
    [Fact]
    public void MapTest_QAndEChooseAMap_LeftShiftLoadsIt()
    {
        string printed = Scene("MapTestManager", new Keys(new object[] { "wait 60", "LeftShift 8", "Q 5",
            () => Assert.StartsWith("マップ [" + (MapDataLabel)141 + "]", MapTestManager.I.mapNameCText.text),
            "E 5", "E", "E", "LeftShift", "wait 30" }.Concat(Enumerable.Repeat(new[] { "E 1", "LeftShift 8" }, 141).SelectMany(k => k)).ToArray()));
        Assert.Contains("[MapTestManager] AssetBundle名が存在していません", printed);
        Sys.InOrder(printed, "NONE Load", "MAP_002_EV Load");
        Assert.Equal(141, printed.Split(" Load END").Length - 1);
        Assert.DoesNotContain("Error", printed);
        Assert.True(Scene_Battle_Behaviour.R.battle.MapLoadEnd());
        Assert.Equal(new Vector2Int(6, 6), Scene_Battle_Behaviour.R.battle.GetMapSize());
        Assert.StartsWith("マップ [MAP_002_EV]\n[MAP_002_EV] ロード時間", MapTestManager.I.mapNameCText.text);
        Assert.Empty(Host.Exceptions);
    }

    // The numbers the damage views on screen show.
    static string Shown() => string.Join(",", SkillTestManager.I.transform.parent.GetComponentsInChildren<UIBattleDamage>()
        .Select(d => ((TMPro.TMP_Text)GameWorld.Get(d, "m_TextNum")).text).Where(t => t != ""));

    // The skill test: X plays the chosen skill from the user on the first target of its test map, and
    // the target shows the tester's damage (999); halved when it defends, none when it parries.
    [Fact]
    public void SkillTest_XPlaysTheSkill_AndItsDamageShows()
    {
        Scene("SkillTestManager", new Keys("wait 60", "X 20", () => Assert.Equal("-999", Shown()),
            "wait 60", () => { SkillTestManager.I.m_Deffence = true; }, "X 20", () => Assert.Equal("-499", Shown()),
            "wait 60", () => { SkillTestManager.I.m_Deffence = false; SkillTestManager.I.m_Pary = true; }, "X 20", () => Assert.Equal("", Shown()),
            "wait 60", () => { SkillTestManager.I.m_Pary = false; }, "E", () => Assert.StartsWith("[SKILL_017_KNIGHT]", SkillTestManager.I.effectNameCText.text),
            "X 20", () => Assert.Equal("-999", Shown())));
        Assert.Empty(Host.Exceptions);
    }

    // The test components on the map test's MAP_002_EV: LineThrowTest draws its jump arc from tile (4,4),
    // height 0, up to (4,3), height 40, its top point above the target; TestCharacterMove's Create (the
    // start's call) walks its object from (4,5) to (4,2) round the high tiles, and logs each step.
    [Fact]
    public void TestComponents_OnTheLoadedMap()
    {
        Scene("LineThrowTest", new Keys("wait 90"));
        var line = UnityEngine.Object.FindObjectOfType<LineThrowTest>();
        Assert.Equal((40f, 1.7f), ((float)GameWorld.Get(line, "out_JumpHeightAbs"), (float)GameWorld.Get(line, "out_P1Add")));
        Assert.Equal(Scene_Battle_Behaviour.R.battle.GetMapPosition(4, 3).y + 1.7f, ((GameObject)GameWorld.Get(line, "m_SphereP1")).transform.position.y, 3);
        Assert.Empty(Host.Exceptions);

        Host.Reset();   // the next scene on its own, as the test began
        Scene_Battle_Behaviour.R = null;
        string printed = Scene("TestCharacterMove", new Keys("wait 200"));
        Sys.InOrder(printed, "MAP_002_EV Load", "SetMove = 0, -1 Direct = d", "SetMove = 1, 0 Direct = r",
            "SetMove = 0, -1 Direct = d", "SetMove = 0, -1 Direct = d", "SetMove = -1, 0 Direct = l", "SetMove Heigh = 0, 10");
        Assert.Equal(Scene_Battle_Behaviour.R.battle.GetMapPosition(4, 2), ((GameObject)GameWorld.Get(UnityEngine.Object.FindObjectOfType<TestCharacterMove>(), "m_CreateObject")).transform.position);
        Assert.Empty(Host.Exceptions);
    }

    // An effect name that is empty or names no effect (EOL ends the list) gives NONE; the scene's
    // test plays the effects that its prefab names.
    [Fact]
    public void MotionTest_UnknownEffectNames_GiveNone()
    {
        Scene("CharaMotionTestManager", new Keys("wait 60"));
        var test = CharaMotionTestManager.I;
        foreach (var name in new[] { "", "EOL" })
        {
            test.attackEffectName = test.hitEffectName = name;
            test.SetAttackEffect();
            test.SetHitEffect();
            Assert.Equal((EffectLabel.NONE, EffectLabel.NONE), (test.attackEffect, test.hitEffect));
        }
    }

    // The skill test's scene, loaded through the start; its user (CHARA_001) and first target
    // (ENEMY_CAT01_02) stand on tile (0,0).
    static (SkillTestManager test, CharaInfo user, CharaInfo target) SkillScene(params object[] keys)
    {
        Scene("SkillTestManager", new Keys(keys.Prepend("wait 60").ToArray()));
        var test = SkillTestManager.I;
        return (test, (CharaInfo)GameWorld.Get(test, "m_User"), ((CharaInfo[])GameWorld.Get(test, "m_Target"))[0]);
    }

    // After X (SKILL_004_FIGHTER): the tester's damage stands in for the table's figure for the types
    // that deal it (the scene's test plays the physical one), other types keep the table's (ParamA,
    // 150). Defending against one's own side takes the full blow, a parry counts for guardable skills
    // only, and a miss deals nothing.
    [Fact]
    public void SkillTest_DamageRules()
    {
        var (test, user, target) = SkillScene("X 1");
        var skill = SkillRow(SkillLabel.SKILL_004_FIGHTER);
        foreach (var (type, expected) in new[] { (SkillTypeLabel.MULTIHIT, 999), (SkillTypeLabel.MAGIC, 999), (SkillTypeLabel.HEAL, 999), (SkillTypeLabel.DEBUFF, 150) })
        {
            skill.SkillType = type;
            Assert.Equal(expected, test.GetDamageSkill()[0].damage);
        }
        skill.SkillType = SkillTypeLabel.PHYSICE;
        var map = Scene_Battle_Behaviour.R.battle.GetMapData(0, 0);
        int Blow(CharaInfo on)
        {
            map.pUnit = on;
            var damage = test.GetDamageSkill();
            damage[0].damage = 0;
            for (var run = test._SetDamage(user, map); run.MoveNext();) { }
            return damage[0].damage;
        }
        test.m_Deffence = true;
        Assert.Equal(999, Blow(user));
        (test.m_Deffence, test.m_Pary, skill.GuardFlag) = (false, true, false);
        Assert.Equal(999, Blow(target));
        (test.m_Miss, skill.GuardFlag) = (true, true);
        Assert.Equal(0, Blow(target));
        Assert.Empty(Host.Exceptions);
    }

    // The battle's debug menu (the battle scene's, in the skill test): it closes only once it has
    // been opened, and opening twice does not restart it.
    [Fact]
    public void DebugMenu_ClosesOnlyAfterOpening()
    {
        SkillScene();
        var menu = Scene_Battle_Behaviour.R.uiMain.debugMenu;
        var animation = (UIAnimation)GameWorld.Get(menu, "m_UIAnimation");

        menu.EndAnimation();
        Assert.Equal(eUIAnimation.NONE, animation.GetAnimationType());
        menu.StartAnimation();
        Host.RunFrames(10);
        Assert.True(menu.IsAnimation());
        menu.StartAnimation();
        Host.RunFrames(6);
        Assert.False(menu.IsAnimation());
        menu.EndAnimation();
        Assert.Equal(eUIAnimation.ALPHA_OUT, animation.GetAnimationType());
        Assert.Empty(Host.Exceptions);
    }

    // The damage preview on the skill test's units, the user a tile north of the target (ATK 40 and
    // HIT 100 against DEF 20 and AVD 10): from behind a blow is flagged and gains 25 % ATK and hit
    // (capped at 100); the battle's preview view (uiMain/damageTestR of the shipped battle scene) shows
    // it as HP lost and lights the back icon. Markers read as 0 where a number is needed. The battle
    // aura lets at most 1 damage through, a perfect avoid shows 0 hit. (Which side a blow strikes is
    // the battle rules' test.)
    [Fact]
    public void DamagePreview_Attack()
    {
        var (_, user, target) = SkillScene();
        user.s.PosY = 1;
        target.s.Direct = eDirect.D;
        CharaDamageTest Attack()
        {
            var preview = new CharaDamageTest();
            preview.Initialize();
            preview.SetParamAtk(user, target, 100);
            return preview;
        }
        var back = Attack();
        Assert.Equal((true, false, 100, 125, DF.DAMAGE_NONE), (back.backAttack, back.sideAttack, back.hit, back.damage_hp, back.damage_mp));

        var view = Scene_Battle_Behaviour.R.uiMain.damageTestR;
        var none = new CharaDamageTest();
        none.Initialize();
        view.SetParam(back, none);
        Host.RunFrames(30);
        Assert.Equal(("100", "0", "-125"), (Text(view, "m_TextNumHIT"), Text(view, "m_TextNumCRT"), Text(view, "m_TextNumHP")));
        Assert.Equal((true, false), (Part<Image>(view, "m_ImageBackAtk").enabled, Part<Image>(view, "m_ImageSideAtk").enabled));
        Assert.True(view.IsView());

        Assert.Equal((125, 0), (back.GetDamageHP(), back.GetDamageMP()));
        foreach (var marker in new[] { DF.DAMAGE_QUESTION, -DF.DAMAGE_QUESTION, -DF.DAMAGE_NONE })
        {
            back.damage_hp = marker;
            Assert.Equal(0, back.GetDamageHP());
        }
        target.SetStateParam(StateLabel.BUF_BATTLE_AURA, 0, view: false);
        Assert.Equal((100, 1), (Attack().hit, Attack().damage_hp));
        target.SetStateParam(StateLabel.BUF_PERFECT_ATK_AVD, 0, view: false);
        Assert.Equal(0, Attack().hit);
        Assert.Empty(Host.Exceptions);
    }

    static T Part<T>(UIDamageTest view, string field) where T : class => (T)GameWorld.Get(GameWorld.Get(view, "m_DamageGroup"), field);
    static string Text(UIDamageTest view, string field) => Part<TMPro.TMP_Text>(view, field).text;

    // A skill from behind: a physical one is flagged and shows its critical rate, or -1 when it
    // cannot strike critically; a magic one takes no position; a debuff shows no hit or critical rate.
    // An item (the potion) takes no position either; its heal shows as negative damage, which the
    // battle aura (a cap on damage) leaves as it is.
    [Fact]
    public void DamagePreview_SkillAndItem()
    {
        var (_, user, target) = SkillScene();
        user.s.PosY = 1;
        target.s.Direct = eDirect.D;
        var skill = SkillRow(SkillLabel.SKILL_004_FIGHTER);
        CharaDamageTest Skill(SkillTypeLabel type, bool critical)
        {
            (skill.SkillType, skill.CriticalFlag) = (type, critical);
            var preview = new CharaDamageTest();
            preview.Initialize();
            preview.SetParamSkill(user, target, new CharaSkillInfo(SkillLabel.SKILL_004_FIGHTER) { Lv4 = 1 });
            return preview;
        }
        foreach (var (type, critical, back, hit, cri) in new[] {
            (SkillTypeLabel.PHYSICE, true, true, 100, 0), (SkillTypeLabel.PHYSICE, false, true, 100, -1),
            (SkillTypeLabel.MAGIC, true, false, 90, 0), (SkillTypeLabel.DEBUFF, true, false, DF.HIT_NONE, DF.CRI_NONE) })
        {
            var preview = Skill(type, critical);
            Assert.Equal((back, hit, cri, 150), (preview.backAttack, preview.hit, preview.cri, preview.damage_hp));
        }

        CharaDamageTest Item()
        {
            var preview = new CharaDamageTest();
            preview.Initialize();
            preview.SetParamItem(user, target, ItemLabel.ITEM_001_HP_01);
            return preview;
        }
        var heal = Item();
        Assert.Equal((false, false, 100, -30), (heal.backAttack, heal.sideAttack, heal.hit, heal.damage_hp));
        target.SetStateParam(StateLabel.BUF_BATTLE_AURA, 0, view: false);
        Assert.Equal(-30, Item().damage_hp);
        Assert.Empty(Host.Exceptions);
    }
}
