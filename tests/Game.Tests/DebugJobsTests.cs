// Tests of job 16: the developer test scenes (motion, effect, map and skill tests, the debug menu),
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
/// have been played.</summary>
sealed class Keys : TextReader
{
    readonly Queue<object> m_Lines;
    public Keys(params object[] lines) => m_Lines = new Queue<object>(lines);
    public override string ReadLine()
    {
        while (m_Lines.Count > 0 && m_Lines.Peek() is Action check) ((Action)m_Lines.Dequeue())();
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
    }

    static T Add<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    // Every table in memory with empty rows, one per label value.
    static void Tables() => GameWorld.Tables(t => Activator.CreateInstance(t), labels: false);

    static GlobalParam AddGlobalParam()
    {
        var param = Add<GlobalParam>();
        param.templateRenderTexture = new RenderTexture(16, 16, 0);
        return param;
    }

    // The developer test scene opened through the start with the player's keys; the start's output.
    static string Scene(string name, Keys keys)
    {
        var output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { Assert.Equal(0, Program.Boot(0, keys, name)); }
        finally { Console.SetOut(output); }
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

    // The debug menu's scene: the menu starts hidden.
    [Fact]
    public void DebugManagerScene_StartsWithTheMenuHidden()
    {
        Assert.Contains("frame 0: scene DebugManager", Scene("DebugManager", new Keys("wait 1")));
        Assert.False(DebugManager.I.isActive());
        Assert.Empty(Host.Exceptions);
    }

    // The effect test: E (R1) chooses the next effect, X plays it on the map's unit, and its timing shows
    // until it has played out.
    [Fact]
    public void EffectTest_EChoosesTheEffect_XPlaysIt()
    {
        string printed = Scene("EffectTestManager", new Keys("wait 100", "E", "X 10", () =>
        {
            Assert.Equal("エフェクト\n[BTL_001_WEAPON]", EffectTestManager.I.effectNameCText.text);
            Assert.StartsWith("BTL_001_WEAPON\nBTL_001_WEAPON\n", EffectTestManager.I.frameText.text);
            Assert.Contains("IsPlay = True", EffectTestManager.I.frameText.text);
        }, "wait 60"));
        Assert.Contains("MAP_002_EV Load", printed);
        Assert.StartsWith("BTL_001_WEAPON　(PlayEnd)", EffectTestManager.I.frameText.text);
        Assert.Empty(Host.Exceptions);
    }

    // The map test: its first map (1) has no 3D map, so none loads; E three times chooses MAP_002_EV,
    // LeftShift (start) loads it.
    [Fact]
    public void MapTest_EChoosesAMap_LeftShiftLoadsIt()
    {
        string printed = Scene("MapTestManager", new Keys("wait 100", "E", "E", "E", "LeftShift", "wait 30"));
        Assert.Contains("[MapTestManager] AssetBundle名が存在していません", printed);
        Assert.Contains("MAP_002_EV Load", printed);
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
        Scene("SkillTestManager", new Keys("wait 100", "X 20", () => Assert.Equal("-999", Shown()),
            "wait 150", () => { SkillTestManager.I.m_Deffence = true; }, "X 20", () => Assert.Equal("-499", Shown()),
            "wait 150", () => { SkillTestManager.I.m_Deffence = false; SkillTestManager.I.m_Pary = true; }, "X 20", () => Assert.Equal("", Shown())));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData("BTL_164_WEAPON_SWORD_NORMAL", EffectLabel.BTL_164_WEAPON_SWORD_NORMAL)]
    [InlineData("", EffectLabel.NONE)]
    [InlineData("BTL_164", EffectLabel.NONE)]
    [InlineData("EOL", EffectLabel.NONE)]
    public void MotionTest_EffectNames_FindTheirLabel(string name, EffectLabel expected)
    {
        var test = Add<CharaMotionTestManager>();
        test.attackEffectName = name;
        test.hitEffectName = name;
        test.SetAttackEffect();
        test.SetHitEffect();
        Assert.Equal(expected, test.attackEffect);
        Assert.Equal(expected, test.hitEffect);
    }

    [Theory]
    [InlineData(EffectLabel.NONE, -1, EffectLabel.EOL - 1)]
    [InlineData(EffectLabel.EOL - 1, 1, EffectLabel.BTL_001_WEAPON)]
    [InlineData(EffectLabel.BTL_001_WEAPON, 1, EffectLabel.BTL_011_HIT_XCROSS)]
    [InlineData(EffectLabel.BTL_001_WEAPON, -1, EffectLabel.EOL - 1)]
    public void EffectTest_EffectSelect_WrapsWithinTheEffects(EffectLabel from, int add, EffectLabel expected)
    {
        Tables();
        ExcelDBController.GetData(expected).FileName = "fx";
        var test = Add<EffectTestManager>();
        test.sliderBar = Add<Slider>();
        test.sliderBar.maxValue = 372;
        test.effectNameCText = Add<Text>();
        test.sliderBar.value = (int)from;
        test.OnChangeSliderParam();

        test.OnEffectSelect(add);
        Assert.Equal((int)expected, (int)test.sliderBar.value);
        Assert.Equal("エフェクト\n[" + expected + "]", test.effectNameCText.text);
        test.OnEffectSelect(-add);
        Assert.EndsWith("ファイルパス null!!", test.effectNameCText.text);
    }

    [Theory]
    [InlineData(1, -1, 141)]
    [InlineData(141, 1, 1)]
    [InlineData(1, 1, 2)]
    public void MapTest_MapSelect_WrapsWithin1To141(int from, int add, int expected)
    {
        var test = Add<MapTestManager>();
        test.sliderBar = Add<Slider>();
        test.sliderBar.maxValue = 141;
        test.mapNameCText = Add<Text>();
        test.sliderBar.value = from;
        test.OnChangeSliderParam();

        test.OnMapSelect(add);
        Assert.Equal(expected, (int)test.sliderBar.value);
        Assert.StartsWith("マップ [" + (MapDataLabel)expected + "]", test.mapNameCText.text);
    }

    static SkillTestManager SkillTest(SkillTypeLabel type, bool guard_flag)
    {
        Tables();
        StaticParam.InitializeSave();
        AddGlobalParam().Initialize();
        var skill = ExcelDBController.GetData(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
        skill.SkillType = type;
        skill.GuardFlag = guard_flag;
        skill.DamageTarget = new[] { eDamageTarget.HP, eDamageTarget.NONE };
        skill.DamageParam = new[] { eDamageParam.PARAM_A, eDamageParam.PARAM_B };
        skill.ParamA = new[] { 0, 40 };
        skill.ParamB = new[] { 0, 7 };
        skill.ParamC = new int[2];
        skill.ParamD = new int[2];
        var func = new SkillFuncBase();
        func.Initialize(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
        func.SetLv(1);
        var test = Add<SkillTestManager>();
        GameWorld.Set(test, "m_SkillFunc", func);
        test.m_Damage = 999;
        return test;
    }

    // The tester's damage stands in for the table's figure for the skills that deal it.
    [Theory]
    [InlineData(SkillTypeLabel.PHYSICE, 999)]
    [InlineData(SkillTypeLabel.MULTIHIT, 999)]
    [InlineData(SkillTypeLabel.MAGIC, 999)]
    [InlineData(SkillTypeLabel.HEAL, 999)]
    [InlineData(SkillTypeLabel.DEBUFF, 40)]
    public void SkillTest_DamageOfTheSkill(SkillTypeLabel type, int expected)
    {
        var damage = SkillTest(type, false).GetDamageSkill();
        Assert.Equal(expected, damage[0].damage);
        Assert.Equal(eDamageTarget.HP, damage[0].targetType);
        Assert.Equal(eDamageTarget.NONE, damage[1].targetType);
    }

    // Defending halves the blow from the other side only (the scene's test shows the halving); a parry
    // counts for guardable skills only; a miss shows no damage.
    [Theory]
    [InlineData(true, false, false, eUType.PLAYE, true, 999)]
    [InlineData(false, true, false, eUType.ENEMY, false, 999)]
    [InlineData(false, false, true, eUType.ENEMY, true, 0)]
    public void SkillTest_DefenceParryAndMiss(bool defence, bool parry, bool miss, eUType target_side, bool guard_flag, int expected)
    {
        var test = SkillTest(SkillTypeLabel.PHYSICE, guard_flag);
        test.m_Deffence = defence;
        test.m_Pary = parry;
        test.m_Miss = miss;
        var user = new CharaInfo();
        user.s.UType = eUType.PLAYE;
        var target = new CharaInfo();
        target.s.Initialize();
        target.s.UType = target_side;
        target.Model = Add<MapChara_Behaviour>();
        target.Model.ModelPrefabCreate(target, new GameObject("model").AddComponent<MapCharaModelController>().gameObject, eEquipIdle.NORMAL, null, null, null, null);
        var map = new MapInfo { pUnit = target };
        var damage = test.GetDamageSkill();
        damage[0].damage = 0;

        for (var run = test._SetDamage(user, map); run.MoveNext();) { }
        Assert.Equal(expected, damage[0].damage);
        Assert.Empty(Host.Exceptions);
    }

    static UIAnimation Animation(GameObject go)
    {
        var animation = go.AddComponent<UIAnimation>();
        GameWorld.Set(animation, "m_RectTransform", go.AddComponent<RectTransform>());
        GameWorld.Set(animation, "m_CanvasGroup", go.AddComponent<CanvasGroup>());
        return animation;
    }

    // The debug menu closes only once it has been opened, and opening twice does not restart it.
    [Fact]
    public void DebugMenu_ClosesOnlyAfterOpening()
    {
        var go = new GameObject("debug");
        go.SetActive(false);
        var menu = go.AddComponent<UIDebug>();
        var animation = Animation(go);
        GameWorld.Set(menu, "m_UIAnimation", animation);
        var name_go = new GameObject("name");
        name_go.SetActive(false);
        var name = name_go.AddComponent<UISceneName_Short>();
        GameWorld.Set(name, "m_UIAnimation", Animation(name_go));
        name_go.SetActive(true);
        GameWorld.Set(menu, "m_UISceneName", name);
        go.SetActive(true);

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

    // Markers (no damage, "???", in either sign) read as 0 where a number is needed.
    [Theory]
    [InlineData(-9999999, 0)]
    [InlineData(9999999, 0)]
    [InlineData(-9999998, 0)]
    [InlineData(9999998, 0)]
    [InlineData(37, 37)]
    [InlineData(-12, -12)]
    public void DamagePreview_MarkersReadAsZero(int stored, int expected)
    {
        var preview = new CharaDamageTest();
        preview.Initialize();
        preview.damage_hp = stored;
        preview.damage_mp = stored;
        Assert.Equal(expected, preview.GetDamageHP());
        Assert.Equal(expected, preview.GetDamageMP());
    }

    // Two units a tile apart in a battle scene; the defender at (0,0) faces `facing`, the attacker
    // stands north of it.
    static (CharaInfo atk, CharaInfo def) Duel(eDirect facing)
    {
        Tables();
        var param = AddGlobalParam();
        StaticParam.InitializeSave();
        param.Initialize();
        for (var run = param.InitializeSkillFunc(); run.MoveNext();) { }
        var scene = Add<Scene_Battle_Prefab>();
        scene.battle = Add<Battle_Controller>();
        Scene_Battle_Behaviour.R = scene;
        var atk = new CharaInfo();
        atk.s.Initialize();
        atk.s.UType = eUType.PLAYE;
        atk.s.PosY = 1;
        var def = new CharaInfo();
        def.s.Initialize();
        def.s.UType = eUType.ENEMY;
        def.s.Direct = facing;
        return (atk, def);
    }

    // Blows from behind or the side are flagged and gain hit; a perfect avoid shows 0 hit, the
    // battle aura at most 1 damage.
    [Theory]
    [InlineData(eDirect.U, StateLabel.NONE, false, false, 0, 3)]
    [InlineData(eDirect.D, StateLabel.NONE, true, false, 25, 3)]
    [InlineData(eDirect.R, StateLabel.NONE, false, true, 15, 3)]
    [InlineData(eDirect.D, StateLabel.BUF_PERFECT_ATK_AVD, true, false, 0, 3)]
    [InlineData(eDirect.U, StateLabel.BUF_BATTLE_AURA, false, false, 0, 1)]
    public void DamagePreview_Attack(eDirect facing, StateLabel state, bool back, bool side, int hit, int damage)
    {
        var (atk, def) = Duel(facing);
        if (state != StateLabel.NONE) def.SetStateParam(state, 0, view: false);
        var preview = new CharaDamageTest();
        preview.Initialize();
        preview.SetParamAtk(atk, def, 300);
        Assert.Equal((back, side, hit, damage), (preview.backAttack, preview.sideAttack, preview.hit, preview.damage_hp));
        Assert.Equal(DF.DAMAGE_NONE, preview.damage_mp);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(SkillTypeLabel.PHYSICE, true, true, 25, 0)]
    [InlineData(SkillTypeLabel.PHYSICE, false, true, 25, -1)]
    [InlineData(SkillTypeLabel.MAGIC, true, false, 0, 0)]
    [InlineData(SkillTypeLabel.DEBUFF, true, false, -9999999, -9999999)]
    public void DamagePreview_Skill(SkillTypeLabel type, bool critical, bool back, int hit, int cri)
    {
        var (atk, def) = Duel(eDirect.D);
        var skill = ExcelDBController.GetData(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
        skill.SkillType = type;
        skill.CriticalFlag = critical;
        skill.SkillHit = type == SkillTypeLabel.MAGIC ? eSkillHit.MAGIC : eSkillHit.PHYSICS;
        skill.DamageTarget = new[] { eDamageTarget.HP, eDamageTarget.NONE };
        skill.DamageParam = new[] { eDamageParam.PARAM_A, eDamageParam.PARAM_B };
        skill.ParamA = new[] { 0, 40 };
        skill.ParamB = skill.ParamC = skill.ParamD = new int[2];
        var preview = new CharaDamageTest();
        preview.Initialize();
        preview.SetParamSkill(atk, def, new CharaSkillInfo(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) { Lv4 = 2 });
        Assert.Equal((back, hit, cri), (preview.backAttack, preview.hit, preview.cri));
        Assert.Equal(40, preview.damage_hp);
        Assert.Empty(Host.Exceptions);
    }

    // Items take no position bonus: from behind the flags stay off; hit and damage are the item's.
    [Theory]
    [InlineData(StateLabel.NONE, 80)]
    [InlineData(StateLabel.BUF_BATTLE_AURA, 1)]
    public void DamagePreview_Item(StateLabel state, int damage)
    {
        var (atk, def) = Duel(eDirect.D);
        if (state != StateLabel.NONE) def.SetStateParam(state, 0, view: false);
        var item = ExcelDBController.GetData(ItemLabel.ITEM_001_HP_01);
        item.SkillType = SkillTypeLabel.PHYSICE;
        item.SkillHit = eSkillHit.PARAM_A;
        item.DamageTarget = new[] { eDamageTarget.HP, eDamageTarget.NONE };
        item.DamageParam = new[] { eDamageParam.PARAM_A, eDamageParam.NONE };
        item.ParamA = 80;
        for (var run = GlobalParam.I.InitializeItemFunc(); run.MoveNext();) { }
        var preview = new CharaDamageTest();
        preview.Initialize();
        preview.SetParamItem(atk, def, ItemLabel.ITEM_001_HP_01);
        Assert.Equal((false, false, 80, damage), (preview.backAttack, preview.sideAttack, preview.hit, preview.damage_hp));
        Assert.Empty(Host.Exceptions);
    }

    // Debug values are kept in the system save, but a release build never applies them.
    [Fact]
    public void DebugValues_AreStored_ButNotAppliedInRelease()
    {
        StaticParam.InitializeSave();
        StaticParam.SetDebug(eDebugSave.TIME_SCALE, 15);
        StaticParam.SetDebug(eDebugSave.AI_TIME_SCALE, 30);
        Assert.Equal(15, StaticParam.GetDebugParam(eDebugSave.TIME_SCALE));
        Assert.Equal(1.0f, StaticParam.GetBaseTimeScale());
        Assert.Equal(2.0f, StaticParam.GetAITimeScale());
        Assert.True(StaticParam.GetDebugEnable(eDebugSave.DEBUG_VIEW_DISABLE));
        Assert.False(StaticParam.GetDebugEnable(eDebugSave.TIME_SCALE));
    }
}
