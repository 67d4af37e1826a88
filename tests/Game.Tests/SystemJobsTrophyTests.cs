// Trophies (TrophyManager, Platform_Trophy_Steam through GalaxyManager, the trophy rules of GlobalParam).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsTrophyTests : IDisposable
{
    // The shipped tables: DS01 to DS05 and CS01 to CS05 have five ranks, presents worth 1 to 5 (their
    // table maximum); DS02 and CS02 are the war routes, DS03 and CS03 the true ones. Each rank of DS01
    // wins its own platform trophy. Each test boots through the start to the title.
    public SystemJobsTrophyTests()
    {
        Sys.Begin();
        Sys.Play(out int code);
        Assert.Equal(0, code);
    }

    public void Dispose() => Sys.End();

    static bool Achieved(PSTrophyTableLabel id) => GalaxyManager.Instance.StatsAndAchievements.GetAchievement(((int)id).ToString());

    [Fact]
    public void RaisingARecord_UnlocksEveryTrophyItReaches()
    {
        GlobalParam.I.Trophy_AddParam(TrophyTableLabel.TROPHY_TABLE_DS01, 2);
        Host.RunFrames(2);
        Assert.True(Achieved(PSTrophyTableLabel.PS_TROPHY_TABLE_DS01_01) && Achieved(PSTrophyTableLabel.PS_TROPHY_TABLE_DS01_02));
        Assert.False(Achieved(PSTrophyTableLabel.PS_TROPHY_TABLE_DS01_03));
        Assert.Equal(2, GlobalParam.I.Trophy_GetPresentNum());
        Assert.Empty(Host.Exceptions);
    }

    // Records are capped at the table maximum; SetParam only ever raises them.
    [Theory]
    [InlineData(false, new[] { 3, 50 }, 5)]
    [InlineData(true, new[] { 3, 2 }, 3)]
    [InlineData(true, new[] { 3, 6 }, 5)]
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
    [InlineData(eStoryType.DS, 0, TrophyTableLabel.TROPHY_TABLE_DS01, true)]
    [InlineData(eStoryType.DS, 0, TrophyTableLabel.TROPHY_TABLE_CS01, false)]
    [InlineData(eStoryType.DS, 0, TrophyTableLabel.TROPHY_TABLE_DS03, false)]
    [InlineData(eStoryType.DS_WAR, 1, TrophyTableLabel.TROPHY_TABLE_DS03, true)]
    [InlineData(eStoryType.CS, 1, TrophyTableLabel.TROPHY_TABLE_DS01, false)]
    [InlineData(eStoryType.CS, 0, TrophyTableLabel.NONE, false)]
    public void Trophy_CountsOnlyOnItsRoute(eStoryType story, int clears, TrophyTableLabel table, bool counted)
    {
        GlobalParam.I.s.StoryType = story;
        GlobalParam.I.s.ClearNum = clears;
        Assert.Equal(counted, GlobalParam.I.Trophy_IsTableEnable(table));
    }

    // The level is the first rank not yet collected whose threshold is above the record; -1 once all are collected.
    [Theory]
    [InlineData(2, 0, 2, 0)]
    [InlineData(2, 1, 2, 1)]
    [InlineData(5, 5, 5, -1)]
    public void Trophy_LevelAndNextPresent(int record, int collected, int level, int next)
    {
        GlobalParam.I.s.trophyParam[(int)TrophyTableLabel.TROPHY_TABLE_DS04] = record;
        GlobalParam.I.s.trophyGet[(int)TrophyTableLabel.TROPHY_TABLE_DS04] = collected;
        Assert.Equal(level, GlobalParam.I.Trophy_GetNowLevel(TrophyTableLabel.TROPHY_TABLE_DS04));
        Assert.Equal(next, GlobalParam.I.Trophy_GetNextPresentNo(TrophyTableLabel.TROPHY_TABLE_DS04));
    }
}

// The trophies that a battle counts reach the Galaxy stand-in.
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
