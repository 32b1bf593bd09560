// Stand-in for the XInputDotNetPure pad library (a device, not rebuilt): four pads, unplugged until the
// host plugs one in and sets its controls; the host reads back the last vibration sent to each.
namespace XInputDotNetPure
{
	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four,
	}

	public enum ButtonState
	{
		Released,
		Pressed,
	}

	public struct GamePadButtons
	{
		public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder, LeftStick, RightStick;
	}

	public struct GamePadDPad
	{
		public ButtonState Up, Down, Left, Right;
	}

	public struct GamePadThumbSticks
	{
		public StickValue Left, Right;

		public struct StickValue
		{
			public float X, Y;
		}
	}

	public struct GamePadTriggers
	{
		public float Left, Right;
	}

	public struct GamePadState
	{
		public bool IsConnected;
		public GamePadButtons Buttons;
		public GamePadDPad DPad;
		public GamePadThumbSticks ThumbSticks;
		public GamePadTriggers Triggers;
	}

	public static class GamePad
	{
		// The host's side: each pad as the host sets it, and the last motor levels sent to it.
		public static readonly GamePadState[] Pads = new GamePadState[4];
		public static readonly (float Left, float Right)[] Vibration = new (float, float)[4];

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			return Pads[(int)playerIndex];
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			Vibration[(int)playerIndex] = (leftMotor, rightMotor);
		}
	}
}
