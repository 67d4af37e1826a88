/*
 * Turns the PC's gamepads, joysticks and keyboard into the shared per-frame pad array:
 * UpdatePadData walks every Input System gamepad, then every joystick, then the legacy keyboard
 * keys, writing into the inherited m_PadPress. Buttons write 1 into their slots, so a slot stays
 * set if any device presses it, while analog stick values are added, so several devices sum into
 * the same axis slot. Keyboard writes come last and overwrite axis slots with plus or minus 1.
 * Flags raised along the way pick the GamePadType reported to GamePadTypeManager, PlayStation
 * outranking Xbox and Xbox outranking keyboard. Vibration turns the current pads' motors fully on
 * or off.
 */
using UnityEngine;
using InControl;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.DualShock;

public class Platform_GamePad_PC : Platform_GamePadBase
{
	/// <summary>
	/// Hands the gamepad-enable setting from the startup parameters to the base initializer;
	/// nothing PC-specific is set up here.
	/// </summary>
	public override void Initialize(PlatformInitializeParam init_param)
	{
		BaseInitialize( init_param.IsGamePadEnable );
	}

	/// <summary>
	/// Returns true unconditionally, with or without an attached pad; UpdatePadData reads the
	/// keyboard as well as pads.
	/// </summary>
	public override bool isConnect()
	{
		return true;
	}

