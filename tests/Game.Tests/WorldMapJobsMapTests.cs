// Job 5, the world map: Scene_WorldMap_Behaviour, WorldMap_* and the Popup, Scp and Idle sequences.
using UnityEngine;
using Xunit;
using W = WorldMapJobsWorld;

[Collection("Game")]
public class WorldMapJobsMapTests
{
    [Fact]
    public void EnteringTheMapHealsThePartyRevealsOpenPointsAndRoutesAndGoesIdleOnTheStoryPoint()
    {
        W.Build();
        var hero = W.Member(40);
        hero.s.HpNow = 3;
        W.Story(StageLabel.STAGE_CAT01, WorldMapLabel.WORLDMAP_002);
        var story = W.Point(WorldMapLabel.WORLDMAP_002, new Vector3(200, 100, 0));
        var locked = W.Point(WorldMapLabel.WORLDMAP_003, new Vector3(-300, 0, 0));
        var lockedRow = ExcelDBController.GetData(WorldMapLabel.WORLDMAP_003);
        lockedRow.FlagLabel = (FlagLabel)11;
        lockedRow.Operation = eComparisonOperation.EQUAL;
        lockedRow.OperationParam = 1;
        GlobalParam.I.s.Scp_EventFlag4[10] = 1;
        var open = W.Route(WorldMapPathLabel.WORLDMAP_PATH_001, (FlagLabel)10, 1);
        var shut = W.Route(WorldMapPathLabel.WORLDMAP_PATH_002, (FlagLabel)11, 1);

        W.Enter(240);

        Assert.Empty(Host.Exceptions);
        Assert.Equal(40, hero.s.HpNow);
        Assert.Equal(20, hero.s.MpNow);
        Assert.Equal((int)eWorldMapSeq.Idle, W.ActiveSeq);
        Assert.True(story.CheckPointEnable());
        Assert.True(GlobalParam.I.s.worldMapPopup[(int)WorldMapLabel.WORLDMAP_002]);
        Assert.False(locked.CheckPointEnable());
        Assert.False(GlobalParam.I.s.worldMapPopup[(int)WorldMapLabel.WORLDMAP_003]);
        Assert.True(open.activeSelf);
        Assert.False(shut.activeSelf);
        Assert.True(GlobalParam.I.s.worldMapPath[(int)WorldMapPathLabel.WORLDMAP_PATH_001]);
        Assert.Equal(StageLabel.STAGE_CAT01, GlobalParam.I.s.StageStory);
        Assert.Equal(new Vector3(200, 100, 0), W.R.MAP.cursolObject.transform.position);
    }

    [Theory]
    [InlineData(StageLabel.STAGE_CAT01, eBattleState.Init)]   // asked, yes: the battle starts
    [InlineData(StageLabel.STAGE_CAT07, eBattleState.None)]   // the trial ends before this stage: only a notice
    public void ConfirmOnTheStoryPointStartsItsBattleUnlessTheTrialEndsFirst(StageLabel stage, eBattleState state)
    {
        W.Build();
        W.Member(40);
        W.Story(stage, WorldMapLabel.WORLDMAP_002);
        W.Point(WorldMapLabel.WORLDMAP_002, new Vector3(200, 100, 0));
        GlobalParam.I.s.worldMapPopup[(int)WorldMapLabel.WORLDMAP_002] = true;   // seen on an earlier visit
        W.Enter(120);

        W.Press(KeyCode.Return, 30);
        Assert.True(UIDialogCommon.I.GetActive());
        W.Press(KeyCode.Return, 90);

        Assert.Empty(Host.Exceptions);
        Assert.False(UIDialogCommon.I.GetActive());
        Assert.Equal(state, GlobalParam.I.battleInitState);
        Assert.Equal(state == eBattleState.Init, Scene_System_Behaviour.R.GetState() != eFadeState.None);   // faded out for the battle
    }

    [Fact]
    public void TheDpadMovesTheCursorOntoAPointWithinReachAndTheRightStickZooms()
    {
        W.Build();
        W.Member(40);
        W.Point(WorldMapLabel.WORLDMAP_002, new Vector3(200, 100, 0));
        GlobalParam.I.s.worldMapPopup[(int)WorldMapLabel.WORLDMAP_002] = true;
        W.Enter(60);
        var cursor = W.R.MAP.cursolObject.transform;
        Assert.Equal(Vector3.zero, cursor.position);

        Hold(KeyCode.D, 12);                         // 100 * 5 per second: 100 in 12 frames
        Assert.Equal(100f, cursor.position.x, 2);
        Hold(KeyCode.W, 12);                         // (100, 100): still 100 from the point
        Hold(KeyCode.D, 6);                          // (150, 100): within 64, so it pulls the cursor on
        Host.RunFrames(30);

        Assert.Equal(new Vector3(200, 100, 0), cursor.position);
        Assert.Equal(new[] { 200f, 100f, 0f }, GlobalParam.I.s.worldMapCslPos);

        Hold(KeyCode.PageUp, 1);                     // right stick up: zoom out to the whole map
        Host.RunFrames(90);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(1f, GlobalParam.I.s.worldMapZoom);
        Assert.Equal(127.5f, W.R.MAP.camera3D.fieldOfView);
        Assert.Equal(Vector3.zero, W.R.MAP.cameraPosObject.transform.localPosition);
    }

    static void Hold(KeyCode key, int frames)
    {
        Host.SetKey(key, true);
        Host.RunFrames(frames);
        Host.SetKey(key, false);
        Host.RunFrame();
    }

    [Theory]
    [InlineData(2000, 900, 0f, 1315, 640, 1100, 630)]          // clamped to the map's edges
    [InlineData(-2000, -900, 0.5f, -1315, -700, -550, -315)]   // half zoom halves the camera's reach
    [InlineData(100, 50, 1f, 100, 50, 0, 0)]                   // full zoom pins the camera at the centre
    public void TheCursorAndCameraStayInsideTheMap(float x, float y, float zoom, float cx, float cy, float camX, float camY)
    {
        W.Build();
        GlobalParam.I.s.worldMapZoom = zoom;
        W.R.MAP.SetCursolPos(new Vector3(x, y, 0));

        Assert.Equal(new Vector3(cx, cy, 0), W.R.MAP.cursolObject.transform.position);
        Assert.Equal(new[] { cx, cy, 0f }, GlobalParam.I.s.worldMapCslPos);
        Assert.Equal(new Vector3(camX, camY, 0), W.R.MAP.cameraPosObject.transform.localPosition);
    }
}
