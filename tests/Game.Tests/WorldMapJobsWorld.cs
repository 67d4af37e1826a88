// The world-map tests' way in, as a player's run takes it: a boot through the start on the shipped data,
// New Game, the first stage played and won with the battle's keys, and a save made on the world map with
// the menu's keys, that the start's Continue then loads.
using System.Linq;
using Xunit;

static class WorldMapJobsWorld
{
    public static Scene_WorldMap_Prefab R => Scene_WorldMap_Behaviour.R;

    /// <summary>The result past its stage and units, then its fade to the world map, whose popups play.</summary>
    public const string Result = "Return 60\nwait 200\nReturn 60\nwait 200\n";

    /// <summary>The second stage, from its battle's start: no start script, so the camera's turn and the rules
    /// are skipped; then placed and its first round played with the first stage's keys (the same map and foes);
    /// the last foe goes for CHARA_002, whose turn comes next: it strikes the foe where it stands and fells it.</summary>
    public const string SecondStage = "wait 400\nReturn 200\nReturn 200\n" + BattleJobsRun.Placement + BattleJobsFlowTests.FirstRound
        + "Return 60\nReturn 60\nReturn 60\nReturn 200\nwait 300\nReturn 60\nwait 300\n" + Result;

    /// <summary>On the idle world map: the menu, its save, the slot (0 the first, empty), written at once.</summary>
    public static string Save(int slot) => "X\n" + string.Concat(Enumerable.Repeat("S 5\n", 6)) + "Return\n"
        + string.Concat(Enumerable.Repeat("S 5\n", slot)) + "Return 150\n";

    /// <summary>Boots to the title, New Game, plays and wins the first stage, and saves on the world map into
    /// slot 1; returns the money, party size and story stage it saved.</summary>
    public static (int money, int party, StageLabel story) SaveOnTheMapAfterTheFirstStage()
    {
        string printed = Sys.Play(out int code, BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement
            + BattleJobsFlowTests.Win + Result + Save(0));

        Sys.InOrder(printed, "scene Battle", "sequence Result", "scene WorldMap", "sequence Idle", "sequence MenuSave");
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(0, code);
        Assert.True(StaticParam.system.Data.slotHeader[0].isSave);
        return (GlobalParam.I.s.Mony, GlobalParam.I.PlayerList.Count, GlobalParam.I.s.StageStory);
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
