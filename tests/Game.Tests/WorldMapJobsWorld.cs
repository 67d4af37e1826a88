// The world-map tests' way in: a save made on the world map, that the start's Continue then loads.
// Until New Game's first stage can be won from the start, SaveOnTheMapAfterTheFirstStage enters the world
// map after the boot through the scene manager with the state that stage's win leaves (New Game's cat
// story, the party its start script adds, its clear script run), then saves into slot 1 with keys. The
// second stage's battle is the battle's own: WinTheStageAndSaveOnTheMap ends it as its win does.
using System;
using lorriMex;
using UnityEngine;
using Xunit;

static class WorldMapJobsWorld
{
    public static Scene_WorldMap_Prefab R => Scene_WorldMap_Behaviour.R;

    /// <summary>Boots to the title, enters the world map as the first stage's win leaves it, and saves there into
    /// slot 1; returns the money, party size and story stage it saved.</summary>
    public static (int money, int party, StageLabel story) SaveOnTheMapAfterTheFirstStage()
    {
        Play(out int code);
        Assert.Equal(0, code);

        // New Game, the cat story (the trial's), normal difficulty: what Seq_Title_ModeSelect sets.
        GlobalParam.I.s.StoryType = eStoryType.CS;
        GlobalParam.I.stageSelect = StageLabel.STAGE_CAT01;
        GlobalParam.I.s.GameMode = 1;
        Seq.GemeInit(false);
        GlobalParam.I.s.Turn = -1;
        GlobalParam.I.s.operation = OperationLabel.OPERATION_001;
        // The party that the first stage's start script adds.
        foreach (var label in new[] { CharaLabel.CHARA_001, CharaLabel.CHARA_002 })
        {
            var c = new CharaInfo();
            c.InitCharaData(label, 1, true, -1, RandomNameLabel.NONE, JobLabel.NONE, JobLabel.NONE);
            c.GetEqipItem();
            GlobalParam.I.PlayerList.AddEx(c);
        }
        WinTheStageAndSaveOnTheMap(0);
        return (GlobalParam.I.s.Mony, GlobalParam.I.PlayerList.Count, GlobalParam.I.s.StageStory);
    }

    /// <summary>The stage now played is won: Seq_Battle_Result runs its clear script and changes to the world map,
    /// whose popups then play; once the map is idle it saves into the slot (0 the first, empty) with keys.</summary>
    public static void WinTheStageAndSaveOnTheMap(int slot)
    {
        ScpManager.I.ClearScpPlay(GlobalParam.I.s.StageNow);
        GlobalParam.I.worldMapLoad = false;
        GlobalParam.I.s.worldMapZoom = 0f;
        SceneBehaviourManager.I.ChangeScene(eSceneLabel.WorldMap, false, true);
        for (int i = 0, idle = 0; i < 900 && idle < 30; i++, Host.RunFrame())
            idle = Scene_WorldMap_Behaviour.SEQ.GetActiveSeqID() == (int)eWorldMapSeq.Idle ? idle + 1 : 0;

        Press(KeyCode.X, 30);                                  // the menu
        for (int i = 0; i < 6; i++) Press(KeyCode.S, 5);
        Press(KeyCode.Return, 30);                             // save
        for (int i = 0; i < slot; i++) Press(KeyCode.S, 5);
        Press(KeyCode.Return, 150);                            // an empty slot: written at once
        Assert.True(StaticParam.system.Data.slotHeader[slot].isSave, string.Join("\n", Host.Exceptions));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>A run of the start (Sys.Play) in this test process: the scenes' sequences and the routes'
    /// registry are statics, made anew as a new process would.</summary>
    public static string Play(out int code, params string[] keys)
    {
        foreach (var t in typeof(SceneBehaviour).Assembly.GetTypes())
            if (typeof(SceneBehaviour).IsAssignableFrom(t) && t.GetField("SEQ") != null) t.TypeInitializer.Invoke(null, null);
        WorldMap_PointPath.paths.Clear();
        return Sys.Play(out code, keys);
    }

    /// <summary>A key held for one frame, then frames run, as the start presses them.</summary>
    static void Press(KeyCode key, int after)
    {
        Host.SetKey(key, true);
        Host.RunFrame();
        Host.SetKey(key, false);
        Host.RunFrames(after);
    }

    /// <summary>The keys of the title that load the Continue slot: past the press-any-key screen, Continue.</summary>
    public static readonly string[] Continue = { "Return", "wait 60", "Return", "wait 240" };

    /// <summary>A direction held for n frames (a key a frame, as a player holds it).</summary>
    public static string[] Hold(string key, int n)
    {
        var keys = new string[n];
        for (int i = 0; i < n; i++) keys[i] = key + " 0";
        return keys;
    }

    public static string[] Keys(params object[] parts)
    {
        var list = new System.Collections.Generic.List<string>();
        foreach (var p in parts)
            if (p is string s) list.Add(s);
            else list.AddRange((string[])p);
        return list.ToArray();
    }
}
