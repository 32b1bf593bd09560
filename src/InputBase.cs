/*
 * Turns a player index into Unity KeyCodes and Input Manager axis names for players read through
 * Unity's Input class. While ControlsBase reports a controller, each button getter returns the
 * per-joystick code for indices 1 to 4. Otherwise it returns the keyboard binding from
 * ControlsBase.playerKeys. Axis names are a fixed prefix plus the index. Each button call goes
 * through ControlsBase.InstanceBase, so it can create the manager if none exists.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Utils/Input/InputBase")]
public class InputBase : MonoBehaviour 
{
	/// <summary>
	/// Defaults to 1, the first player. The button getters index playerKeys with index - 1, so 0 or
	/// a value above the array length throws IndexOutOfRangeException on the keyboard path.
	/// </summary>
	int mIndex = 1;
	#region Properties
	public int index
	{
		get { return mIndex; }
		set { mIndex = value; }
	}
	#endregion
	#region Misc Functions
	/// <summary>
	/// Only logs a message; nothing vibrates.
	/// </summary>
	public void DoRumble()
	{
		Debug.Log("This is where the controller would rumble... IF YOU HAD ONE!");
	}
	private IEnumerator Vibrate(float time)
	{
		yield return new WaitForSeconds(time);
	}
	#endregion
	#region General Functions
	#region Select
	public KeyCode GetA_Select()
	{
		// Uses the any-joystick code, so a press on any pad counts; without a controller, Return
		// is used.
		return ControlsBase.InstanceBase.IsControllerConnected ? KeyCode.JoystickButton0 : KeyCode.Return;
	}
	public KeyCode GetB_Select()
	{
		return ControlsBase.InstanceBase.IsControllerConnected ? KeyCode.JoystickButton1 : KeyCode.Escape;
	}
	#endregion
	#region Buttons
	public KeyCode GetA()
	{
		// The generic code remains only when the index is not 1 to 4. For example, index 2 with a
		// controller gives Joystick2Button0, and without one it gives playerKeys[1].btn_a.
		KeyCode result = KeyCode.JoystickButton0;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button0;
			break;
		case 2:
			result = KeyCode.Joystick2Button0;
			break;
		case 3:
			result = KeyCode.Joystick3Button0;
			break;
		case 4:
			result = KeyCode.Joystick4Button0;
			break;
		default:
			break;
		}
		// The controller flag is the one ControlsBase set at wake-up, not a check on this player's
		// own joystick.
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_a;
	}
	public KeyCode GetB()
	{
		// Button numbers used by these getters: 0 A, 1 B, 2 X, 3 Y, 4 LB, 5 RB, 6 Select, 7 Start,
		// 8 LS, 9 RS.
		KeyCode result = KeyCode.JoystickButton1;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button1;
			break;
		case 2:
			result = KeyCode.Joystick2Button1;
			break;
		case 3:
			result = KeyCode.Joystick3Button1;
			break;
		case 4:
			result = KeyCode.Joystick4Button1;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ?result :ControlsBase.InstanceBase.playerKeys[index -1].btn_b;
	}
	public KeyCode GetX()
	{
		KeyCode result = KeyCode.JoystickButton2;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button2;
			break;
		case 2:
			result = KeyCode.Joystick2Button2;
			break;
		case 3:
			result = KeyCode.Joystick3Button2;
			break;
		case 4:
			result = KeyCode.Joystick4Button2;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_x;
	}
	public KeyCode GetY()
	{
		KeyCode result = KeyCode.JoystickButton3;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button3;
			break;
		case 2:
			result = KeyCode.Joystick2Button3;
			break;
		case 3:
			result = KeyCode.Joystick3Button3;
			break;
		case 4:
			result = KeyCode.Joystick4Button3;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_y;
	}
	public KeyCode GetStart()
	{
		KeyCode result = KeyCode.JoystickButton7;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button7;
			break;
		case 2:
			result = KeyCode.Joystick2Button7;
			break;
		case 3:
			result = KeyCode.Joystick3Button7;
			break;
		case 4:
			result = KeyCode.Joystick4Button7;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_start;
	}
	public KeyCode GetSelect()
	{
		KeyCode result = KeyCode.JoystickButton6;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button6;
			break;
		case 2:
			result = KeyCode.Joystick2Button6;
			break;
		case 3:
			result = KeyCode.Joystick3Button6;
			break;
		case 4:
			result = KeyCode.Joystick4Button6;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_select;
	}
	public KeyCode GetLB()
	{
		KeyCode result = KeyCode.JoystickButton4;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button4;
			break;
		case 2:
			result = KeyCode.Joystick2Button4;
			break;
		case 3:
			result = KeyCode.Joystick3Button4;
			break;
		case 4:
			result = KeyCode.Joystick4Button4;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_lb;
	}
	public KeyCode GetRB()
	{
		KeyCode result = KeyCode.JoystickButton5;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button5;
			break;
		case 2:
			result = KeyCode.Joystick2Button5;
			break;
		case 3:
			result = KeyCode.Joystick3Button5;
			break;
		case 4:
			result = KeyCode.Joystick4Button5;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_rb;
	}
	public KeyCode GetLS()
	{
		KeyCode result = KeyCode.JoystickButton8;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button8;
			break;
		case 2:
			result = KeyCode.Joystick2Button8;
			break;
		case 3:
			result = KeyCode.Joystick3Button8;
			break;
		case 4:
			result = KeyCode.Joystick4Button8;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_ls;
	}
	public KeyCode GetRS()
	{
		KeyCode result = KeyCode.JoystickButton9;
		switch(index)
		{
		case 1:
			result = KeyCode.Joystick1Button9;
			break;
		case 2:
			result = KeyCode.Joystick2Button9;
			break;
		case 3:
			result = KeyCode.Joystick3Button9;
			break;
		case 4:
			result = KeyCode.Joystick4Button9;
			break;
		default:
			break;
		}
		return ControlsBase.InstanceBase.IsControllerConnected ? result : ControlsBase.InstanceBase.playerKeys[index -1].btn_rs;
	}
	#endregion
	#region Axis
	/// <summary>
	/// Index 2 gives "LS_X_2". Each name must be defined as an axis in the Input Manager, or
	/// Input.GetAxis throws ArgumentException.
	/// </summary>
	public string LS_X()
	{
		return "LS_X_" + index.ToString();
	}
	public string LS_Y()
	{
		return "LS_Y_" + index.ToString();
	}
	public string RS_X()
	{
		return "RS_X_" + index.ToString();
	}
	public string RS_Y()
	{
		return "RS_Y_" + index.ToString();
	}
	public string DP_X()
	{
		return "DP_X_" + index.ToString();
	}
	public string DP_Y()
	{
		return "DP_Y_" + index.ToString();
	}
	/// <summary>
	/// The triggers are read as axes too, so they need LT_n and RT_n entries.
	/// </summary>
	public string LT()
	{
		return "LT_" + index.ToString();
	}
	public string RT()
	{
		return "RT_" + index.ToString();
	}
	#endregion
	#endregion
}
