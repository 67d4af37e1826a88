// Sound (lorriMex SoundManager BGM and SE, SoundEvent, SoundObject), run from the start on the shipped
// tables (BGMFile_DB, SEFile_DB) and the sound bundle's blank clips.
using System;
using System.Linq;
using lorriMex;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsSoundTests : IDisposable
{
    public SystemJobsSoundTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    /// <summary>A boot through the start to the title, whose music plays.</summary>
    static void Title()
    {
        Sys.Play(out int code);
        Assert.Equal(0, code);
        Assert.Equal((int)BGMFileLabel.BGM_TITLE, SoundManager.I.GetPlayBGMID());
    }

    static AudioSource[] Playing(BGMFileLabel clip) => SoundManager.I.GetComponentsInChildren<AudioSource>()
        .Where(a => a.isPlaying && a.clip != null && a.clip.name == clip.ToString()).ToArray();

    // From the start on the shipped tables and clips: the title's music plays as the title
    // enters, the cursor's sound as it moves; a character's sound event plays its SE through the pool.
    [Fact]
    public void TitleMusicCursorSoundAndSoundEvent_PlayFromTheStart()
    {
        string printed = Sys.Play(out int code, "Return", "wait 60", "S");
        Assert.Equal(0, code);
        Sys.InOrder(printed, "scene Title", "sound BGM_TITLE", "phase MAIN", "sound SE_SYS_04");
        Assert.Equal((int)BGMFileLabel.BGM_TITLE, SoundManager.I.GetPlayBGMID());

        string played = null;
        Host.SoundPlayed = clip => played = clip.name;
        new GameObject("Chara").AddComponent<SoundEvent>().OnSEEvent((int)SEFileLabel.SE_SYS_02);
        Host.RunFrame();
        Assert.Equal("SE_SYS_02", played);
        Assert.Empty(Host.Exceptions);
    }

    // A second track crossfades: the old one fades out and goes, the new one becomes current; asking
    // again for the track that plays keeps it. The battle tracks loop, so their blank clips play on.
    [Fact]
    public void NewBgm_ReplacesTheOldAfterItsFade()
    {
        Title();
        SoundManager.I.PlayBGM((int)BGMFileLabel.BGM_BTL01, 0, 0.2f);
        Host.RunFrames(20);
        Assert.Empty(Playing(BGMFileLabel.BGM_TITLE));
        SoundManager.I.PlayBGM((int)BGMFileLabel.BGM_BTL01, 0, 0.2f);
        Host.RunFrames(2);
        Assert.Single(Playing(BGMFileLabel.BGM_BTL01));
        SoundManager.I.PlayBGM((int)BGMFileLabel.BGM_BTL02, 0, 0.2f);
        Host.RunFrames(30);
        Assert.Empty(Playing(BGMFileLabel.BGM_BTL01));
        Assert.Single(Playing(BGMFileLabel.BGM_BTL02));
        Assert.Equal((int)BGMFileLabel.BGM_BTL02, SoundManager.I.GetPlayBGMID());
    }

    // A jingle, as the battle result plays it: the BGM stops, the jingle's SE plays, and the result's
    // track starts once the jingle's time has passed.
    [Fact]
    public void Jingle_ThenTheNextBgm()
    {
        Title();
        string played = null;
        Host.SoundPlayed = clip => played = clip.name;
        SoundManager.I.PlayJingle((int)SEFileLabel.SE_SYS_01, DF.RESULT_JINGLE_TIME, (int)BGMFileLabel.BGM_RESULT, 0);
        Host.RunFrames(30);
        Assert.Equal("SE_SYS_01", played);
        Assert.Empty(Playing(BGMFileLabel.BGM_TITLE));
        Assert.NotEqual((int)BGMFileLabel.BGM_RESULT, SoundManager.I.GetPlayBGMID());
        Host.RunFrames((int)(DF.RESULT_JINGLE_TIME * 60) + 30);
        Assert.Equal((int)BGMFileLabel.BGM_RESULT, SoundManager.I.GetPlayBGMID());
    }

    // The SE pool starts at 25 objects and grows to 100; past that a sound is dropped.
    [Fact]
    public void SePool_GrowsTo100()
    {
        Title();
        var played = Enumerable.Range(0, 100).Select(_ => SoundManager.I.PlaySE(SEFileLabel.SE_SYS_01)).ToArray();
        Assert.All(played, Assert.NotNull);
        Assert.Equal(100, played.Distinct().Count());
        Assert.Null(SoundManager.I.PlaySE(SEFileLabel.SE_SYS_01));
    }

    // Fades run on unscaled time when the game is paused (timeScale 0).
    [Fact]
    public void Fade_RunsWhilePaused()
    {
        Title();
        Time.timeScale = 0f;
        SoundManager.I.PlayBGM((int)BGMFileLabel.BGM_BTL01, 0, 0.5f);
        Host.RunFrames(40);
        Assert.False(SoundManager.I.isFadeBGM());
        Assert.Equal((int)BGMFileLabel.BGM_BTL01, SoundManager.I.GetPlayBGMID());
    }

    // Volume is heard on a log scale: each halving of the level divides the output by the root of 10.
    [Theory]
    [InlineData(1f, 1f)]
    [InlineData(0.5f, 0.3162f)]
    [InlineData(0f, 0f)]
    public void SoundObject_VolumeCurve(float level, float heard)
    {
        var go = new GameObject("so");
        var source = go.AddComponent<AudioSource>();
        var so = go.AddComponent<SoundObject>();
        GameWorld.Set(so, "m_AudioSource", source);
        so.SetVolume(level);
        Assert.Equal(heard, source.volume, 3);
    }
}
