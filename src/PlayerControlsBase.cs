/*
 * Holds one player's input sources, with an XInput pad preferred and Unity's Input class as the
 * fallback. Start adds a GamePadController when enough joysticks are reported and adds an
 * InputController only when no pad was added. Each query reads the pad while it is connected.
 * Otherwise it uses the Input class with the key codes and axis names from input, or returns false
 * or 0 when input is missing. Pad buttons go through ButtonDown, so they report a press only on
 * its first frame.
 */
using UnityEngine;
using XInputDotNetPure;

[AddComponentMenu("Utils/Input/PlayerControlsBase")]
public class PlayerControlsBase : MonoBehaviour 
{
	#region Variables
	/// <summary>
	/// One-based player number, set by ControlsBase.AddInput before Start runs.
	/// </summary>
	public int index;
	public InputController input;
	public GamePadController gamepad;
	#endregion
	#region Awake Functions
	InputController AddInput(int index)
	{
		InputController controller = gameObject.AddComponent<InputController>();
		controller.index = index;
		return controller;
	}
	GamePadController AddController(PlayerIndex index)
	{
		GamePadController controller = gameObject.AddComponent<GamePadController>();
		controller.index = index;
		return controller;
	}
	void Start()
	{
		// An inspector-assigned gamepad or input is kept as is.
		if(gamepad == null)
		{
			// Counts every joystick Unity reports. Index 3 gets a pad only when at least three
			// names are listed.
			if(Input.GetJoystickNames().Length >= index)
			{
				// Index 1 casts to 0, the first PlayerIndex value.
				gamepad = AddController((PlayerIndex)(index - 1));
			}
		}
		
		
		if(input == null)
		{
			// Only one source is added here. If a pad was added but later disconnects, input stays
			// null and the queries return false or 0.
			if(gamepad == null)
			{
				input = AddInput(index);
			}
		}
	}
	#endregion
	#region SetRumble
	public void SetRumble(GamePadController.RumbleIntensity intensity)
	{
		// A pad takes priority even while disconnected, in which case its Rumble step sends
		// nothing.
		if(gamepad != null)
		{
			gamepad.SetRumble(intensity);
		}
		else if(input != null)
		{
			input.DoRumble();
		}
	}
	#endregion
	#region Misc Functions
	/// <summary>
	/// Max is the count of real buttons and sizes GamePadController's held-flag array. Reordering
	/// the values changes which slot each button uses.
	/// </summary>
	public enum Buttons
	{
		A,
		B,
		X,
		Y,
		RB,
		LB,
		Start,
		Select,
		RS,
		LS,
		Max,
	}
	/// <summary>
	/// Pressed-state readings over five frames of F, T, T, F, T return F, T, F, F, T. This needs a
	/// non-null gamepad, so it is called only on the pad path.
	/// </summary>
	public bool ButtonDown(bool bBtn, Buttons btn)
	{
		// The enum order is used as the slot in gamepad.ButtonHeld.
		int index = (int)btn;
		if(bBtn == false)
		{
			gamepad.ButtonHeld[index] = false;
		}
		
		if(bBtn == true && gamepad.ButtonHeld[index] == true)
		{
			return false;
		}
		
		if(bBtn == true)
		{
			gamepad.ButtonHeld[index] = true;
		}
		
		return bBtn;
	}
	#endregion
	#region General Functions
	#region Select
	/// <summary>
	/// Shares the Buttons.A slot with GetA, so if both run in the same frame, only the first of
	/// them returns true. A second call in that frame also returns false.
	/// </summary>
	public bool GetA_Select()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetA(), Buttons.A);
		}
		
		// Reached when there is no pad or the pad is disconnected.
		if(input == null)
		{
			return false;
		}
		
		// The keyboard path uses GetKeyDown, which Unity keeps true for the whole frame, so
		// repeated calls do not use up the press.
		return Input.GetKeyDown(input.GetA_Select());
	}
	public bool GetB_Select()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetB(), Buttons.B);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetB_Select());
	}
	#endregion
	#region Buttons
	public bool GetA()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetA(), Buttons.A);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetA());
	}
	public bool GetB()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetB(), Buttons.B);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetB());
	}
	public bool GetX()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetX(), Buttons.X);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetX());
	}
	public bool GetY()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetY(), Buttons.Y);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetY());
	}
	public bool GetStart()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetStart(), Buttons.Start);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetStart());
	}
	public bool GetSelect()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetSelect(), Buttons.Select);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetSelect());
	}
	public bool GetLB()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetLB(), Buttons.LB);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetLB());
	}
	public bool GetRB()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetRB(), Buttons.RB);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetRB());
	}
	public bool GetLS()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetLS(), Buttons.LS);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetLS());
	}
	public bool GetRS()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return ButtonDown(gamepad.GetRS(), Buttons.RS);
		}
		
		if(input == null)
		{
			return false;
		}
		
		return Input.GetKeyDown(input.GetRS());
	}
	#endregion
	#region Axis
	/// <summary>
	/// The pad path returns the raw stick value; the fallback reads the axis named by input.
	/// </summary>
	public float LS_X()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.LS_X();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.LS_X());
	}
	public float LS_Y()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.LS_Y();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.LS_Y());
	}
	public float RS_X()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.RS_X();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.RS_X());
	}
	public float RS_Y()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.RS_Y();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.RS_Y());
	}
	public float DP_X()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.DP_X();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.DP_X());
	}
	public float DP_Y()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.DP_Y();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.DP_Y());
	}
	/// <summary>
	/// Trigger value from the pad, or the LT axis named by input.
	/// </summary>
	public float LT()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.LT();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.LT());
	}
	public float RT()
	{
		if(gamepad != null && gamepad.PlayerConnected())
		{
			return gamepad.RT();
		}
		
		if(input == null)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(input.RT());
	}
	#endregion
	#endregion
	#region OnDestroy Functions
	void OnDestroy()
	{
		StopAllCoroutines();
	}
	#endregion
}
