/*
 * Fills the press slots each frame from the InControl active device and from fixed keyboard keys,
 * with both sources writing into the same rPad slots. Button slots are only ever set to 1 here and
 * never cleared, because UpdateFrame zeroes them beforehand, so a slot set by either source stays
 * pressed. Stick values are copied into the axis slots as signed floats. The pad always reports
 * itself connected and returns the OK A/B assignment.
 */
using InControl;
using UnityEngine;

public class Platform_GamePad_Keyboard : Platform_GamePadBase
{
    public override void Initialize(PlatformInitializeParam init_param)
    {
        // This must run before UpdateFrame. Without it the enable callback is null, so the pad
        // counts as always enabled, and repeat delays stay 0, so a held slot repeats on every
        // frame.
        BaseInitialize(init_param.IsGamePadEnable);
    }

    public override bool isConnect()
    {
        return true;
    }

    public override rPad_AB_ASSIGN GetABAssign()
    {
        return rPad_AB_ASSIGN.OK;
    }

    protected override void UpdatePadData()
    {
        // ----- パッド情報取得

        InputDevice dev = InputManager.ActiveDevice;

        // InputDevice.Null is InControl's placeholder for no active device; in that case only the
        // keyboard keys below feed input.
        if (dev != InputDevice.Null)
        {
            int count = dev.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                var control = dev.Controls[i];
                // Controls at or below 0 are skipped, so a button counts as pressed at any
                // positive value.
                if (control.Value <= 0.0f) continue;

                // Each target is checked on its own, and several can share a slot: Options, Start
                // and Plus all set Start, while Share, TouchPadButton, Select and Minus all set
                // Select.
                if (control.Target == InputControlType.DPadUp) m_PadPress[(int)rPad.U] = 1;
                if (control.Target == InputControlType.DPadRight) m_PadPress[(int)rPad.R] = 1;
                if (control.Target == InputControlType.DPadLeft) m_PadPress[(int)rPad.L] = 1;
                if (control.Target == InputControlType.DPadDown) m_PadPress[(int)rPad.D] = 1;

                if (control.Target == InputControlType.Action4) m_PadPress[(int)rPad.X] = 1;
                if (control.Target == InputControlType.Action1) m_PadPress[(int)rPad.A] = 1;
                if (control.Target == InputControlType.Action3) m_PadPress[(int)rPad.Y] = 1;
                if (control.Target == InputControlType.Action2) m_PadPress[(int)rPad.B] = 1;

                if (control.Target == InputControlType.Options) m_PadPress[(int)rPad.Start] = 1;
                if (control.Target == InputControlType.Start) m_PadPress[(int)rPad.Start] = 1;
                if (control.Target == InputControlType.Plus) m_PadPress[(int)rPad.Start] = 1;

                if (control.Target == InputControlType.Share) m_PadPress[(int)rPad.Select] = 1;
                if (control.Target == InputControlType.TouchPadButton) m_PadPress[(int)rPad.Select] = 1;
                if (control.Target == InputControlType.Select) m_PadPress[(int)rPad.Select] = 1;
                if (control.Target == InputControlType.Minus) m_PadPress[(int)rPad.Select] = 1;

                if (control.Target == InputControlType.LeftBumper) m_PadPress[(int)rPad.L1] = 1;
                if (control.Target == InputControlType.LeftTrigger) m_PadPress[(int)rPad.L2] = 1;
                if (control.Target == InputControlType.RightBumper) m_PadPress[(int)rPad.R1] = 1;
                if (control.Target == InputControlType.RightTrigger) m_PadPress[(int)rPad.R2] = 1;

                if (control.Target == InputControlType.LeftStickButton) m_PadPress[(int)rPad.LS_P] = 1;

                // Stick direction controls need a value above 0.4, so LeftStickUp at 0.3 sets
                // nothing. These write MU, MR, ML and MD directly, apart from the angle mapping
                // the base class runs later, which can only add more set slots.
                if (control.Target == InputControlType.LeftStickUp && control.Value > 0.4f) m_PadPress[(int)rPad.MU] = 1;
                if (control.Target == InputControlType.LeftStickRight && control.Value > 0.4f) m_PadPress[(int)rPad.MR] = 1;
                if (control.Target == InputControlType.LeftStickLeft && control.Value > 0.4f) m_PadPress[(int)rPad.ML] = 1;
                if (control.Target == InputControlType.LeftStickDown && control.Value > 0.4f) m_PadPress[(int)rPad.MD] = 1;

                if (control.Target == InputControlType.RightStickButton) m_PadPress[(int)rPad.RS_P] = 1;

                if (control.Target == InputControlType.RightStickUp && control.Value > 0.4f) m_PadPress[(int)rPad.RS_U] = 1;
                if (control.Target == InputControlType.RightStickRight && control.Value > 0.4f) m_PadPress[(int)rPad.RS_R] = 1;
                if (control.Target == InputControlType.RightStickLeft && control.Value > 0.4f) m_PadPress[(int)rPad.RS_L] = 1;
                if (control.Target == InputControlType.RightStickDown && control.Value > 0.4f) m_PadPress[(int)rPad.RS_D] = 1;
            }

            // Only nonzero axis values are written; otherwise the slot keeps the 0 set by
            // UpdateFrame.
            if (dev.LeftStickX.Value != 0.0f) m_PadPress[(int)rPad.LS_X] = dev.LeftStickX.Value;
            if (dev.LeftStickY.Value != 0.0f) m_PadPress[(int)rPad.LS_Y] = dev.LeftStickY.Value;
            if (dev.RightStickX.Value != 0.0f) m_PadPress[(int)rPad.RS_X] = dev.RightStickX.Value;
            if (dev.RightStickY.Value != 0.0f) m_PadPress[(int)rPad.RS_Y] = dev.RightStickY.Value;
        }

