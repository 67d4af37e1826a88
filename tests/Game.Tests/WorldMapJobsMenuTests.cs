// Job 6, the world-map menus: Seq_WorldMap_Menu and the screens it opens; UIKeyAnnounce's bar.
using UnityEngine;
using Xunit;
using W = WorldMapJobsWorld;

[Collection("Game")]
public class WorldMapJobsMenuTests
{
    static void OpenMenu()
    {
        W.Build();
        W.Member(40);
        W.Enter(60);
        W.Press(KeyCode.X, 30);
    }

    static UIKeyAnnounce_Button[] Bar => (UIKeyAnnounce_Button[])GameWorld.Get(UIKeyAnnounce.I, "m_KeyButton");

    [Fact]
    public void XOpensTheMenuWithItsKeyHintsAndBGoesBackToTheMap()
    {
        OpenMenu();
        Assert.Equal((int)eWorldMapSeq.Menu, W.ActiveSeq);
        Assert.False(W.R.MAP.camera3D.enabled);
        Assert.Equal("KEY_CONFIRM", Bar[0].textObject.text);
        Assert.Equal(Color.white, Bar[0].textObject.color);
        Assert.Equal("KEY_BACK", Bar[1].textObject.text);
        Assert.False(Bar[2].textObject.enabled);
        Assert.Equal("TXT_ANNOUNCE_MENU_CHARA", ((TMPro.TMP_Text)GameWorld.Get(UIKeyAnnounce.I, "m_MessageText")).text);

        W.Press(KeyCode.S, 2);
        W.Press(KeyCode.S, 2);   // battle quest, which the trial refuses: confirm is greyed and does nothing
        Assert.Equal(Color.gray, Bar[0].textObject.color);
        Assert.Equal("TXT_ANNOUNCE_MENU_FREE_BATTLE", ((TMPro.TMP_Text)GameWorld.Get(UIKeyAnnounce.I, "m_MessageText")).text);
        W.Press(KeyCode.Return, 10);
        Assert.Equal((int)eWorldMapSeq.Menu, W.ActiveSeq);
        for (int i = 0; i < 3; i++) W.Press(KeyCode.S, 2);   // customize, shut until its flag is set
        Assert.Equal(Color.gray, Bar[0].textObject.color);
        W.Press(KeyCode.Return, 10);
        Assert.Equal((int)eWorldMapSeq.Menu, W.ActiveSeq);

        W.Press(KeyCode.C, 40);
        Assert.Empty(Host.Exceptions);
        Assert.Equal((int)eWorldMapSeq.Idle, W.ActiveSeq);
        Assert.True(W.R.MAP.camera3D.enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData(0, eWorldMapSeq.MenuChara)]
    [InlineData(1, eWorldMapSeq.MenuForce)]
    [InlineData(3, eWorldMapSeq.MenuItem)]
    [InlineData(4, eWorldMapSeq.MenuShop)]
    [InlineData(6, eWorldMapSeq.MenuSave)]
    [InlineData(7, eWorldMapSeq.MenuLoad)]
    public void ConfirmOnACommandOpensItsScreenAndBComesBack(int index, eWorldMapSeq expected)
    {
        OpenMenu();
        for (int i = 0; i < index; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 30);
        Assert.Equal((int)expected, W.ActiveSeq);

        W.Press(KeyCode.C, 30);
        Assert.Empty(Host.Exceptions);
        Assert.Equal((int)eWorldMapSeq.Menu, W.ActiveSeq);
        Assert.Equal(index, W.R.MENU.top.selectCommandMenu);
    }

    [Theory]
    [InlineData(0, eWorldMapSeq.MenuOption, "TXT_ANNOUNCE_OPTION")]
    [InlineData(2, eWorldMapSeq.MenuManual, "TXT_ANNOUNCE_MANUAL")]
    [InlineData(3, eWorldMapSeq.MenuTrophy, "TXT_ANNOUNCE_TROPHY")]
    public void EachSystemRowOpensTheScreenItsHintNames(int row, eWorldMapSeq expected, string hint)
    {
        OpenMenu();
        W.Press(KeyCode.W, 2);        // up from the first command wraps to system
        W.Press(KeyCode.Return, 10);
        for (int i = 0; i < row; i++) W.Press(KeyCode.S, 2);
        Assert.Equal(hint, ((TMPro.TMP_Text)GameWorld.Get(UIKeyAnnounce.I, "m_MessageText")).text);
        W.Press(KeyCode.Return, 30);
        Assert.Equal((int)expected, W.ActiveSeq);

        W.Press(KeyCode.C, 30);
        Assert.Empty(Host.Exceptions);
        Assert.Equal((int)eWorldMapSeq.Menu, W.ActiveSeq);
        Assert.Equal(hint, ((TMPro.TMP_Text)GameWorld.Get(UIKeyAnnounce.I, "m_MessageText")).text);   // back on the same system row
    }

    [Fact]
    public void ReturningToTheTitleAsksFirstThenTearsTheMapDown()
    {
        OpenMenu();
        var title = Program.Child(W.Scene.transform.parent.gameObject, "Title").AddComponent<TitleStandIn>();
        var scenes = (lorriMex.SceneBehaviour[])GameWorld.Get(Scene_System_Behaviour.R, "m_SceneList");
        scenes[(int)eSceneLabel.Title] = title;
        W.Press(KeyCode.W, 2);
        W.Press(KeyCode.Return, 10);
        for (int i = 0; i < 4; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 30);                 // back to the title
        Assert.True(UIDialogCommon.I.GetActive());
        W.Press(KeyCode.D, 5);
        W.Press(KeyCode.Return, 30);                 // no
        Assert.Equal((int)eWorldMapSeq.Menu, W.ActiveSeq);
        W.Press(KeyCode.Return, 30);
        W.Press(KeyCode.Return, 90);                 // yes

        Assert.Empty(Host.Exceptions);
        Assert.Equal(eSceneLabel.Title, lorriMex.SceneBehaviourManager.I.GetNowSceneLabel());
        Assert.True(title.entered);
        Assert.False(W.Scene.gameObject.activeSelf);
        Assert.False(W.R.MAP.camera3D.enabled);
        Assert.False(W.R.uiCanvas.enabled);
    }

    /// <summary>The title scene's place in the scene list, to see the map hand over to it.</summary>
    public class TitleStandIn : lorriMex.SceneBehaviour
    {
        public bool entered;
        public override void CreateScenePrefab() { }
        public override System.Collections.IEnumerator Scene_IInit() { entered = true; Scene_InitEnd(); yield break; }
        public override System.Collections.IEnumerator Scene_IDestroy() { Scene_ReleaseEnd(); yield break; }
        public override void Scene_Update() { }
    }

    [Fact]
    public void KeyConfigSwapsTheButtonsGivenAndKeepsThemOnExit()
    {
        OpenMenu();
        W.Press(KeyCode.W, 2);
        W.Press(KeyCode.Return, 10);
        W.Press(KeyCode.S, 2);                       // key config
        W.Press(KeyCode.Return, 30);
        Assert.Equal((int)eWorldMapSeq.MenuKeyConfig, W.ActiveSeq);
        for (int i = 0; i < (int)eKeyConfig.X; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Z, 5);                       // X's action onto the Y button
        for (int i = 0; i < (int)eKeyConfig.X; i++) W.Press(KeyCode.W, 2);
        W.Press(KeyCode.Return, 120);                // the exit row; the changed keys are saved

        Assert.Empty(Host.Exceptions);
        Assert.Equal((int)eWorldMapSeq.Menu, W.ActiveSeq);
        Assert.Equal(rPad.Y, DF.GetKeyPad(eKeyConfig.X));
        Assert.Equal(rPad.X, DF.GetKeyPad(eKeyConfig.Y));   // the button it had goes to the action that lost it
    }

    [Fact]
    public void SavingFillsAnEmptySlotAtOnceAndLoadingItAsksFirst()
    {
        OpenMenu();
        GlobalParam.I.s.Mony = 1234;
        for (int i = 0; i < 6; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 30);                 // save
        W.Press(KeyCode.Return, 150);                // slot 1, empty: written without asking
        Assert.False(UIDialogCommon.I.GetActive());
        Assert.True(StaticParam.system.Data.slotHeader[0].isSave);
        Assert.Equal(0, StaticParam.system.Data.continueSlot);
        Assert.NotEmpty(System.IO.Directory.GetFiles(Host.PersistentDataPath, "*", System.IO.SearchOption.AllDirectories));

        W.Press(KeyCode.C, 30);
        W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 30);                 // load
        W.Press(KeyCode.S, 5);
        W.Press(KeyCode.Return, 30);                 // slot 2 is empty: nothing happens
        Assert.False(UIDialogCommon.I.GetActive());
        W.Press(KeyCode.W, 5);
        W.Press(KeyCode.Return, 30);                 // slot 1
        Assert.True(UIDialogCommon.I.GetActive());
        W.Press(KeyCode.Return, 60);                 // yes

        Assert.Empty(Host.Exceptions);
        Assert.Equal((lorriMex.SAVE_SLOT)0, GlobalParam.I.loadSlot);
        Assert.NotEqual(eFadeState.None, Scene_System_Behaviour.R.GetState());
    }

    [Fact]
    public void TheDebugMenuOpensItsPanelAndHoldsTheScreen()
    {
        OpenMenu();
        Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.MenuDebug);   // no command leads here in this build
        Host.RunFrames(30);
        W.Press(KeyCode.C, 30);

        Assert.Empty(Host.Exceptions);
        Assert.Equal((int)eWorldMapSeq.MenuDebug, W.ActiveSeq);
        Assert.True(W.R.MENU.debugMenu.IsAnimation() || ((lorriMex.UIAnimation)GameWorld.Get(W.R.MENU.debugMenu, "m_UIAnimation")).GetAnimationType() == lorriMex.eUIAnimation.ALPHA_IN);
    }
}
