// Job 13: trophies (TrophyManager, Platform_Trophy_Steam through GalaxyManager, the trophy rules of GlobalParam).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsTrophyTests : IDisposable
{
    // Table k (DS01..CS15) has five ranks, presents 5k-4..5k, worth 10, 20, 30, 40 and 50; DS15 and
    // CS15 are the true routes. Platform trophy j is won by present j.
    public SystemJobsTrophyTests()
    {
        Sys.Begin();
        Sys.UiTables();
        int presents = (int)TrophyPresentLabel.Num;
        Sys.Table<TrophyTable>("TrophyTable", (int)TrophyTableLabel.Num, (k, r) =>
        {
            r.TrophyMaxRank = 5;
            r.TrophyValMax = 50;
            r.Route = k == 0 ? eStoryType.NONE : k < 15 ? eStoryType.DS : k == 15 ? eStoryType.DS_TRUE : k < 30 ? eStoryType.CS : eStoryType.CS_TRUE;
            r.TrophyPresent = Enumerable.Range(5 * k - 4, 5).Select(p => (TrophyPresentLabel)(k == 0 || p >= presents ? 0 : p)).ToArray();
        });
        Sys.Table<TrophyPresent>("TrophyPresent", presents, (i, r) => { r.TrophyVal = ((i + 4) % 5 + 1) * 10; r.TrophyMoney = 100; });
        Sys.Table<PSTrophyTable>("PSTrophyTable", (int)PSTrophyTableLabel.Num, (j, r) => r.TrophyPresent = new[] { (TrophyPresentLabel)j, TrophyPresentLabel.NONE });
        Sys.System();
        Sys.Boot();
        Sys.Palette();
        TrophyManager.Initialize();
        Host.RunFrame();
    }

    public void Dispose() => Sys.End();

    static bool Achieved(int id) => GalaxyManager.Instance.StatsAndAchievements.GetAchievement(id.ToString());

    [Fact]
    public void RaisingARecord_UnlocksEveryTrophyItReaches()
    {
        GlobalParam.I.Trophy_AddParam(TrophyTableLabel.TROPHY_TABLE_DS01, 25);
        Host.RunFrames(2);
        Assert.True(Achieved(1) && Achieved(2));
        Assert.False(Achieved(3));
        Assert.Equal(2, GlobalParam.I.Trophy_GetPresentNum());
        Assert.Empty(Host.Exceptions);
    }

    // The trophy screen lists the route's trophies and hands out each reached rank's reward in turn.
    [Fact]
    public void TrophyScreen_HandsOutReachedRanksInTurn()
    {
        GlobalParam.I.s.trophyParam[1] = 25;
        var go = new GameObject("Trophy");
        go.SetActive(false);
        var screen = Sys.Rows(Sys.Fill(go.AddComponent<UITrophy>(), 3), typeof(UIScrollList_ChildBase), "m_PresentList");
        GameWorld.Set(screen, "m_ListParam", ((UITrophyList_Param[])GameWorld.Get(screen, "m_ListParam"))[..5]);
        go.SetActive(true);
        screen.StartAnimation();
        screen.Initialize(true);
        Assert.Equal(2, GlobalParam.I.Trophy_GetPresentNum());
        screen.OnItemGet(0, false);
        Assert.Equal(1, GlobalParam.I.s.trophyGet[1]);
        screen.OnItemGet(0, false);
        Assert.Equal(2, GlobalParam.I.s.trophyGet[1]);
        Assert.Equal(0, GlobalParam.I.Trophy_GetPresentNum());
        Assert.Empty(Host.Exceptions);
    }

    // Records are capped at the table maximum; SetParam only ever raises them.
    [Theory]
    [InlineData(false, new[] { 30, 500 }, 50)]
    [InlineData(true, new[] { 30, 20 }, 30)]
    [InlineData(true, new[] { 30, 60 }, 50)]
    public void Records_AreCappedAndSetOnlyRaises(bool set, int[] values, int expected)
    {
        foreach (int v in values)
        {
            if (set) GlobalParam.I.Trophy_SetParam(TrophyTableLabel.TROPHY_TABLE_DS02, v);
            else GlobalParam.I.Trophy_AddParam(TrophyTableLabel.TROPHY_TABLE_DS02, v);
        }
        Assert.Equal(expected, GlobalParam.I.s.trophyParam[(int)TrophyTableLabel.TROPHY_TABLE_DS02]);
    }

    // The other route's trophies never count; a true route's count only after a clear.
    [Theory]
    [InlineData(eStoryType.DS, 0, TrophyTableLabel.TROPHY_TABLE_DS03, true)]
    [InlineData(eStoryType.DS, 0, TrophyTableLabel.TROPHY_TABLE_CS03, false)]
    [InlineData(eStoryType.DS, 0, TrophyTableLabel.TROPHY_TABLE_DS15, false)]
    [InlineData(eStoryType.DS_WAR, 1, TrophyTableLabel.TROPHY_TABLE_DS15, true)]
    [InlineData(eStoryType.CS, 1, TrophyTableLabel.TROPHY_TABLE_DS03, false)]
    [InlineData(eStoryType.CS, 0, TrophyTableLabel.NONE, false)]
    public void Trophy_CountsOnlyOnItsRoute(eStoryType story, int clears, TrophyTableLabel table, bool counted)
    {
        GlobalParam.I.s.StoryType = story;
        GlobalParam.I.s.ClearNum = clears;
        Assert.Equal(counted, GlobalParam.I.Trophy_IsTableEnable(table));
    }

    // The level is the first rank not yet collected whose threshold is above the record; -1 once all are collected.
    [Theory]
    [InlineData(0, 0, 0, 0)]
    [InlineData(25, 0, 2, 0)]
    [InlineData(25, 1, 2, 1)]
    [InlineData(50, 5, 5, -1)]
    public void Trophy_LevelAndNextPresent(int record, int collected, int level, int next)
    {
        GlobalParam.I.s.trophyParam[4] = record;
        GlobalParam.I.s.trophyGet[4] = collected;
        Assert.Equal(level, GlobalParam.I.Trophy_GetNowLevel((TrophyTableLabel)4));
        Assert.Equal(next, GlobalParam.I.Trophy_GetNextPresentNo((TrophyTableLabel)4));
    }
}