        // キーボード用 ○×△□割り当て
        if (Input.GetKey(KeyCode.UpArrow)) m_PadPress[(int)rPad.X] = 1;
        // Arrow keys drive the face buttons; the direction slots U, R, L and D come from W, D, A
        // and S further down.
        if (Input.GetKey(KeyCode.DownArrow)) m_PadPress[(int)rPad.A] = 1;
        if (Input.GetKey(KeyCode.LeftArrow)) m_PadPress[(int)rPad.Y] = 1;
        if (Input.GetKey(KeyCode.RightArrow)) m_PadPress[(int)rPad.B] = 1;

        // キーボード用 PSコントローラー割り当て
        if (Input.GetKey(KeyCode.P)) m_PadPress[(int)rPad.Start] = 1;
        if (Input.GetKey(KeyCode.M)) m_PadPress[(int)rPad.Select] = 1;
        if (Input.GetKey(KeyCode.L)) m_PadPress[(int)rPad.L1] = 1;
        if (Input.GetKey(KeyCode.Z)) m_PadPress[(int)rPad.L2] = 1;
        if (Input.GetKey(KeyCode.R)) m_PadPress[(int)rPad.R1] = 1;
        if (Input.GetKey(KeyCode.X)) m_PadPress[(int)rPad.R2] = 1;
        // Lスティック押し込み
        if (Input.GetKey(KeyCode.G)) m_PadPress[(int)rPad.LS_P] = 1;
        // Rスティック押し込み
        if (Input.GetKey(KeyCode.H)) m_PadPress[(int)rPad.RS_P] = 1;

        // キーボード用 十字キー
        // W
        if (Input.GetKey(KeyCode.W)) m_PadPress[(int)rPad.U] = 1;
        // D
        if (Input.GetKey(KeyCode.D)) m_PadPress[(int)rPad.R] = 1;
        // A
        if (Input.GetKey(KeyCode.A)) m_PadPress[(int)rPad.L] = 1;
        // S
        if (Input.GetKey(KeyCode.S)) m_PadPress[(int)rPad.D] = 1;

        // キーボード用 テンキーで左スティック
        if (Input.GetKey(KeyCode.Keypad8)) m_PadPress[(int)rPad.LS_Y] = -1;
        // These keypad lines, together with the Keypad8 line above, run after the device values,
        // so a held key overwrites the stick axis. If 8 and 2 are both held, 2 wins and Y is 1;
        // likewise 4 beats 6. With 8 and 6 held, (1, -1) gives 135 degrees in the base mapping,
        // which sets MR in the first layout.
        if (Input.GetKey(KeyCode.Keypad6)) m_PadPress[(int)rPad.LS_X] = 1;
        if (Input.GetKey(KeyCode.Keypad4)) m_PadPress[(int)rPad.LS_X] = -1;
        if (Input.GetKey(KeyCode.Keypad2)) m_PadPress[(int)rPad.LS_Y] = 1;
    }
}
