using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The boot: the start program's boot scene runs SystemInit (logos, asset bundles, the
/// common scene, the data tables, the trial notice) into the title; the trial notice is shown until the
/// system save records it.</summary>
[Collection("Game")]
public class BootJobsTests
{
    [Fact]
    public void BootReachesTitleAndShowsTheTrialNoticeOnlyUntilSaved()
    {
        string save = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
        var output = Console.Out;
        try
        {
            Host.Reset();
            Host.PersistentDataPath = save;
            var first = new StringWriter();
            Console.SetOut(first);
            Assert.True(Program.Boot(3600) == 0, first.ToString());
            Assert.Contains("a dialog waits", first.ToString());
            Assert.True(File.Exists(Path.Combine(save, "save", "system")));

            Host.Reset();
            Host.PersistentDataPath = save;
            var second = new StringWriter();
            Console.SetOut(second);
            Assert.True(Program.Boot(3600) == 0, second.ToString());
            Assert.DoesNotContain("a dialog waits", second.ToString());
            Assert.Contains("scene Title", second.ToString());
        }
        finally
        {
            Console.SetOut(output);
            Host.Reset();
        }
    }

    [Fact]
    public void KeysReadAfterTheTitleLeaveThePressAnyKeyScreenAndMoveTheCursor()
    {
        var output = Console.Out;
        try
        {
            Host.Reset();
            Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "keys-" + Guid.NewGuid().ToString("N"));
            var printed = new StringWriter();
            Console.SetOut(printed);
            // After a zero-time fade out, a timed fade in still runs to the clear screen, and S moves the cursor.
            var pos = eTitleMenuPos.MAX;
            Assert.Equal(0, Program.Boot(3600, new Keys("Return", "wait 60", "bogus", "S 5",
                () => Scene_System_Behaviour.R.StartFadeOut(0f, Color.white), "wait 1",
                () => Scene_System_Behaviour.R.StartFadeIn(0.5f, Color.white), "wait 60",
                () => { Assert.Equal(eFadeState.None, Scene_System_Behaviour.R.GetState()); pos = GlobalParam.I.titleSelectPos; }, "S 5")));
            string text = printed.ToString();
            int main = text.IndexOf("phase MAIN", text.IndexOf("phase START_WAIT", text.IndexOf("the title scene has entered")));
            Assert.True(main > 0, text);
            Assert.Contains("sound SE_SYS_04", text.Substring(main));
            Assert.NotEqual(pos, GlobalParam.I.titleSelectPos);
        }
        finally
        {
            Console.SetOut(output);
            Host.Reset();
        }
    }
}