// Job 13 from the start: the trophies that a battle counts reach the Galaxy stand-in.
[Collection("Game")]
public class SystemJobsTrophyStartTests
{
    // The battle's records from the start with keys, on the cat route: CHARA_001 strikes ENEMY_CAT01_01
    // for 80 (the damage record TROPHY_TABLE_CS15, capped at its table maximum 5, reaches its first rank),
    // then CHARA_002 walks to the treasure box in the corner (4,0) and searches it (TROPHY_TABLE_CS14 counts one box, its first rank;
    // the potion inside is added). The platform trophies that these ranks win, PS_TROPHY_TABLE_15 and
    // PS_TROPHY_TABLE_CS14, are unlocked on the Galaxy stand-in. The beast gauge stays shut on this stage
    // (no script opens FlagBPOpen), so the strike earns no BP and no special skill (100 BP a step) is
    // used: the special-use record TROPHY_TABLE_CS06 and PS_TROPHY_TABLE_06 stay at nothing.
    [Fact]
    public void BattleRecordsUnlockTheirTrophiesOnGalaxy()
    {
        BattleJobsRun.Run(BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement
            + "S 20\nS 20\nReturn 120\nReturn 60\nReturn 60\nReturn 200\nwait 300\nReturn 60\nwait 200\n"
            + "A 20\nA 20\nW 20\nReturn 120\nReturn 60\nReturn 60\nReturn 200\nwait 300\n");

        Assert.Equal(20, BattleJobsRun.Enemy(EnemyLabel.ENEMY_CAT01_01).s.HpNow);
        Assert.Equal(5, GlobalParam.I.s.trophyParam[(int)TrophyTableLabel.TROPHY_TABLE_CS15]);
        Assert.Equal(1, GlobalParam.I.s.trophyParam[(int)TrophyTableLabel.TROPHY_TABLE_CS14]);
        Assert.Equal(4, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
        Assert.True(Achieved((int)PSTrophyTableLabel.PS_TROPHY_TABLE_15));
        Assert.True(Achieved((int)PSTrophyTableLabel.PS_TROPHY_TABLE_CS14));
        Assert.Equal(0, GlobalParam.I.s.BeastPower);
        Assert.Equal(0, GlobalParam.I.s.trophyParam[(int)TrophyTableLabel.TROPHY_TABLE_CS06]);
        Assert.False(Achieved((int)PSTrophyTableLabel.PS_TROPHY_TABLE_06));
    }

    static bool Achieved(int id) => GalaxyManager.Instance.StatsAndAchievements.GetAchievement(id.ToString());
}
