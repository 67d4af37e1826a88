// Job 12: name entry and random names (UINameEntry, RandomName, GlobalParam.GetRandomName).
using System;
using lorriMex;
using TMPro;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsNameEntryTests : IDisposable
{
    static string Ja(SystemTextLabel l) => ExcelDBController.GetData(l).text.ja;
    static readonly SystemTextLabel First = SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_01, Second = SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_02;
    readonly UINameEntry m_Entry;
    bool m_Ok, m_Cancel;

    public SystemJobsNameEntryTests()
    {
        Sys.Begin();
        Sys.UiTables();
        // The one random name is made of two key letters (their kanji in the generated text table).
        string name = ((char)(0x4E00 + (int)First)).ToString() + (char)(0x4E00 + (int)Second) + "!";
        Sys.Table<RandomName>("RandomName", (int)RandomNameLabel.MAX, (i, r) => { r.CharaTribe = CharaTribeLabel.CAT; r.CharaName = new rLanguageText(name, "Rex"); });
        var system = Sys.System();
        Sys.Boot();
        Sys.Palette();

        Sys.CategoryPool(system);

        var go = new GameObject("NameEntry");
        go.SetActive(false);
        m_Entry = Sys.Fill(go.AddComponent<UINameEntry>());
        foreach (var (field, n) in new[] { ("m_ButtonSet1", 10), ("m_ButtonSet2", 10), ("m_ButtonSet3", 10), ("m_ButtonSet4", 10), ("m_ButtonSet5", 10), ("m_ButtonSetSystem", 7) })
        {
            var set = new UINameEntryButton[n];
            for (int i = 0; i < n; i++)
            {
                set[i] = Sys.Fill(Program.Child(go, field + i).AddComponent<UINameEntryButton>());
                ((UnityEngine.UI.Image)GameWorld.Get(set[i], "m_DisableImage")).enabled = false;
            }
            GameWorld.Set(m_Entry, field, set);
        }
        go.SetActive(true);
        m_Entry.StartAnimation();
        m_Entry.Initialize("", RandomNameLabel.NONE, CharaTribeLabel.CAT);
        Host.RunFrames(20);
    }

    public void Dispose() => Sys.End();

    void Update() => m_Entry.FrameUpdate(out m_Cancel, out m_Ok);
    void Tap(KeyCode key) => Sys.Tap(key, Update);
    string Shown => ((TextMeshProUGUI)GameWorld.Get(m_Entry, "m_NameText")).text;

    [Fact]
    public void NameEntry_StartsFromTheRandomName_AndTakesKeys()
    {
        Assert.Equal(Ja(First) + Ja(Second) + "＿", Shown);
        Tap(KeyCode.Return);
        Assert.Equal(Ja(First) + Ja(Second) + Ja(SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_10A) + "＿", Shown);
        Tap(KeyCode.X);
        Tap(KeyCode.X);
        Assert.Equal(Ja(First) + "＿", Shown);
        Tap(KeyCode.Z);
        Assert.Equal(Ja(First) + Ja(Second) + "＿", m_Entry.GetSettingName());
        Host.SetKey(KeyCode.LeftShift, true);
        Sys.Frames(1, Update);
        Assert.True(m_Ok);
        Assert.Empty(Host.Exceptions);
    }

    // An empty name cannot be confirmed or deleted from; cancel always works.
    [Fact]
    public void EmptyName_RefusesConfirmAndDelete()
    {
        Tap(KeyCode.X);
        Tap(KeyCode.X);
        Tap(KeyCode.X);
        Assert.Equal("＿", Shown);
        Host.SetKey(KeyCode.LeftShift, true);
        Sys.Frames(1, Update);
        Assert.False(m_Ok);
        Host.SetKey(KeyCode.LeftShift, false);
        Host.SetKey(KeyCode.C, true);
        Sys.Frames(1, Update);
        Assert.True(m_Cancel);
    }

    // A name holds seven letters; further letters replace the last.
    [Fact]
    public void FullName_OverwritesItsLastLetter()
    {
        for (int i = 0; i < 6; i++) Tap(KeyCode.Return);
        string a = Ja(SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_10A);
        Assert.Equal(Ja(First) + Ja(Second) + a + a + a + a + a, Shown);
        Tap(KeyCode.A);
        Tap(KeyCode.Return);
        Assert.Equal(7, m_Entry.GetSettingName(false).Length);
        Assert.EndsWith(Ja(SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_09A), Shown);
    }

    // The cursor wraps per row: key rows are ten wide, the system row seven, and columns map between them.
    [Theory]
    [InlineData(new[] { KeyCode.D }, 0, 0)]
    [InlineData(new[] { KeyCode.W }, 6, 5)]
    [InlineData(new[] { KeyCode.W, KeyCode.S }, 8, 0)]
    [InlineData(new[] { KeyCode.W, KeyCode.D }, 0, 5)]
    [InlineData(new[] { KeyCode.A, KeyCode.A, KeyCode.A, KeyCode.A, KeyCode.A, KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.S }, 3, 5)]
    public void Cursor_WrapsAndMapsBetweenRows(KeyCode[] keys, int x, int y)
    {
        foreach (var k in keys) Tap(k);
        Assert.Equal((x, y), ((int)GameWorld.Get(m_Entry, "m_SelectPosX"), (int)GameWorld.Get(m_Entry, "m_SelectPosY")));
    }

    // A random name is one of the tribe's names that nobody uses yet.
    [Fact]
    public void RandomName_IsTakenFromTheTribe()
    {
        Assert.Equal(RandomNameLabel.NONE, GlobalParam.I.GetRandomName(CharaTribeLabel.CAT));
        Assert.Equal("Rex", ExcelDBController.GetData(RandomNameLabel.NONE).CharaName.en);
    }
}
