// Job 14: sound (lorriMex SoundManager BGM and SE, SoundEvent, SoundObject).
using System;
using System.IO;
using System.Linq;
using lorriMex;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsSoundTests : IDisposable
{
    public SystemJobsSoundTests()
    {
        Sys.Begin();
        Sys.Table<BGMFile>("BGMFile", (int)BGMFileLabel.Num, (i, r) => { r.FileName = new[] { "bgm" + i, "bgm" + i + "b" }; r.VolumePS = 0.8f; r.Loop = true; });
        Sys.Table<SEFile>("SEFile", (int)SEFileLabel.MAX, (i, r) => { r.path = "se" + i; r.VolumePS = 1f; r.MultipleSkip = i == 5; r.MultipleAfter = i == 6; });
        for (int i = 1; i < 4; i++) Sys.Wav("bgm" + i, 2f);
        for (int i = 1; i < 8; i++) Sys.Wav("se" + i, 0.5f);
        File.WriteAllText(Path.Combine(Sys.Bundle("sound"), "SoundObject.prefab.json"),
            "{\"name\":\"SoundObject\",\"components\":[{\"type\":\"UnityEngine.AudioSource\"}," +
            "{\"type\":\"lorriMex.SoundObject\",\"fields\":{\"m_AudioSource\":{\"path\":\".\"}}}]}");
        Sys.System();
        Sys.Boot(sound: true);
    }

    public void Dispose() => Sys.End();

    static AudioSource[] Playing(string clip) => SoundManager.I.GetComponentsInChildren<AudioSource>()
        .Where(a => a.isPlaying && a.clip != null && a.clip.name == clip).ToArray();

    // Job 14, from the start on the shipped tables and clips: the title's music plays as the title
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

    // The same SE again: MultipleSkip hands back the one playing, MultipleAfter stops it first, others overlap.
    [Theory]
    [InlineData(4, false, 2)]
    [InlineData(5, true, 1)]
    [InlineData(6, false, 1)]
    public void SameSeTwice(int se, bool same, int playing)
    {
        SoundObject a = SoundManager.I.PlaySE(se);
        Host.RunFrame();
        SoundObject b = SoundManager.I.PlaySE(se);
        Host.RunFrame();
        Assert.Equal(same, a == b);
        Assert.Equal(playing, Playing("se" + se).Length);
    }

    // A second track crossfades: the old one fades out and goes, the new one becomes current; asking
    // again for the track that plays keeps it.
    [Fact]
    public void NewBgm_ReplacesTheOldAfterItsFade()
    {
        SoundManager.I.PlayBGM(1, 0, 0.2f);
        Host.RunFrames(20);
        SoundManager.I.PlayBGM(1, 0, 0.2f);
        Host.RunFrames(2);
        Assert.Single(Playing("bgm1"));
        SoundManager.I.PlayBGM(2, 0, 0.2f);
        Host.RunFrames(30);
        Assert.Empty(Playing("bgm1"));
        Assert.Single(Playing("bgm2"));
        Assert.Equal(2, SoundManager.I.GetPlayBGMID());
    }

    // A jingle stops the BGM and starts the next track once it has played.
    [Fact]
    public void Jingle_ThenTheNextBgm()
    {
        SoundManager.I.PlayBGM(1, 0, 0.1f);
        Host.RunFrames(10);
        SoundManager.I.PlayJingle(3, 0f, 2, 0);
        Host.RunFrames(10);
        Assert.Single(Playing("se3"));
        Assert.NotEqual(2, SoundManager.I.GetPlayBGMID());
        Host.RunFrames(40);
        Assert.Equal(2, SoundManager.I.GetPlayBGMID());
    }

    // The volume options scale what plays: BGM at once, SE from the next one played.
    [Theory]
    [InlineData(OptionLabel.OPTION_BGM, "bgm1", 0.4f)]
    [InlineData(OptionLabel.OPTION_SE, "se2", 0.5f)]
    public void VolumeOptions_ScaleBgmAndSe(OptionLabel option, string clip, float level)
    {
        SoundManager.I.PlayBGM(1, 0, 0.1f);
        Host.RunFrames(10);
        GlobalParam.I.FuncOptionParam(option, 5, false);
        SoundManager.I.PlaySE(2);
        Host.RunFrame();
        Assert.Equal(Mathf.Pow(10f, -Mathf.Log(1f / level, 2f) * 0.5f), Assert.Single(Playing(clip)).volume, 3);
    }

    // The SE pool starts at 25 objects and grows to 100; past that a sound is dropped.
    [Fact]
    public void SePool_GrowsTo100()
    {
        for (int i = 0; i < 100; i++) Assert.NotNull(SoundManager.I.PlaySE(1));
        Assert.Null(SoundManager.I.PlaySE(1));
        Assert.Equal(100, Playing("se1").Length);
    }

    // Fades run on unscaled time when the game is paused (timeScale 0).
    [Fact]
    public void Fade_RunsWhilePaused()
    {
        Time.timeScale = 0f;
        SoundManager.I.PlayBGM(1, 0, 0.5f);
        Host.RunFrames(40);
        Assert.False(SoundManager.I.isFadeBGM());
        Assert.Equal(1, SoundManager.I.GetPlayBGMID());
    }

    // Volume is heard on a log scale: each halving of the level divides the output by the root of 10.
    [Theory]
    [InlineData(1f, 1f)]
    [InlineData(0.5f, 0.3162f)]
    [InlineData(0.25f, 0.1f)]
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
