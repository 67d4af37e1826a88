// Stand-in for GalaxyManager (the game's bridge to the GOG Galaxy sign-in and achievement service)
// and the StatsAndAchievements it hands out: a plain object, not a scene component. It has finished
// initializing at once, but no user is ever signed in (MyGalaxyID stays null), so saves go under
// save/; the achievements that are set read back for as long as the process runs, and each one set is
// reported to the host (StatsAndAchievements.AchievementSet).
using System;
using System.Collections.Generic;
using Galaxy.Api;

public class GalaxyManager
{
    public static GalaxyManager Instance { get; } = new GalaxyManager();

    public bool InitializeFinish { get; } = true;

    public bool GalaxyFullyInitialized { get; } = true;

    public GalaxyID MyGalaxyID { get; }

    public StatsAndAchievements StatsAndAchievements { get; } = new StatsAndAchievements();
}

public class StatsAndAchievements
{
    private readonly HashSet<string> m_Achieved = new HashSet<string>();

    /// <summary>Called with the API key of each achievement as it is set (the start prints it).</summary>
    public static Action<string> AchievementSet { get; set; }

    // The achievements are held here already; there is nothing to fetch.
    public void RequestUserStatsAndAchievements()
    {
    }

    public bool GetAchievement(string apiKey)
    {
        return m_Achieved.Contains(apiKey);
    }

    public void SetAchievement(string apiKey)
    {
        if (m_Achieved.Add(apiKey)) AchievementSet?.Invoke(apiKey);
    }
}
