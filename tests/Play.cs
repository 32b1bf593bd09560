using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using XInputDotNetPure;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the start does: the example's scenes and prefabs, frames through the engine
// stand-in, input as a player gives it.
static class Play
{
	public static void Menu(bool skipIntro = true, bool pad = false)
	{
		Engine.Reset();
		Host.Register();
		if (pad)
		{
			GamePad.Pads[0].IsConnected = true;
			Engine.Joysticks = new[] { "pad" };
		}
		if (skipIntro)
		{
			GameManager.Instance.skipMenuIntro = true;
		}
		Application.LoadLevelAdditive(GMBase.MENU);
		Engine.Run(0.04f);
	}

	// Plays from the menu; setUp runs once the level is built and before it starts.
	public static LevelController Level(string name = "maze", bool pad = false, Action setUp = null)
	{
		Menu(true, pad);
		if (pad) Host.Pad("A"); else Key(KeyCode.Return);
		if (name != GameManager.LEVEL_1)
		{
			GameManager.Instance.LoadAndDelete(name, GameManager.LEVEL_1);
			Engine.Frame();
		}
		setUp?.Invoke();
		Engine.Frame();
		return GameManager.Instance.levelController;
	}

	public static void Key(KeyCode key)
	{
		Engine.Press(key);
		Engine.Frame();
	}

	public static void Axis(string name, float value, float seconds = 0.02f)
	{
		Engine.Axes[name] = value;
		Engine.Run(seconds);
		Engine.Axes[name] = 0;
		Engine.Frame();
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static Transform Player
	{
		get { return Find("Player").transform; }
	}

	public static Transform Enemy
	{
		get { return Find("Enemy").transform; }
	}

	public static string Text(string name)
	{
		return Find(name)?.GetComponent<SpriteText>().Text;
	}

	public static AudioSource Sound(string name)
	{
		return SoundManager.Instance.transform.Find(name).GetComponent<AudioSource>();
	}

	// Walks the player onto hearts 0, 1 and 3 (the fourth is by the enemy's start).
	public static void Collect(params int[] hearts)
	{
		foreach (int heart in hearts)
		{
			Player.position = Find("Heart_" + heart).transform.position;
			Engine.Frame();
		}
	}

	public static void EnterPortal()
	{
		Player.position = Find("Portal").transform.position + new Vector3(0, -1.33f, 0);
		Engine.Frame();
	}

	public static void Caught()
	{
		Enemy.position = Player.position + new Vector3(2, 0, 0);
		Engine.Frame();
		Engine.Frame();
	}

	public static object Field(object target, string name, object value = null)
	{
		FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (value != null) field.SetValue(target, value);
		return field.GetValue(target);
	}
}
