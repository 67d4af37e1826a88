// Job 4: options, language and key config (UIOption, GlobalParam.FuncOptionParam, rLanguage, LaungageChange,
// UIKeyConfig, GamePad and the Platform_GamePad pads).
using System;
using System.IO;
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[Collection("Game")]
public class SystemJobsOptionTests : IDisposable
{
    // Rows shown in the options screen: language, BGM and grid, in that order.
    public SystemJobsOptionTests()
    {
        Sys.Begin();
        Sys.Table<Option>("Option", (int)OptionLabel.Num, (i, r) =>
        {
            var l = (OptionLabel)i;
            r.ViewIndex = l == OptionLabel.OPTION_LANGUAGE ? 1 : l == OptionLabel.OPTION_BGM ? 2 : l == OptionLabel.OPTION_GRID_VIEW ? 3 : 0;
            r.MaxParam = l == OptionLabel.OPTION_BGM ? 10 : 1;
            r.InitParam = l == OptionLabel.OPTION_BGM ? 7 : 0;
            r.ParamLoop = l == OptionLabel.OPTION_LANGUAGE;
        });
        Sys.UiTables();
        Sys.System();
        Sys.Boot();
        Sys.Palette();
        Sys.Run(StaticParam.system.Data.ArrayNumCheck());
        StaticParam.SetOption(OptionLabel.OPTION_LANGUAGE, 0);
    }

    public void Dispose() => Sys.End();

    static bool Trigger(eKeyConfig key) => GameSystem.I.GetPad_Trigger(key);

    // Key config: bind X's action to the confirm button; the one that had it takes X's old button,
    // the change is saved and the pad follows it.
    [Fact]
    public void KeyConfig_SwapsTheBinding_SavesIt_AndThePadFollows()
    {
        var panel = Sys.Panel<UIKeyConfig>();
        bool ended = false;
        Action update = () => panel.UpdateFunc(null, () => ended = true);
        panel.StartAnimation();
        panel.Initialize(StaticParam.system.Data.keyConfig, true);
        Sys.Frames(20, update);
        for (int i = 0; i < 3; i++) Sys.Tap(KeyCode.S, update);
        Sys.Tap(KeyCode.Return, update);
        for (int i = 0; i < 3; i++) Sys.Tap(KeyCode.W, update);
        Assert.False(ended);
        Sys.Tap(KeyCode.X, update);
        Assert.True(ended);
        Assert.Equal((int)rPad.X, StaticParam.GetKeyConfig(eKeyConfig.A));
        Assert.Equal((int)rPad.A, StaticParam.GetKeyConfig(eKeyConfig.X));

        Host.SetKey(KeyCode.X, true);
        Host.RunFrame();
        Assert.True(Trigger(eKeyConfig.A));
        Assert.False(Trigger(eKeyConfig.X));
        Host.SetKey(KeyCode.X, false);
        Host.RunFrames(120);

        Sys.Restart();
        StaticParam.InitializeSave();
        Assert.Equal((int)rPad.X, StaticParam.GetKeyConfig(eKeyConfig.A));
        Assert.Empty(Host.Exceptions);
    }

    // Options: stepping the language row applies it at once (registered texts switch), confirm saves
    // only what changed.
    [Fact]
    public void Options_LanguageChangeAppliesAtOnce_AndConfirmSavesIt()
    {
        var text = new GameObject("Label").AddComponent<TextMeshProUGUI>();
        WrappingText.SetLanguageText(text, SystemTextLabel.TXT_SCENE_OPTION);
        string japanese = text.text;
        var panel = Sys.Panel<UIOption>();
        bool ended = false;
        Action update = () => panel.UpdateFunc(null, () => ended = true);
        panel.StartAnimation();
        panel.Initialize(StaticParam.system.Data.option, true);
        Sys.Frames(20, update);
        Sys.Tap(KeyCode.D, update);

        Assert.Equal(rLanguageType.EN, rLanguageSettings.language);
        Assert.Equal("TXT_SCENE_OPTION", text.text);
        Assert.Equal(0, StaticParam.GetOption(OptionLabel.OPTION_LANGUAGE));
        Sys.Tap(KeyCode.D, update);
        Assert.Equal(japanese, text.text);
        Sys.Tap(KeyCode.D, update);
        Sys.Tap(KeyCode.Return, update);

        Assert.True(ended);
        Assert.Equal(1, StaticParam.GetOption(OptionLabel.OPTION_LANGUAGE));
        Sys.Frames(120, () => { });
        Assert.Contains("\"option\":[-1,7,", Platform_SaveLoad.Load("system", false));
        Assert.Empty(Host.Exceptions);
    }

