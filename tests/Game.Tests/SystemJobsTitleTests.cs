// The title (Scene_Title_Behaviour, Seq_Title_Main, Title_*, the quit dialog), run from the start on
// the shipped data and driven by keys.
using System;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsTitleTests : IDisposable
{
    public SystemJobsTitleTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    // With no save, Continue and Load are skipped both ways: Down from New Game opens the options, Up
    // from New Game the key config, Down from the key config New Game. Return opens each; the quit
    // key asks first, No returns to the menu and Yes ends the program with 0.
    [Fact]
    public void Menu_SkipsContinueAndLoad_OpensEachEntry_AndQuitsOnYes()
    {
        string printed = Sys.Play(out int code,
            "Return", "wait 60",
            "S", "Return", "Return",
            "W", "W", "Return", "Return",
            "Escape", "D", "Return",
            "S", "Return", "wait 60", "C", "wait 60",
            "Escape", "Return");

        Sys.InOrder(printed, "the title scene has entered", "phase MAIN",
            "phase OPTION", "phase MAIN", "phase KEY_CONFIG", "phase MAIN",
            "phase QUIT_DIALOG", "dialog \"Confirm\" \"TXT_DIALOG_MES_QUIT\"", "phase MAIN",
            "sequence ModeSelect", "sequence Main", "phase MAIN", "phase QUIT_DIALOG");
        Assert.DoesNotContain("phase LOAD", printed);
        Assert.DoesNotContain("Exception", printed);
        Assert.DoesNotContain("Error", printed);
        Assert.True(printed.TrimEnd().EndsWith("dialog \"Confirm\" \"TXT_DIALOG_MES_QUIT\""), printed);
        Assert.Equal(0, code);
        Assert.True(Host.QuitRequested);
    }
}
