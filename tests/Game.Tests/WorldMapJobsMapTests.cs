// The world map (Scene_WorldMap_Behaviour, WorldMap_*, the Popup, Scp and Idle sequences), run from
// the start on the shipped data: a save made on the map, then Continue and keys.
using System;
using UnityEngine;
using Xunit;
using W = WorldMapJobsWorld;

[Collection("Game")]
public class WorldMapJobsMapTests : IDisposable
{
    public WorldMapJobsMapTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    // After the first stage its clear script opens the second stage's point and the route to it. Continue
    // lands on the map as saved; the cursor runs along the open route to the first stage's point (no
    // story there: confirm does nothing) and back; past the story point, where the closed route leads,
    // no point takes it. Again from the save: confirm on the story point asks to go on, and yes enters
    // its battle, which the keys win; back on the map, saved again. Its win's clear script opens the route to
    // the trial's last stage: there, only the notice.
    [Fact]
    public void TheCursorFollowsOpenRoutes_TheNextStageEntersItsBattle_AndTheTrialStopsTheStory()
    {
        var saved = W.SaveOnTheMapAfterTheFirstStage();
        Assert.Equal(StageLabel.STAGE_CAT02, saved.story);

        string printed = Sys.Play(out int code, W.Keys(W.Continue,
            W.Hold("A", 11), "wait 60", "Return",
            W.Hold("D", 11), "wait 60",
            W.Hold("D", 14), "wait 60", "Return"));

        Sys.InOrder(printed, "the title scene has entered", "scene Load", "scene WorldMap", "sequence Idle");
        Assert.DoesNotContain("phase DIALOG", printed);
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(0, code);
        Assert.Equal((saved.money, saved.party, saved.story), (GlobalParam.I.s.Mony, GlobalParam.I.PlayerList.Count, GlobalParam.I.s.StageStory));
        var map = W.R.MAP;
        Assert.Equal(new[] { true, true, false }, map.pointList.ConvertAll(p => p.CheckPointEnable()).ToArray());
        Assert.Equal(new[] { true, false }, map.pointPathList.ConvertAll(p => p.transform.parent.gameObject.activeSelf).ToArray());
        Assert.Equal(-50f + 14 * 100 * 5 * Host.FrameStep, map.cursolObject.transform.position.x, 1);   // left where the keys did

        printed = Sys.Play(out code, W.Keys(W.Continue, "Return", "Return 300", W.SecondStage, W.Save(1)));

        Sys.InOrder(printed, "sequence Idle", "phase DIALOG", "dialog \"Confirm\" \"TXT_DIALOG_MES_NEXTSTORY\"", "phase BATTLE_START",
            "scene Battle", "sequence StageStart", "sequence Result", "scene WorldMap", "sequence Idle", "sequence MenuSave");
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(StageLabel.STAGE_CAT02, GlobalParam.I.s.StageNow);
        Assert.True(StaticParam.system.Data.slotHeader[1].isSave);
        Assert.Equal(new[] { true, true, true }, W.R.MAP.pointList.ConvertAll(p => p.CheckPointEnable()).ToArray());
        Assert.Equal(new[] { true, true }, W.R.MAP.pointPathList.ConvertAll(p => p.transform.parent.gameObject.activeSelf).ToArray());
        printed = Sys.Play(out code, W.Keys(W.Continue, W.Hold("A", 14), "wait 60", W.Hold("D", 14), "wait 60", "Return", "Return"));

        Sys.InOrder(printed, "scene WorldMap", "sequence Idle", "phase TRIAL_DIALOG", "dialog \"Confirm\" \"TXT_DIALOG_MES_TRIAL\"", "phase MAIN");
        Assert.DoesNotContain("phase DIALOG", printed);
        Assert.DoesNotContain("scene Battle", printed);
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(StageLabel.STAGE_CAT07, GlobalParam.I.s.StageStory);
    }

    [Theory]
    [InlineData(2000, 900, 0f, 1315, 640, 1100, 630)]          // clamped to the map's edges
    [InlineData(-2000, -900, 0.5f, -1315, -700, -550, -315)]   // half zoom halves the camera's reach
    [InlineData(100, 50, 1f, 100, 50, 0, 0)]                   // full zoom pins the camera at the centre
    public void TheCursorAndCameraStayInsideTheMap(float x, float y, float zoom, float cx, float cy, float camX, float camY)
    {
        Sys.Play(out _);
        GlobalParam.I.s.worldMapZoom = zoom;
        W.R.MAP.SetCursolPos(new Vector3(x, y, 0));

        Assert.Equal(new Vector3(cx, cy, 0), W.R.MAP.cursolObject.transform.position);
        Assert.Equal(new[] { cx, cy, 0f }, GlobalParam.I.s.worldMapCslPos);
        Assert.Equal(new Vector3(camX, camY, 0), W.R.MAP.cameraPosObject.transform.localPosition);
    }
}
