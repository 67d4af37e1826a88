// Options, language and key config (UIOption, GlobalParam.FuncOptionParam, rLanguage, LaungageChange,
// UIKeyConfig, GamePad and the Platform_GamePad pads), run from the start on the shipped data.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using lorriMex;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[Collection("Game")]
public class SystemJobsOptionTests : IDisposable
{
    public SystemJobsOptionTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    static bool Trigger(eKeyConfig key) => GameSystem.I.GetPad_Trigger(key);

    // Options: the BGM volume stops at its top, then steps down to 7; the language row (the 16th)
    // switches; leaving saves. Key config: confirm is bound to X (X takes Return's old place) and
    // leaving saves; in the menu Return no longer confirms and X does. A second run starts with all
    // three: X answers the quit dialog and opens the key config, where the start key restores the
    // defaults (the config has no cancel) and Return, confirm again, leaves.
    [Fact]
    public void OptionsAndKeyConfig_AreSaved_AndTheNextRunStartsWithThem()
    {
        var other = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? rLanguageType.EN : rLanguageType.JP;
        var keys = new System.Collections.Generic.List<string> { "Return", "wait 60", "S", "Return", "D", "A", "A", "A" };
        for (int i = 0; i < 15; i++) keys.Add("S 10");
        keys.AddRange(new[] { "D", "Return", "wait 90", "S", "Return", "S", "X", "W", "X", "wait 90", "W", "Return", "X" });
        string printed = Sys.Play(out _, keys.ToArray());

        Sys.InOrder(printed, "phase OPTION", "phase OPTION_SAVE", "phase MAIN", "phase KEY_CONFIG", "phase KEY_CONFIG_SAVE", "phase MAIN", "phase OPTION");
        string menu = printed.Substring(printed.LastIndexOf("phase KEY_CONFIG_SAVE", StringComparison.Ordinal));
        Assert.Single(Regex.Matches(menu, "phase OPTION\\b"));
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(((int)rPad.X, (int)rPad.A), (StaticParam.GetKeyConfig(eKeyConfig.A), StaticParam.GetKeyConfig(eKeyConfig.X)));

        printed = Sys.Play(out _, "Return", "wait 60", "Escape", "D", "X", "W", "X", "wait 30", "LeftShift", "Return", "wait 90");
        Sys.InOrder(printed, "dialog \"" + (other == rLanguageType.JP ? "確認" : "Confirm") + "\"", "phase MAIN", "phase KEY_CONFIG", "phase KEY_CONFIG_SAVE", "phase MAIN");
        Assert.Equal((7, (int)other), (StaticParam.GetOption(OptionLabel.OPTION_BGM), StaticParam.GetOption(OptionLabel.OPTION_LANGUAGE)));
        Assert.Equal(other, rLanguageSettings.language);
        Assert.Equal((-1, -1), (StaticParam.GetKeyConfig(eKeyConfig.A), StaticParam.GetKeyConfig(eKeyConfig.X)));
    }

    // A system save from an older build with fewer options is grown; unset options take the table's
    // defaults and the save is written back.
    [Fact]
    public void OldSystemSave_IsGrownAndFilledWithDefaults()
    {
        Sys.Play(out _);
        StaticParam.system.Data.option = new[] { -1, -1, 3 };
        Sys.Run(StaticParam.system.Data.ArrayNumCheck());
        Assert.Equal(100, StaticParam.system.Data.option.Length);
        Assert.Equal(10, StaticParam.GetOption(OptionLabel.OPTION_BGM));
        Assert.Equal(3, StaticParam.GetOption(OptionLabel.OPTION_SE));
        Assert.Equal(-1, StaticParam.GetOption(OptionLabel.OPTION_GAME_MODE));
        Assert.NotEqual(-1, StaticParam.GetOption(OptionLabel.OPTION_LANGUAGE));
        Assert.Contains("\"option\":[-1,10,3,", Platform_SaveLoad.Load("system", false));
    }

    [Theory]
    [InlineData(0, "ja")]
    [InlineData(1, "en")]
    [InlineData(2, "")]
    public void LanguageOption_SelectsTheText(int language, string shown)
    {
        Sys.Play(out _);
        GlobalParam.I.FuncOptionParam(OptionLabel.OPTION_LANGUAGE, language, false);
        Assert.Equal(shown, new rLanguageText("ja", "en").Get());
    }

    // The cursor repeat option shortens the delay before a held direction repeats: 0.75 s less 0.05 s a
    // step, so 0.5 s (30 frames) at step 5.
    [Fact]
    public void RepeatStartOption_SetsTheDelayOfTheSecondStep()
    {
        Sys.Play(out _);
        GlobalParam.I.FuncOptionParam(OptionLabel.OPTION_MAP_CSL_REP_START, 5, false);
        Host.SetKey(KeyCode.S, true);
        Host.RunFrame();
        Assert.True(GameSystem.I.GetPad_Repeat(rPad.D));
        int n = 0;
        do { Host.RunFrame(); n++; } while (!GameSystem.I.GetPad_Repeat(rPad.D) && n < 100);
        Assert.InRange(n, 29, 31);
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
    [InlineData(KeyCode.None, "xbox", rPad.A, GamePadType.Xbox)]
    [InlineData(KeyCode.None, "ps", rPad.B, GamePadType.PS4)]
    public void PcPad_KeyboardAndGamepads(KeyCode key, string pad, rPad button, GamePadType type)
    {
        Sys.Play(out _);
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
        Sys.Play(out _);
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
    [InlineData(InControl.InputControlType.LeftStickUp, 0.6f, rPad.MU)]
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
