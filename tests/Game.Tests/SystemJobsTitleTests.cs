// Job 2: the title (Scene_Title_Behaviour, Seq_Title_Main, Title_*), entered through SceneBehaviourManager
// as the boot does, with the title prefab's objects built here.
using System;
using lorriMex;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsTitleTests : IDisposable
{
    readonly Scene_Title_Prefab m_Prefab;
    readonly SceneBehaviour[] m_Scenes = new SceneBehaviour[(int)eSceneLabel.Max];

    public SystemJobsTitleTests()
    {
        Sys.Begin();
        Sys.Table<Option>("Option", (int)OptionLabel.Num, (i, r) => r.ViewIndex = i == (int)OptionLabel.OPTION_GRID_VIEW ? 1 : 0);
        Sys.UiTables();
        Sys.Table<Job>("Job", Sys.Count<JobLabel>());
        Sys.Table<State>("State", Sys.Count<StateLabel>());
        Sys.Table<Flag>("Flag", Math.Max(362, Sys.Count<FlagLabel>()), (i, r) => r.Val = i % 3);
        var system = Sys.System();
        system.SetActive(false);
        Sys.Fill(Program.Child(system, "KeyAnnounce").AddComponent<UIKeyAnnounce>());
        Sys.Fill(Program.Child(system, "Dialog").AddComponent<UIDialogCommon>());
        var scene = Sys.Fill(Program.Child(system, "SystemScene").AddComponent<Scene_System_Behaviour>());
        GameWorld.Set(scene, "volume", null);
        system.SetActive(true);
        Sys.Boot();
        Sys.Palette();
        Sys.CategoryPool(system);

        // The title prefab: the top menu with its buttons (each with its animator), and its panels.
        var go = new GameObject("Scene_Title");
        go.SetActive(false);
        m_Prefab = Sys.Fill(go.AddComponent<Scene_Title_Prefab>(), 4);
        // The backdrop map is left empty: a map with no renderers and no lightmapped renderer.
        UnityEngine.Object.DestroyImmediate(((MapController)GameWorld.Get(m_Prefab.top.titlePrefab, "m_MapController")).gameObject);
        var map = Program.Child(go, "Map").AddComponent<MapController>();
        ((SettingProperty)GameWorld.Get(map, "m_LightmapSetting")).RendererInfos = new RendererInfo[0];
        GameWorld.Set(m_Prefab.top.titlePrefab, "m_MapController", map);
        foreach (var b in (Title_PrefabButton[])GameWorld.Get(m_Prefab.top.titlePrefab, "m_Buttons"))
            ((UnityEngine.UI.Button)GameWorld.Get(b, "m_Button")).gameObject.AddComponent<Animator>();
        Sys.Rows(m_Prefab.top.option);
        Sys.Rows(m_Prefab.top.saveLoad, typeof(UIScrollSaveLoadList_Child));
        Sys.Rows(m_Prefab.top.keyConfig);
        go.SetActive(true);

        var title = Sys.Fill(Program.Child(system, "Title").AddComponent<Scene_Title_Behaviour>(), 0);
        GameWorld.Set(title, "m_ScenePrefab", m_Prefab);
        GameWorld.Set(title, "m_IsCreateScenePrefab", true);
        Scene_Title_Behaviour.R = m_Prefab;
        m_Scenes[(int)eSceneLabel.Title] = title;
        var load = Sys.Fill(Program.Child(system, "Load").AddComponent<Scene_Load_Behaviour>(), 0);
        var loadPrefab = Sys.Fill(new GameObject("Scene_Load").AddComponent<Scene_Load_Prefab>(), 2);
        GameWorld.Set(load, "m_ScenePrefab", loadPrefab);
        GameWorld.Set(load, "m_IsCreateScenePrefab", true);
        Scene_Load_Behaviour.R = loadPrefab;
        loadPrefab.Initialize();
        m_Scenes[(int)eSceneLabel.Load] = load;
        SceneBehaviourManager.I.Initialize(m_Scenes);
        GameWorld.Set(scene, "m_Initialized", true);
    }

    public void Dispose() => Sys.End();

    static eTitleMenuPos Cursor => GlobalParam.I.titleSelectPos;
    static string Phase => (string)Sys.Call(Scene_Title_Behaviour.SEQ.GetSeq((int)eTitleSeq.Main), "GetPhaseName", Sys.Call(Scene_Title_Behaviour.SEQ.GetSeq((int)eTitleSeq.Main), "GetPhase"));

    static void Enter()
    {
        SceneBehaviourManager.I.ChangeScene(eSceneLabel.Title);
        Host.RunFrames(90);
        Assert.Equal(eSceneLabel.Title, SceneBehaviourManager.I.GetNowSceneLabel());
        Assert.Empty(Host.Exceptions);
    }

    static void Tap(KeyCode key, int frames = 30)
    {
        Host.SetKey(key, true);
        Host.RunFrame();
        Host.SetKey(key, false);
        Host.RunFrames(frames);
    }

    [Fact]
    public void Title_AnyKey_ThenTheMenu_SkipsDisabledEntries_AndOpensOptionsAndKeyConfig()
    {
        Enter();
        Assert.Equal("START", Phase);
        Tap(KeyCode.T, 40);
        Assert.Equal("MAIN", Phase);
        Assert.Equal(eTitleMenuPos.NEW_GAME, Cursor);
        Tap(KeyCode.S);
        Assert.Equal(eTitleMenuPos.OPTIONS, Cursor);
        Tap(KeyCode.Return);
        Assert.Equal("OPTION", Phase);
        Tap(KeyCode.Return);
        Assert.Equal("MAIN", Phase);
        Tap(KeyCode.W);
        Tap(KeyCode.W);
        Assert.Equal(eTitleMenuPos.KEY_CONFIG, Cursor);
        Tap(KeyCode.Return);
        Assert.Equal("KEY_CONFIG", Phase);
        Tap(KeyCode.Return);
        Assert.Equal("MAIN", Phase);
        Assert.Empty(Host.Exceptions);
    }

    // New game: the trial keeps the story on the cat route; the chosen difficulty becomes the game
    // mode and the battle of the first stage is asked for.
    [Fact]
    public void NewGame_TrialStory_ChosenDifficulty_GoesToBattle()
    {
        Enter();
        Tap(KeyCode.T, 40);
        Tap(KeyCode.Return, 60);
        Assert.Equal(eTitleSeq.ModeSelect, (eTitleSeq)Scene_Title_Behaviour.SEQ.GetActiveSeqID());
        Tap(KeyCode.D);
        Tap(KeyCode.Return);
        Tap(KeyCode.S);
        Tap(KeyCode.Return);
        Assert.True(UIDialogCommon.I.GetActive());
        Tap(KeyCode.Return, 60);
        Assert.Equal(eStoryType.CS, GlobalParam.I.s.StoryType);
        Assert.Equal(StageLabel.STAGE_CAT01, GlobalParam.I.s.StageNow);
        Assert.Equal(2, GlobalParam.I.s.GameMode);
        Assert.Equal((1000, 2), (GlobalParam.I.s.Mony, GlobalParam.I.s.Scp_EventFlag4[5]));
        Assert.Empty(Host.Exceptions);
        Assert.Equal(eBattleState.Init, GlobalParam.I.battleInitState);
    }

    // The first cursor: continue over load over new game, as saves exist.
    [Theory]
    [InlineData(-1, -1, eTitleMenuPos.NEW_GAME)]
    [InlineData(3, -1, eTitleMenuPos.LOAD_GAME)]
    [InlineData(3, 100, eTitleMenuPos.CONTINUE)]
    [InlineData(-1, 100, eTitleMenuPos.CONTINUE)]
    public void FirstCursor_FollowsTheSaves(int lastSlot, int continueSlot, eTitleMenuPos expected)
    {
        StaticParam.system.Data.lastSaveLoadSlot = lastSlot;
        StaticParam.system.Data.continueSlot = continueSlot;
        Enter();
        Assert.Equal(expected, Cursor);
        Assert.Equal(continueSlot >= 0, m_Prefab.top.titlePrefab.GetButtonEnable(0));
        Assert.Equal(lastSlot >= 0 || continueSlot >= 0, m_Prefab.top.titlePrefab.GetButtonEnable(2));
    }

    // Continue loads the continue slot through the load scene.
    [Fact]
    public void Continue_GoesToTheLoadSceneWithTheContinueSlot()
    {
        StaticParam.system.Data.continueSlot = 100;
        Enter();
        Tap(KeyCode.T, 40);
        Tap(KeyCode.Return, 0);
        Host.RunFrame();
        Assert.Equal(SAVE_SLOT.BATTLE_LOAD_0, GlobalParam.I.loadSlot);
        Assert.Equal(eSceneLabel.Load, SceneBehaviourManager.I.GetNowSceneLabel());
    }

    // Load lists the slots from the system save's headers; a saved slot is loaded after a yes and the
    // load scene restores it.
    [Fact]
    public void Load_ListsTheSavedSlot_AndLoadsItAfterConfirming()
    {
        GlobalParam.I.s.PlayTime = 7260f;
        GlobalParam.I.s.Mony = 4321;
        GlobalParam.I.s.HaveList.Add(new ItemInfo { item = (ItemLabel)3, num6 = 9 });
        var npc = new CharaInfo();
        npc.s.SetName = "Rex";
        npc.s.Lv = 12;
        GlobalParam.I.NpcList.Add(npc);
        GlobalParam.I.SlotData1.SetData();
        MSaveLoad.StartSave(2);
        Host.RunFrames(10);
        StaticParam.system.Data.lastSaveLoadSlot = 2;
        Enter();
        Assert.Equal(eTitleMenuPos.LOAD_GAME, Cursor);
        Tap(KeyCode.T, 40);
        Tap(KeyCode.Return);
        Assert.Equal("LOAD", Phase);
        Assert.Equal(2, m_Prefab.top.saveLoad.GetListSelect());
        Tap(KeyCode.S);
        Tap(KeyCode.Return);
        Assert.Equal("LOAD", Phase);
        Tap(KeyCode.W);
        Tap(KeyCode.Return);
        Assert.Equal("LOAD_DIALOG", Phase);
        Tap(KeyCode.Return);
        Assert.Equal((SAVE_SLOT)2, GlobalParam.I.loadSlot);
        Assert.Equal(eSceneLabel.Load, SceneBehaviourManager.I.GetNowSceneLabel());
        GlobalParam.I.s.Mony = 0;
        Host.RunFrames(60);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(4321, GlobalParam.I.s.Mony);
        Assert.Equal(((ItemLabel)3, 9), (GlobalParam.I.s.HaveList[0].item, GlobalParam.I.s.HaveList[0].num6));
        Assert.Equal(("Rex", 12), (GlobalParam.I.NpcList[0].s.SetName, GlobalParam.I.NpcList[0].s.Lv));
        Assert.InRange(GlobalParam.I.s.PlayTime, 7260f, 7262f);
        Assert.True(GlobalParam.I.worldMapLoad);
    }

    // End asks first; yes quits, no returns to the menu.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Quit_AsksFirst(bool yes)
    {
        Enter();
        Tap(KeyCode.T, 40);
        Tap(KeyCode.Escape);
        Assert.Equal("QUIT_DIALOG", Phase);
        Assert.True(UIDialogCommon.I.GetActive());
        if (!yes) Tap(KeyCode.D);
        Tap(KeyCode.Return);
        Assert.Equal(yes, Host.QuitRequested);
        Assert.Equal("MAIN", Phase);
    }
}
