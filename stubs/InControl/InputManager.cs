// Stand-in for InControl's InputManager, InputDevice, InputControl and InputControlType (the pad input
// plug-in): the pad answers from a state that the host sets. By default the active device is
// InputDevice.Null, so nothing is pressed; the host sets InputManager.ActiveDevice to a
// new InputDevice() and sets the Value of its controls (GetControl) to press them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickUp,
        LeftStickDown,
        LeftStickLeft,
        LeftStickRight,
        LeftStickButton,
        RightStickUp,
        RightStickDown,
        RightStickLeft,
        RightStickRight,
        RightStickButton,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        LeftTrigger,
        RightTrigger,
        LeftBumper,
        RightBumper,
        Action1,
        Action2,
        Action3,
        Action4,
        Select,
        Start,
        Options,
        Share,
        TouchPadButton,
        Plus,
        Minus,
        LeftStickX,
        LeftStickY,
        RightStickX,
        RightStickY,
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; set; } = InputDevice.Null;
    }

    public class InputControl
    {
        public InputControl(InputControlType target)
        {
            Target = target;
        }

        public InputControlType Target { get; }

        // 0 at rest; up to 1 pressed (an axis runs from -1 to 1).
        public float Value { get; set; }
    }

    // A device has one control of each type, all at rest until set; InputDevice.Null stands for no pad.
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        private readonly List<InputControl> m_Controls = new List<InputControl>();

        public InputDevice()
        {
            foreach (InputControlType type in Enum.GetValues(typeof(InputControlType)))
            {
                if (type != InputControlType.None)
                {
                    m_Controls.Add(new InputControl(type));
                }
            }
            Controls = m_Controls.AsReadOnly();
        }

        public ReadOnlyCollection<InputControl> Controls { get; }

        public InputControl LeftStickX => GetControl(InputControlType.LeftStickX);
        public InputControl LeftStickY => GetControl(InputControlType.LeftStickY);
        public InputControl RightStickX => GetControl(InputControlType.RightStickX);
        public InputControl RightStickY => GetControl(InputControlType.RightStickY);

        public InputControl GetControl(InputControlType type)
        {
            return m_Controls[(int)type - 1];
        }
    }
}