    // Volume options step by tenths; a row without looping stops at its ends.
    [Theory]
    [InlineData(KeyCode.D, 4, 10)]
    [InlineData(KeyCode.A, 9, 0)]
    public void Options_SliderStopsAtItsEnds(KeyCode key, int taps, int expected)
    {
        var panel = Sys.Panel<UIOption>();
        Action update = () => panel.UpdateFunc(null, null);
        panel.StartAnimation();
        panel.Initialize(StaticParam.system.Data.option, true);
        Sys.Frames(20, update);
        Sys.Tap(KeyCode.S, update);
        for (int i = 0; i < taps; i++) Sys.Tap(key, update);
        Sys.Tap(KeyCode.Return, update);
        Assert.Equal(expected, StaticParam.GetOption(OptionLabel.OPTION_BGM));
    }

    // A system save from an older build with fewer options is grown; unset options take the table's
    // defaults and the save is written back.
    [Fact]
    public void OldSystemSave_IsGrownAndFilledWithDefaults()
    {
        StaticParam.system.Data.option = new[] { -1, -1, 3 };
        Sys.Run(StaticParam.system.Data.ArrayNumCheck());
        Assert.Equal(100, StaticParam.system.Data.option.Length);
        Assert.Equal(7, StaticParam.GetOption(OptionLabel.OPTION_BGM));
        Assert.Equal(3, StaticParam.GetOption(OptionLabel.OPTION_SE));
        Assert.Equal(-1, StaticParam.GetOption(OptionLabel.OPTION_DOF));
        Assert.NotEqual(-1, StaticParam.GetOption(OptionLabel.OPTION_LANGUAGE));
        Assert.True(File.Exists(Path.Combine(Sys.Saves, "save", "system")));
    }

    [Theory]
    [InlineData(0, "ja")]
    [InlineData(1, "en")]
    [InlineData(2, "")]
    public void LanguageOption_SelectsTheText(int language, string shown)
    {
        GlobalParam.I.FuncOptionParam(OptionLabel.OPTION_LANGUAGE, language, false);
        Assert.Equal(shown, new rLanguageText("ja", "en").Get());
    }

    // The cursor repeat option shortens the delay before a held direction repeats: 0.75 s less 0.05 s a step.
    [Theory]
    [InlineData(0, 45)]
    [InlineData(5, 30)]
    public void RepeatStartOption_SetsTheDelayOfTheSecondStep(int step, int frames)
    {
        GlobalParam.I.FuncOptionParam(OptionLabel.OPTION_MAP_CSL_REP_START, step, false);
        Host.SetKey(KeyCode.S, true);
        Host.RunFrame();
        Assert.True(GameSystem.I.GetPad_Repeat(rPad.D));
        int n = 0;
        do { Host.RunFrame(); n++; } while (!GameSystem.I.GetPad_Repeat(rPad.D) && n < 100);
        Assert.InRange(n, frames - 1, frames + 1);
    }

    // Default bindings: English and European builds swap confirm and cancel; a set binding passes through.
    [Theory]
    [InlineData(false, eKeyConfig.A, -1, rPad.A)]
    [InlineData(true, eKeyConfig.A, -1, rPad.B)]
    [InlineData(true, eKeyConfig.B, -1, rPad.A)]
    [InlineData(true, eKeyConfig.X, -1, rPad.X)]
    [InlineData(true, eKeyConfig.A, (int)rPad.Y, rPad.Y)]
    public void DefaultBindings_FollowTheBuildLanguage(bool english, eKeyConfig key, int set, rPad pad)
    {
        SystemDefine.I.SetSystemDefineData("ONLY_LANGUAGE_EN", english);
        Assert.Equal(pad, DF.GetKeyPad(key, set));
    }

