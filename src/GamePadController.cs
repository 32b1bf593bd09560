/*
 * Wraps one XInput pad slot. Update polls GamePad state once per frame into padState, and the
 * button and axis getters read that snapshot. Rumble turns a requested intensity into motor
 * strengths and sends them every frame while the pad is connected. SetRumble starts a coroutine
 * that falls back to STOP after 0.25 seconds. ButtonHeld stores the per-button flags that
 * PlayerControlsBase.ButtonDown uses to report presses once.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure;

[AddComponentMenu("Utils/Input/GamePadController")]
public class GamePadController : MonoBehaviour 
{
	public GamePadState padState;
	public PlayerIndex index;
	/// <summary>
	/// Requested intensity, read each frame by Rumble; both SetRumble and the DoRumble coroutine
	/// write it.
	/// </summary>
	private RumbleIntensity mRumble = RumbleIntensity.STOP;
	private float mLeftRumble = 0.0f;
	private float mRightRumble = 0.0f;
	/// <summary>
	/// Held flags for edge detection, indexed by PlayerControlsBase.Buttons, one per value before
	/// Max.
	/// </summary>
	bool[] bButtonHeld = new bool[(int)PlayerControlsBase.Buttons.Max];
	#region Properties
	public bool[] ButtonHeld
	{
		get { return bButtonHeld; }
		set { bButtonHeld = value; }
	}
	#endregion
	#region Awake Functions
	void Awake()
	{
		SetRumble(RumbleIntensity.STOP);
	}
	void Update()
	{
		// Until the first Update, padState holds its default value, so PlayerConnected reports
		// false.
		padState = GamePad.GetState(index);
		Rumble();
	}
	public bool PlayerConnected()
	{
		return padState.IsConnected;
	}
	void Rumble()
	{
		// Motors are left untouched while disconnected, but the DoRumble timeout still resets the
		// request.
		if(!PlayerConnected())
		{
			return;
		}
		switch(mRumble)
		{
			case RumbleIntensity.Low:
				mLeftRumble = 0.3f;
				mRightRumble = 0.3f;
				break;
			case RumbleIntensity.Med:
				mLeftRumble = 0.5f;
				mRightRumble = 0.5f;
				break;
			case RumbleIntensity.High:
				mLeftRumble = 0.85f;
				mRightRumble = 0.85f;
				break;
			case RumbleIntensity.HolyShit:
				mLeftRumble = 0.95f;
				mRightRumble = 0.95f;
				break;
			default:
				mLeftRumble = 0.0f;
				mRightRumble = 0.0f;
				break;
		}
		
		// Sent every frame, so a change to mRumble reaches the motors on the next Update.
		GamePad.SetVibration(index, mLeftRumble, mRightRumble);
	}
	public enum RumbleIntensity
	{
		Low,
		Med,
		High,
		HolyShit,
		STOP,
	}
	public void SetRumble(RumbleIntensity intensity)
	{
		mRumble = intensity;
		// Each call starts its own timer. With High at 0s and Low at 0.2s, the first timer sets
		// STOP at 0.25s, so Low lasts only 0.05s.
		StartCoroutine(DoRumble(0.25f));
	}
	private IEnumerator DoRumble(float time)
	{
		yield return new WaitForSeconds(time);
		mRumble = RumbleIntensity.STOP;
	}
	#endregion
	#region Controls
	#region Axis
	public float LS_X()
	{
		return padState.ThumbSticks.Left.X;
	}
	public float LS_Y()
	{
		return padState.ThumbSticks.Left.Y;
	}
	public float RS_X()
	{
		return padState.ThumbSticks.Right.X;
	}
	public float RS_Y()
	{
		return padState.ThumbSticks.Right.Y;
	}
	/// <summary>
	/// QuitSequence needs both trigger values to reach 1.0.
	/// </summary>
	public float LT()
	{
		return padState.Triggers.Left;
	}
	public float RT()
	{
		return padState.Triggers.Right;
	}
	/// <summary>
	/// Right maps to +1 and Left to -1, as the sticks do. If both are pressed, Left wins.
	/// </summary>
	public float DP_X()
	{
		if(DP_Left())
		{
			return -1.0f;
		}
		else if(DP_Right())
		{
			return 1.0f;
		}
		return 0;
	}
	
	/// <summary>
	/// Up maps to +1 and Down to -1; if both are pressed, Up wins.
	/// </summary>
	public float DP_Y()
	{
		if(DP_Up())
		{
			return 1.0f;
		}
		else if(DP_Down())
		{
			return -1.0f;
		}
		return 0.0f;
	}
	bool DP_Left()
	{
		return (padState.DPad.Left == ButtonState.Pressed);
	}
	bool DP_Right()
	{
		return (padState.DPad.Right == ButtonState.Pressed);
	}
	bool DP_Up()
	{
		return (padState.DPad.Up == ButtonState.Pressed);
	}
	bool DP_Down()
	{
		return (padState.DPad.Down == ButtonState.Pressed);
	}
	#endregion
	#region Buttons
	public bool GetA()
	{
		return (padState.Buttons.A == ButtonState.Pressed);
	}
	public bool GetB()
	{
		return (padState.Buttons.B == ButtonState.Pressed);
	}
	public bool GetX()
	{
		return (padState.Buttons.X == ButtonState.Pressed);
	}
	public bool GetY()
	{
		return (padState.Buttons.Y == ButtonState.Pressed);
	}
	public bool GetStart()
	{
		return (padState.Buttons.Start == ButtonState.Pressed);
	}
	public bool GetSelect()
	{
		// Select reads the pad's Back button.
		return (padState.Buttons.Back == ButtonState.Pressed);
	}
	public bool GetLB()
	{
		return (padState.Buttons.LeftShoulder == ButtonState.Pressed);
	}
	public bool GetRB()
	{
		return (padState.Buttons.RightShoulder == ButtonState.Pressed);
	}
	public bool GetLS()
	{
		return (padState.Buttons.LeftStick == ButtonState.Pressed);
	}
	public bool GetRS()
	{
		return (padState.Buttons.RightStick == ButtonState.Pressed);
	}
	#endregion
	#endregion
	#region OnDestroy Functions
	void OnDestroy()
	{
		mRumble = RumbleIntensity.STOP;
		// Zeroed directly because Update no longer runs to send the STOP strengths.
		GamePad.SetVibration(index, 0.0f, 0.0f);
		StopAllCoroutines();
	}
	#endregion
}
