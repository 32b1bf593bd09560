// Stand-in for the Unity engine (not the engine): time, input, saved preferences, resources, levels,
// logging and the attributes the scripts use. The host side is Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time
		{
			get { return (float)(Engine.frames * Engine.FrameLength); }
		}

		/// <summary>
		/// Every delta is the host's fixed frame length in this stub, unlike Unity, where deltaTime
		/// and smoothDeltaTime follow the real time between frames.
		/// </summary>
		public static float deltaTime { get { return (float)Engine.FrameLength; } }
		public static float fixedDeltaTime { get { return (float)Engine.FrameLength; } }
		public static float smoothDeltaTime { get { return (float)Engine.FrameLength; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}

		// The host's value, 0 when unset.
		public static float GetAxis(string axisName)
		{
			float value;
			return Engine.Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static string[] GetJoystickNames()
		{
			return Engine.Joysticks;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Engine.mouse.Contains(button);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process in this stub, unlike Unity, which keeps them
		/// on disk between runs.
		/// </summary>
		static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

		public static bool HasKey(string key) { return saved.ContainsKey(key); }
		public static int GetInt(string key) { return saved.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return saved.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
		public static void SetInt(string key, int value) { saved[key] = value; }
		public static void SetString(string key, string value) { saved[key] = value; }
		public static void DeleteAll() { saved.Clear(); }
	}

	public static class Application
	{
		public static void Quit()
		{
			// Only a flag for the host is set in this stub, unlike Unity, which closes the player.
			Engine.QuitRequested = true;
		}

		// The host builds the scene of that name at the end of the frame.
		public static void LoadLevelAdditive(string name)
		{
			Engine.loads.Add(name);
		}
	}

	public static class Resources
	{
		// The host's prefab registered under that path, or null.
		public static Object Load(string path)
		{
			Func<GameObject> build;
			return Engine.Prefabs.TryGetValue(path, out build) ? new Prefab { name = path, build = build } : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
		Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4,
		Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
		Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4,
		Joystick3Button5, Joystick3Button6, Joystick3Button7, Joystick3Button8, Joystick3Button9,
		Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4,
		Joystick4Button5, Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9,
	}
}