	/// <summary>
	/// Each source raises its own flag when it contributes input, and the flags are resolved into
	/// one pad type only at the end, so the order of the three device passes does not change which
	/// type wins.
	/// </summary>
	protected override void UpdatePadData()
	{
		// Set by any gamepad outside the current-DualShock branch, or by a joystick whose name
		// lacks the marker checked below; second in priority.
		bool xbox_flag = false;
		// Set by the current DualShock or by a joystick whose name contains the marker checked
		// below; highest priority.
		bool ps4_flag = false;
		// Set by any mapped key or by the any-key scan; lowest priority.
		bool key_flag = false;

		// Each attached gamepad goes to exactly one of three branches; a device that is the
		// current DualShock takes the first branch even if it is also Gamepad.current.
		foreach( var device in Gamepad.all )
		{
			// Only the DualShock that is currently active is read through the PlayStation control
			// names and sets ps4_flag.
			if ( DualShockGamepad.current == device )
			{
				var gampad_data = DualShockGamepad.current;
				{
					// The four d-pad directions fill slots 0 to 3, and each also lights ANY_KEY.
					if ( gampad_data.dpad.up.isPressed )
					{
						m_PadPress[ 1 ] = 1.0f;

						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag	= true;
					}
					if ( gampad_data.dpad.right.isPressed )
					{
						m_PadPress[ 2 ] = 1.0f;

						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag	= true;
					}
					if ( gampad_data.dpad.left.isPressed )
					{
						m_PadPress[ 0 ] = 1.0f;

						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag	= true;
					}
					if ( gampad_data.dpad.down.isPressed )
					{
						m_PadPress[ 3 ] = 1.0f;

						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag	= true;
					}

					//X
					if ( gampad_data.crossButton.isPressed )
					{
						// Face buttons fill slots 4 to 7 by position, matching the Xbox branches:
						// the bottom button is 6, right 7, left 4 and top 5.
						m_PadPress[ 6 ] = 1.0f;//DOWN
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//O
					if ( gampad_data.circleButton.isPressed )
					{
						m_PadPress[ 7 ] = 1.0f;//RIGHT
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//□
					if ( gampad_data.squareButton.isPressed )
					{
						m_PadPress[ 4 ] = 1.0f;//LEFT
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//△
					if ( gampad_data.triangleButton.isPressed )
					{
						m_PadPress[ 5 ] = 1.0f;//UP
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					// Options and touchpad fill 9 and 8, the same slots the Xbox branches use for
					// start and select.
					if ( gampad_data.optionsButton.isPressed )
					{
						m_PadPress[ 9 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					if ( gampad_data.touchpadButton.isPressed )
					{
						m_PadPress[ 8 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//L1
					if ( gampad_data.L1.isPressed )
					{
						// Shoulders and triggers fill 10 to 13 and light ANY_KEY.
						m_PadPress[ 10 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//L2
					if ( gampad_data.L2.isPressed )
					{
						m_PadPress[ 12 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//R1
					if ( gampad_data.R1.isPressed )
					{
						m_PadPress[ 11 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//R2
					if ( gampad_data.R2.isPressed )
					{
						m_PadPress[ 13 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						ps4_flag = true;
					}
					//L3
					if ( gampad_data.L3.isPressed )
					{
						// Stick clicks and stick directions set their slots but not ANY_KEY, so
						// moving a stick alone does not count as any-key input.
						m_PadPress[ 16 ] = 1.0f;
						ps4_flag = true;
					}
					// Stick directions are the Input System's digital views of each stick; they
					// fill 17 to 20 for the left stick and 24 to 27 for the right.
					if ( gampad_data.leftStick.up.isPressed )
					{
						m_PadPress[ 18 ] = 1.0f;
						ps4_flag = true;
					}
					if ( gampad_data.leftStick.right.isPressed )
					{
						m_PadPress[ 19 ] = 1.0f;
						ps4_flag = true;
					}
					if ( gampad_data.leftStick.left.isPressed )
					{
						m_PadPress[ 17 ] = 1.0f;
						ps4_flag = true;
					}

					if ( gampad_data.leftStick.down.isPressed )
					{
						m_PadPress[ 20 ] = 1.0f;
						ps4_flag = true;
					}
					//R3
					if ( gampad_data.R3.isPressed )
					{
						m_PadPress[ 23 ] = 1.0f;
						ps4_flag = true;
					}
					if ( gampad_data.rightStick.up.isPressed )
					{
						m_PadPress[ 25 ] = 1.0f;
						ps4_flag = true;
					}
					if ( gampad_data.rightStick.right.isPressed )
					{
						m_PadPress[ 26 ] = 1.0f;
						ps4_flag = true;
					}
					if ( gampad_data.rightStick.left.isPressed )
					{
						m_PadPress[ 24 ] = 1.0f;
						ps4_flag = true;
					}

					if ( gampad_data.rightStick.down.isPressed )
					{
						m_PadPress[ 27 ] = 1.0f;
						ps4_flag = true;
					}
					// The shoulder controls also write slots 32 and 33, which never light ANY_KEY.
					if ( gampad_data.leftShoulder.isPressed )
					{
						m_PadPress[ 32 ] = 1.0f;
						ps4_flag = true;
					}

					if ( gampad_data.rightShoulder.isPressed )
					{
						m_PadPress[ 33 ] = 1.0f;
						ps4_flag = true;
					}

					// Axis slots accumulate instead of being assigned: two pads with left stick x
					// of 0.6 and 0.5 leave 1.1 in slot 14, with no clamp here.
					m_PadPress[ 14 ] += gampad_data.leftStick.ReadValue().x;
					m_PadPress[ 15 ] += gampad_data.leftStick.ReadValue().y;
					m_PadPress[ 21 ] += gampad_data.rightStick.ReadValue().x;
					m_PadPress[ 22 ] += gampad_data.rightStick.ReadValue().y;

				}
			}
			else if ( Gamepad.current == device )
			{
				//XBOX
				var gampad_data = Gamepad.current;
				{

					// The current non-DualShock gamepad uses the generic Gamepad control names;
					// its slots match the DualShock branch, except that d-pad up is written
					// through rPad.U.
					if ( gampad_data.dpad.up.isPressed )
					{
						m_PadPress[ ( int )rPad.U ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag					= true;
					}
					if ( gampad_data.dpad.right.isPressed )
					{
						m_PadPress[ 2 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag					= true;
					}
					if ( gampad_data.dpad.left.isPressed )
					{
						m_PadPress[ 0 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag					= true;
					}
					if ( gampad_data.dpad.down.isPressed )
					{
						m_PadPress[ 3 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag					= true;
					}


					// A, B, X and Y map to 6, 7, 4 and 5, the same positions the DualShock face
					// buttons use.
					if ( gampad_data.aButton.isPressed )
					{
						m_PadPress[ 6 ] = 1.0f;//DOWN
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.bButton.isPressed )
					{
						m_PadPress[ 7 ] = 1.0f;//RIGHT
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.xButton.isPressed )
					{
						m_PadPress[ 4 ] = 1.0f;//LEFT
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.yButton.isPressed )
					{
						m_PadPress[ 5 ] = 1.0f;//UP
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					// Start and select fill 9 and 8.
					if ( gampad_data.startButton.isPressed )
					{
						m_PadPress[ 9 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.selectButton.isPressed )
					{
						m_PadPress[ 8 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftShoulder.isPressed )
					{
						m_PadPress[ 10 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftTrigger.isPressed )
					{
						m_PadPress[ 12 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightShoulder.isPressed )
					{
						m_PadPress[ 11 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightTrigger.isPressed )
					{
						m_PadPress[ 13 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					// Stick clicks fill 16 and 23 without lighting ANY_KEY.
					if ( gampad_data.leftStickButton.isPressed )
					{
						m_PadPress[ 16 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftStick.up.isPressed )
					{
						m_PadPress[ 18 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftStick.right.isPressed )
					{
						m_PadPress[ 19 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftStick.left.isPressed )
					{
						m_PadPress[ 17 ] = 1.0f;
						xbox_flag = true;
					}

					if ( gampad_data.leftStick.down.isPressed )
					{
						m_PadPress[ 20 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStickButton.isPressed )
					{
						m_PadPress[ 23 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStick.up.isPressed )
					{
						m_PadPress[ 25 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStick.right.isPressed )
					{
						m_PadPress[ 26 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStick.left.isPressed )
					{
						m_PadPress[ 24 ] = 1.0f;
						xbox_flag = true;
					}

					if ( gampad_data.rightStick.down.isPressed )
					{
						m_PadPress[ 27 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftShoulder.isPressed )
					{
						m_PadPress[ 32 ] = 1.0f;
						xbox_flag = true;
					}

					if ( gampad_data.rightShoulder.isPressed )
					{
						m_PadPress[ 33 ] = 1.0f;
						xbox_flag = true;
					}

					// Raw stick values are added to 14, 15, 21 and 22, summing with any other
					// device already read this frame.
					m_PadPress[ 14 ] += gampad_data.leftStick.ReadValue().x;
					m_PadPress[ 15 ] += gampad_data.leftStick.ReadValue().y;
					m_PadPress[ 21 ] += gampad_data.rightStick.ReadValue().x;
					m_PadPress[ 22 ] += gampad_data.rightStick.ReadValue().y;


				}
			}
			else
			{
				//Xbox 360
				var gampad_data = device;
				{
					// Every remaining gamepad, including a DualShock that is not the current one,
					// is read through the same generic controls as the branch above and counts as
					// Xbox.
					if ( gampad_data.dpad.up.isPressed )
					{
						m_PadPress[ ( int )rPad.U ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.dpad.right.isPressed )
					{
						m_PadPress[ 2 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.dpad.left.isPressed )
					{
						m_PadPress[ 0 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.dpad.down.isPressed )
					{
						m_PadPress[ 3 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}


					if ( gampad_data.aButton.isPressed )
					{
						m_PadPress[ 6 ] = 1.0f;//DOWN
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.bButton.isPressed )
					{
						m_PadPress[ 7 ] = 1.0f;//RIGHT
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.xButton.isPressed )
					{
						m_PadPress[ 4 ] = 1.0f;//LEFT
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.yButton.isPressed )
					{
						m_PadPress[ 5 ] = 1.0f;//UP
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.startButton.isPressed )
					{
						m_PadPress[ 9 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.selectButton.isPressed )
					{
						m_PadPress[ 8 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftShoulder.isPressed )
					{
						m_PadPress[ 10 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftTrigger.isPressed )
					{
						m_PadPress[ 12 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightShoulder.isPressed )
					{
						m_PadPress[ 11 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightTrigger.isPressed )
					{
						m_PadPress[ 13 ] = 1.0f;
						m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftStickButton.isPressed )
					{
						m_PadPress[ 16 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftStick.up.isPressed )
					{
						m_PadPress[ 18 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftStick.right.isPressed )
					{
						m_PadPress[ 19 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftStick.left.isPressed )
					{
						m_PadPress[ 17 ] = 1.0f;
						xbox_flag = true;
					}

					if ( gampad_data.leftStick.down.isPressed )
					{
						m_PadPress[ 20 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStickButton.isPressed )
					{
						m_PadPress[ 23 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStick.up.isPressed )
					{
						m_PadPress[ 25 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStick.right.isPressed )
					{
						m_PadPress[ 26 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.rightStick.left.isPressed )
					{
						m_PadPress[ 24 ] = 1.0f;
						xbox_flag = true;
					}

					if ( gampad_data.rightStick.down.isPressed )
					{
						m_PadPress[ 27 ] = 1.0f;
						xbox_flag = true;
					}
					if ( gampad_data.leftShoulder.isPressed )
					{
						m_PadPress[ 32 ] = 1.0f;
						xbox_flag = true;
					}

					if ( gampad_data.rightShoulder.isPressed )
					{
						m_PadPress[ 33 ] = 1.0f;
						xbox_flag = true;
					}

					m_PadPress[ 14 ] += gampad_data.leftStick.ReadValue().x;
					m_PadPress[ 15 ] += gampad_data.leftStick.ReadValue().y;
					m_PadPress[ 21 ] += gampad_data.rightStick.ReadValue().x;
					m_PadPress[ 22 ] += gampad_data.rightStick.ReadValue().y;
				}
			}

		}

		// Joysticks are devices the Input System does not class as gamepads, so their controls are
		// found by layout and name rather than by typed properties.
		foreach ( var device in Joystick.all )
		{

			// Devices whose name contains this marker are skipped entirely and contribute nothing,
			// not even a flag.
			if ( ! ( device.name.Contains( "vJoy" ) ) )
			{

				// Records whether this joystick produced any input, to choose the pad type after
				// its controls are read.
				bool flag = false;

				// stick can be null on a joystick without a main stick, so directions and axes are
				// read only when it is present; X and Y are added into 14 and 15, like the gamepad
				// sticks.
				if ( device.stick != null )
				{
					if ( device.stick.up.isPressed )
					{
						m_PadPress[ 18 ] = 1.0f;
						flag = true;
					}
					if ( device.stick.right.isPressed )
					{
						m_PadPress[ 19 ] = 1.0f;
						flag = true;
					}
					if ( device.stick.left.isPressed )
					{
						m_PadPress[ 17 ] = 1.0f;
						flag = true;
					}

					if ( device.stick.down.isPressed )
					{
						m_PadPress[ 20 ] = 1.0f;
						flag = true;
					}
					m_PadPress[ 14 ] += device.stick.ReadValue().x;
					m_PadPress[ 15 ] += device.stick.ReadValue().y;
				}
				// The layout string decides the cast, so a Button-layout control is read as
				// ButtonControl and so on; controls with any other layout are ignored.
				foreach ( var control in device.allControls )
				{
					switch ( control.layout )
					{

						case "Button":
							var button = ( ButtonControl )control;

							switch ( button.name )
							{
								case "trigger":
									// continue moves the foreach on to the next control, not just
									// out of the switch, so an unpressed button writes nothing;
									// the break below leaves only the inner switch.
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.Y ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
									flag = true;
									break;
								case "button2":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.A ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								case "button3":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.B ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								case "button4":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.X ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
									flag = true;
									break;

								// button5 sets FULLSCREEN as well as L1.
								case "button5":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.L1 ] = 1.0f;
									m_PadPress[ ( int )rPad.FULLSCREEN ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								// button6 sets END as well as R1.
								case "button6":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.R1 ] = 1.0f;
									m_PadPress[ ( int )rPad.END ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								case "button7":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.L2 ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								case "button8":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.R2 ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;

								// button9 and button13 have no case and are ignored.
								case "button10":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.Start ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								case "button11":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.LS_P ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								case "button12":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.RS_P ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
								case "button14":
									if ( !button.isPressed ) continue;
									m_PadPress[ ( int )rPad.Select ] = 1.0f;
									m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;

									flag = true;
									break;
							}

							break;

						case "Axis":
							var axis = ( AxisControl )control;

							switch ( axis.name )
							{
								case "z":

									// z feeds the right stick's horizontal slots with a 0.4 dead
									// band on the digital slots: 0.5 sets 26, -0.5 sets 24 and 0.3
									// sets neither, while the raw value is always added to 21.
									if ( axis.ReadValue() > 0.4f )
									{
										m_PadPress[ 26 ] = 1.0f;
										flag = true;
									}
									if ( axis.ReadValue() < -0.4f )
									{
										m_PadPress[ 24 ] = 1.0f;
										flag = true;
									}
									m_PadPress[ 21 ] += axis.ReadValue();
									break;

								case "rz":

									// rz is negated before use, so a raw -0.5 becomes 0.5, sets 25
									// and adds 0.5 to 22; a raw 0.5 becomes -0.5 and sets 27.
									if ( -axis.ReadValue() > 0.4f )
									{
										m_PadPress[ 25 ] = 1.0f;
										flag = true;
									}
									if ( -axis.ReadValue() < -0.4f )
									{
										m_PadPress[ 27 ] = 1.0f;
										flag = true;
									}
									m_PadPress[ 22 ] += -axis.ReadValue();
									break;

							}

							break;

						// A hat control maps onto the d-pad rPad entries and lights ANY_KEY.
						case "Dpad":
							var dpad = ( DpadControl )control;

							if ( dpad.up.isPressed )
							{
								m_PadPress[ ( int )rPad.U ] = 1.0f;
								m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
								flag = true;
							}
							if ( dpad.right.isPressed )
							{
								m_PadPress[ ( int )rPad.R ] = 1.0f;
								m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
								flag = true;
							}
							if ( dpad.left.isPressed )
							{
								m_PadPress[ ( int )rPad.L ] = 1.0f;
								m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
								flag = true;
							}

							if ( dpad.down.isPressed )
							{
								m_PadPress[ ( int )rPad.D ] = 1.0f;
								m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
								flag = true;
							}
							break;

					}
				}

				// A joystick that produced any input is classed by its name; one whose name lacks
				// the marker counts as Xbox.
				if ( flag )
				{
					if ( device.name.Contains( "HORIPAD" ) )
					{
						ps4_flag = true;
					}
					else
					{
						xbox_flag = true;
					}
				}
			}
		}





		// The any-key scan is skipped while Ctrl or Alt is held, so chords such as Ctrl plus an
		// arrow key do not light ANY_KEY.
		if ( !( Input.GetKey( KeyCode.LeftControl ) || Input.GetKey( KeyCode.RightControl ) ||
			Input.GetKey( KeyCode.LeftAlt ) || Input.GetKey( KeyCode.RightAlt ) ) )
		{
			// KeyCode values below Mouse0 are keyboard keys, and mouse and joystick buttons sit at
			// Mouse0 and above; the lock, system, Windows and Command keys listed are also
			// excluded. The loop stops at the first held key, since one is enough.
			foreach ( KeyCode code in System.Enum.GetValues( typeof( KeyCode ) ) )
			{
				if ( code != KeyCode.LeftCommand
				  && code != KeyCode.LeftWindows
				  && code != KeyCode.RightWindows
				  && code != KeyCode.Numlock
				  && code != KeyCode.CapsLock
				  && code != KeyCode.ScrollLock
				  && code != KeyCode.Print
				  && code != KeyCode.SysReq
				  && code < KeyCode.Mouse0
				  && Input.GetKey( code ) )
				{
					m_PadPress[ ( int )rPad.ANY_KEY ] = 1.0f;
					key_flag = true;
					break;
				}
			}
		}

		// The fixed key bindings below write the same slots as pad buttons, but only the scan
		// above lights ANY_KEY.
		if ( Input.GetKey( KeyCode.X ) )
		{
			m_PadPress[ ( int )rPad.X ] = 1.0f;//UP
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.C ) )
		{
			m_PadPress[ ( int )rPad.B ] = 1.0f;//RIGHT
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.Z ) )
		{
			m_PadPress[ ( int )rPad.Y ] = 1.0f;//LEFT
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.Return ) )
		{
			m_PadPress[ ( int )rPad.A ] = 1.0f;//DOWN
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.Q ) )
		{
			m_PadPress[ ( int )rPad.L1 ] = 1.0f;
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.Alpha1 ) )
		{
			m_PadPress[ ( int )rPad.L2 ] = 1.0f;
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.E ) )
		{
			m_PadPress[ ( int )rPad.R1 ] = 1.0f;
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.Alpha3 ) )
		{
			m_PadPress[ ( int )rPad.R2 ] = 1.0f;
			key_flag = true;
		}
		// Either Shift key maps to Start.
		if ( Input.GetKey( KeyCode.LeftShift ) || Input.GetKey( KeyCode.RightShift ) )
		{
			m_PadPress[ ( int )rPad.Start ] = 1.0f;
			key_flag = true;
		}
		// Space is read twice, here for Select and again near the end for FULLSCREEN, so one press
		// sets both.
		if ( Input.GetKey( KeyCode.Space ) )
		{
			m_PadPress[ ( int )rPad.Select ] = 1.0f;
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.W ) )
		{
			m_PadPress[ ( int )rPad.U ] = 1.0f;
			key_flag = true;
		}

		if ( Input.GetKey( KeyCode.D ) )
		{
			m_PadPress[ ( int )rPad.R ] = 1.0f;
			key_flag = true;
		}

		if ( Input.GetKey( KeyCode.A ) )
		{
			m_PadPress[ ( int )rPad.L ] = 1.0f;
			key_flag = true;
		}

		if ( Input.GetKey( KeyCode.S ) )
		{
			m_PadPress[ ( int )rPad.D ] = 1.0f;
			key_flag = true;
		}

		// PageUp and PageDown overwrite slot 22 with plus or minus 1, replacing any stick sum
		// added earlier; with both held, the later PageDown wins and leaves -1.
		if ( Input.GetKey( KeyCode.PageUp ) )
		{
			m_PadPress[ 22 ] = 1.0f;
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.PageDown ) )
		{
			m_PadPress[ 22 ] = -1.0f;
			key_flag = true;
		}
		// F writes -1 into RS_P rather than 1; R below does the same for LS_P.
		if ( Input.GetKey( KeyCode.F ) )
		{
			m_PadPress[ ( int )rPad.RS_P ] = -1.0f;
			key_flag = true;
		}

		// Holding Ctrl turns the left and right arrows into slot 21 at plus or minus 1 and ignores
		// up and down; without Ctrl the arrows drive LS_X and LS_Y. These are plain assignments,
		// so holding left and right together yields -1.
		if ( Input.GetKey( KeyCode.LeftControl ) || Input.GetKey( KeyCode.RightControl ) )
		{
			if ( Input.GetKey( KeyCode.RightArrow ) )
			{
				m_PadPress[ 21 ] = 1.0f;
				key_flag = true;
			}
			if ( Input.GetKey( KeyCode.LeftArrow ) )
			{
				m_PadPress[ 21 ] = -1.0f;
				key_flag = true;
			}
		}
		else
		{
			if ( Input.GetKey( KeyCode.UpArrow ) )
			{
				m_PadPress[ ( int )rPad.LS_Y ] = 1.0f;
				key_flag = true;
			}
			if ( Input.GetKey( KeyCode.DownArrow ) )
			{
				m_PadPress[ ( int )rPad.LS_Y ] = -1.0f;
				key_flag = true;
			}
			if ( Input.GetKey( KeyCode.RightArrow ) )
			{
				m_PadPress[ ( int )rPad.LS_X ] = 1.0f;
				key_flag = true;
			}
			if ( Input.GetKey( KeyCode.LeftArrow ) )
			{
				m_PadPress[ ( int )rPad.LS_X ] = -1.0f;
				key_flag = true;
			}
		}

		if ( Input.GetKey( KeyCode.R ) )
		{
			m_PadPress[ ( int )rPad.LS_P ] = -1.0f;
			key_flag = true;
		}
		if ( Input.GetKey( KeyCode.Space ) )
		{
			m_PadPress[ ( int )rPad.FULLSCREEN ] = 1.0f;
			key_flag = true;
		}
		// Escape sets END.
		if ( Input.GetKey( KeyCode.Escape ) )
		{
			m_PadPress[ ( int )rPad.END ] = 1.0f;
			key_flag = true;
		}

		// Priority resolves mixed input within one frame: with a DualShock button and a key both
		// held, the type becomes PS4. If no source raised a flag, the previous type stays in
		// place.
		if ( ps4_flag )
		{
			GamePadTypeManager.gamePadType = GamePadType.PS4;
		}
		else if ( xbox_flag )
		{
			GamePadTypeManager.gamePadType = GamePadType.Xbox;
		}
		else if ( key_flag )
		{
			GamePadTypeManager.gamePadType = GamePadType.KeyBoard;
		}
	}

	/// <summary>
	/// Ignores the flag; the setting has no effect on this platform's vibration calls.
	/// </summary>
	public override void SetVibrationSetting( bool flag )
	{

	}

	/// <summary>
	/// Runs both motors at full speed on the current DualShock and on the current gamepad; each is
	/// skipped when null, and if both are the same device it just receives the same speeds twice.
	/// </summary>
	public override void UpdateVibration()
	{
		if ( DualShockGamepad.current != null )
		{
			DualShockGamepad.current.SetMotorSpeeds( 1, 1 );
		}
		if ( Gamepad.current != null )
		{
			Gamepad.current.SetMotorSpeeds( 1, 1 );
		}
	}

	/// <summary>
	/// Zeroes the same motors that UpdateVibration turns on.
	/// </summary>
	public override void StopVibration()
	{
		if ( DualShockGamepad.current != null )
		{
			DualShockGamepad.current.SetMotorSpeeds( 0, 0 );
		}
		if ( Gamepad.current != null )
		{
			Gamepad.current.SetMotorSpeeds( 0, 0 );
		}
	}





	/// <summary>
	/// Unlike the scan in UpdatePadData, this uses GetKeyDown, so it is true only in the frame a
	/// key goes down, and it still runs while Ctrl or Alt is held; the same key exclusions apply.
	/// </summary>
	public static bool IsAnyKeyDown()
	{
        foreach ( KeyCode code in System.Enum.GetValues( typeof( KeyCode ) ) )
        {
            if ( code != KeyCode.LeftCommand
              && code != KeyCode.LeftWindows
              && code != KeyCode.RightWindows
              && code != KeyCode.Numlock
              && code != KeyCode.CapsLock
              && code != KeyCode.ScrollLock
              && code != KeyCode.Print
              && code != KeyCode.SysReq
              && code < KeyCode.Mouse0
                    && Input.GetKeyDown( code ) )
            {
                return true;
            }
        }
        return false;
	}


}
