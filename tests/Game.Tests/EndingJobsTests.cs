// The ending: it follows the full story's last stage, which the trial never reaches, so the test
// enters it through the scene manager once the start's boot has reached the title. Its sequence plays the
// director's timeline (the credits scroll, the background's pan and zoom, an image and the screenshots
// faded in), shows the closing text, offers the save, then lists the slots to save in. The clear data
// saved there, Continue on the title runs the new game's script and reaches the world map.
using System;
using System.Linq;
using lorriMex;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class EndingJobsTests
{
    [Fact]
    public void EndingPlaysTheTimeline_OffersTheSave_AndContinueOnTheClearDataReachesTheWorldMap()
    {
        string text = BattleJobsRun.Run(new Keys(() => SceneBehaviourManager.I.ChangeScene(eSceneLabel.Ending),
            "wait 120", () =>
            {
                // Within the timeline's clips, on the scene's objects that the director's table names.
                var r = Scene_Ending_Behaviour.R;
                T Part<T>(string name) where T : Component => r.GetComponentsInChildren<T>(true).First(c => c.name == name);
                Assert.InRange(r.playableDirector.time, 1.5, 2.5);
                Assert.StartsWith("TXT_MESSAGE_001TXT_MESSAGE_002", r.messageText.text);
                Assert.True(((RectTransform)r.messageText.transform).anchoredPosition.y > 0f);
                var bg = Part<RectTransform>("bg");
                Assert.InRange(bg.localScale.x, 1.01f, 1.19f);
                Assert.InRange(bg.anchoredPosition.x, -99f, -1f);
                Assert.True(Part<RectTransform>("cloud").anchoredPosition.x > 0f);
                Assert.True(Part<UnityEngine.UI.Image>("ScreenShot_01").enabled);
                Assert.True(Part<UnityEngine.UI.Image>("ScreenShot_01").color.a > 0f);
                Assert.True(Part<UnityEngine.UI.Image>("shot1").color.a > 0f);
            }, "wait 480", "Return", "wait 60", () =>
            {
                var rows = Scene_Ending_Behaviour.R.saveLoad.GetComponentsInChildren<UIScrollSaveLoadList_Child>();
                Assert.NotEmpty(rows);
                Assert.All(rows, row => Assert.Contains(row.GetComponentsInChildren<TMPro.TMP_Text>(), t => t.text == "TXT_CHILD_NODATA"));
            }, "Return 150", (Func<bool>)(() => !MSaveLoad.IsBusy()), "C 200", "Return", "wait 60", "Return", "wait 300"));

        // The credits (the timeline, four seconds), five seconds of the closing text, the offer, then
        // the list of the slots, all empty; the first slot saved, back to the title, and Continue on it.
        Sys.InOrder(text, "scene Ending", "phase MAIN", "phase WAIT", "dialog \"Confirm\" \"TXT_DIALOG_MES_CLEAR_1ST\"", "phase SAVE",
            "scene Title", "scene Load", "scene WorldMap", "sequence Idle");
        Assert.Equal(0, GlobalParam.I.s.ClearNow);
        Assert.Empty(Host.Exceptions);
    }
}