    // The PC pad: keyboard keys and a connected gamepad give the same buttons, and the last one used
    // sets the pad type the key icons follow.
    [Theory]
    [InlineData(KeyCode.Return, "", rPad.A, GamePadType.KeyBoard)]
    [InlineData(KeyCode.E, "", rPad.R1, GamePadType.KeyBoard)]
    [InlineData(KeyCode.None, "xbox", rPad.A, GamePadType.Xbox)]
    [InlineData(KeyCode.None, "ps", rPad.B, GamePadType.PS4)]
    public void PcPad_KeyboardAndGamepads(KeyCode key, string pad, rPad button, GamePadType type)
    {
        GamePadTypeManager.gamePadType = GamePadType.Xbox;
        if (pad == "xbox") Gamepad.current = new Gamepad();
        if (pad == "ps") Gamepad.current = UnityEngine.InputSystem.DualShock.DualShockGamepad.current = new UnityEngine.InputSystem.DualShock.DualShockGamepad();
        if (pad != "") { Gamepad.all.Add(Gamepad.current); (pad == "xbox" ? Gamepad.current.aButton : Gamepad.current.bButton).isPressed = true; }
        else { GamePadTypeManager.gamePadType = GamePadType.PS4; Host.SetKey(key, true); }
        Host.RunFrame();
        Assert.True(GameSystem.I.GetPad_Trigger(button));
        Assert.True(GameSystem.I.GetPad_Press(rPad.ANY_KEY));
        Host.RunFrame();
        Assert.False(GameSystem.I.GetPad_Trigger(button));
        Assert.True(GameSystem.I.GetPad_Press(button));
        Assert.Equal(type, GamePadTypeManager.gamePadType);
    }

    // Switching vibration on shakes a connected pad for a moment; off, or on the keyboard, nothing moves.
    [Theory]
    [InlineData(0, GamePadType.Xbox, true)]
    [InlineData(1, GamePadType.Xbox, false)]
    [InlineData(0, GamePadType.KeyBoard, false)]
    public void VibrationOption_ShakesTheConnectedPadBriefly(int value, GamePadType type, bool shakes)
    {
        Gamepad.current = new Gamepad();
        GamePadTypeManager.gamePadType = type;
        GlobalParam.I.FuncOptionParam(OptionLabel.OPTION_VIB, value, true);
        Host.RunFrames(2);
        Assert.Equal(shakes ? 1f : 0f, Gamepad.current.lowFrequencyMotorSpeed);
        Host.RunFrames(20);
        Assert.Equal(0f, Gamepad.current.lowFrequencyMotorSpeed);
    }

    // The InControl pad: its controls map onto the game's buttons; sticks count past 0.4.
    [Theory]
    [InlineData(InControl.InputControlType.Action1, 1f, rPad.A)]
    [InlineData(InControl.InputControlType.Action2, 1f, rPad.B)]
    [InlineData(InControl.InputControlType.Options, 1f, rPad.Start)]
    [InlineData(InControl.InputControlType.LeftStickUp, 0.6f, rPad.MU)]
    [InlineData(InControl.InputControlType.RightStickLeft, 0.6f, rPad.RS_L)]
    public void InControlPad_MapsItsControls(InControl.InputControlType control, float value, rPad button)
    {
        var pad = new Platform_GamePad_Keyboard();
        pad.Initialize(new PlatformInitializeParam());
        var device = new InControl.InputDevice();
        InControl.InputManager.ActiveDevice = device;
        device.GetControl(control).Value = value;
        pad.UpdateFrame();
        Assert.True(pad.IsTrigger(button));
        device.GetControl(control).Value = 0.3f;
        pad.UpdateFrame();
        Assert.Equal(value < 1f, pad.IsRelease(button));
    }
}
