// Stand-in for Unity's Input System package (UnityEngine.InputSystem): the devices and controls
// that src/Platform_GamePad_PC.cs reads. No device is connected unless the host adds one; a
// control answers from the state that the host sets on it.
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Controls
{
	public class InputControl
	{
		public string name = "";
		public string layout = "";
	}

	public class ButtonControl : InputControl
	{
		/// <summary>
		/// This is a plain flag here, whereas the Input System derives it from the value and the
		/// press point.
		/// </summary>
		public bool isPressed;
		public ButtonControl() { layout = "Button"; }
		public ButtonControl(string _name) : this() { name = _name; }
	}

	public class AxisControl : InputControl
	{
		public float value;
		public AxisControl() { layout = "Axis"; }
		public float ReadValue() { return value; }
	}

	public class DpadControl : InputControl
	{
		public ButtonControl up = new ButtonControl("up");
		public ButtonControl down = new ButtonControl("down");
		public ButtonControl left = new ButtonControl("left");
		public ButtonControl right = new ButtonControl("right");
		public DpadControl() { layout = "Dpad"; }
	}

	public class StickControl : DpadControl
	{
		public Vector2 value;
		public StickControl() { layout = "Stick"; }
		public Vector2 ReadValue() { return value; }
	}
}

namespace UnityEngine.InputSystem
{
	using UnityEngine.InputSystem.Controls;

	public class InputDevice
	{
		public string name = "";
		public List<InputControl> allControls = new List<InputControl>();
	}

	public class Gamepad : InputDevice
	{
		public static List<Gamepad> all = new List<Gamepad>();
		/// <summary>
		/// Only the host sets this, whereas the Input System sets it to the gamepad last used or
		/// connected.
		/// </summary>
		public static Gamepad current;

		public DpadControl dpad = new DpadControl();
		public StickControl leftStick = new StickControl();
		public StickControl rightStick = new StickControl();
		public ButtonControl aButton = new ButtonControl("buttonSouth");
		public ButtonControl bButton = new ButtonControl("buttonEast");
		public ButtonControl xButton = new ButtonControl("buttonWest");
		public ButtonControl yButton = new ButtonControl("buttonNorth");
		public ButtonControl leftShoulder = new ButtonControl("leftShoulder");
		public ButtonControl rightShoulder = new ButtonControl("rightShoulder");
		public ButtonControl leftTrigger = new ButtonControl("leftTrigger");
		public ButtonControl rightTrigger = new ButtonControl("rightTrigger");
		public ButtonControl leftStickButton = new ButtonControl("leftStickPress");
		public ButtonControl rightStickButton = new ButtonControl("rightStickPress");
		public ButtonControl startButton = new ButtonControl("start");
		public ButtonControl selectButton = new ButtonControl("select");

		/// <summary>The last speeds set, since there is no motor.</summary>
		public float lowFrequencyMotorSpeed;
		public float highFrequencyMotorSpeed;

		public void SetMotorSpeeds(float low, float high)
		{
			lowFrequencyMotorSpeed = low;
			highFrequencyMotorSpeed = high;
		}
	}

	namespace DualShock
	{
		public class DualShockGamepad : Gamepad
		{
			public static new DualShockGamepad current;

			public ButtonControl crossButton => aButton;
			public ButtonControl circleButton => bButton;
			public ButtonControl squareButton => xButton;
			public ButtonControl triangleButton => yButton;
			public ButtonControl optionsButton => startButton;
			public ButtonControl L1 => leftShoulder;
			public ButtonControl R1 => rightShoulder;
			public ButtonControl L2 => leftTrigger;
			public ButtonControl R2 => rightTrigger;
			public ButtonControl L3 => leftStickButton;
			public ButtonControl R3 => rightStickButton;
			public ButtonControl touchpadButton = new ButtonControl("touchpadButton");
		}
	}

	public class Joystick : InputDevice
	{
		public static List<Joystick> all = new List<Joystick>();
		public StickControl stick;
	}
}
