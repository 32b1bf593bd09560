// The engine's part of the game: the scenes and prefabs as the editor would have saved them, built
// in code, plus the pad commands and the text screen. Used by the start (Program.cs) and the tests.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Pathfinding;
using UnityEngine;
using XInputDotNetPure;
using Object = UnityEngine.Object;

/// <summary>
/// Register fills Engine's scene and prefab tables with builders that create the objects and wire
/// each script's fields in code; Pad drives the first pad and runs a frame for button presses, and
/// Show reads back as text what the scripts have set.
/// </summary>
public static class Host
{
	/// <summary>
	/// A name's index here is its joystick button number in Pad, so A presses JoystickButton0 and
	/// Start JoystickButton7; a name not listed is looked up on the D-pad instead.
	/// </summary>
	static readonly string[] padButtons = { "A", "B", "X", "Y", "LeftShoulder", "RightShoulder", "Back", "Start", "LeftStick", "RightStick" };

	// Each player's keys: a, b, x, y, start, select, lb, rb, ls, rs.
	static readonly string[] playerKeys =
	{
		"Z X C V Alpha1 Alpha2 Q E A D",
		"B N M L Alpha3 Alpha4 R T F G",
		"U I O P Alpha5 Alpha6 H J K Y",
		"W S F1 F2 Alpha7 Alpha8 Alpha9 Alpha0 F3 F4",
	};

	/// <summary>
	/// Must run before any scene loads, since Engine.Frame looks each pending scene up by name in
	/// Scenes; registering a name again replaces its builder.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes[GMBase.MENU] = Menu;
		Engine.Scenes[GameManager.LEVEL_1] = () => Level(GameManager.LEVEL_1, GameManager.LEVEL_2);
		Engine.Scenes[GameManager.LEVEL_2] = () => Level(GameManager.LEVEL_2, GMBase.END);
		Engine.Scenes[GMBase.END] = End;

		Engine.Prefabs["Prefabs/GameManager"] = () =>
		{
			GameObject manager = new GameObject("GameManager");
			manager.AddComponent<GameManager>().rumble = manager.AddComponent<ControllerRumble>();
			return manager;
		};
		Engine.Prefabs["Prefabs/ControlsManager"] = () =>
		{
			ControlsManager controls = new GameObject("ControlsManager").AddComponent<ControlsManager>();
			controls.playerKeys = playerKeys.Select(Keys).ToArray();
			return controls.gameObject;
		};
		Engine.Prefabs["Prefabs/PlayerControls"] = () => new GameObject("PlayerControls").AddComponent<PlayerControls>().gameObject;
		Engine.Prefabs["Prefabs/UICamera"] = () =>
		{
			UICameraManager ui = new GameObject("UICamera").AddComponent<UICameraManager>();
			ui.cam = ui.gameObject.AddComponent<Camera>();
			return ui.gameObject;
		};
		Engine.Prefabs["Prefabs/NumberOfHearts"] = () =>
		{
			NumberOfHearts counter = new GameObject("NumberOfHearts").AddComponent<NumberOfHearts>();
			counter.text = counter.gameObject.AddComponent<SpriteText>();
			return counter.gameObject;
		};
		Engine.Prefabs["Prefabs/LevelResults"] = LevelResults;
		// A unit trigger box tagged Heart with no script on it; a mover overlapping it gets
		// OnTriggerEnter from Engine's physics step.
		Engine.Prefabs["Prefabs/Heart"] = () => Trigger(new GameObject("Heart"), "Heart", Vector3.one);
		Engine.Prefabs["Prefabs/Portal"] = Portal;
	}

	static ControlsBase.PlayerKeys Keys(string names)
	{
		// Needs at least ten space-separated KeyCode names, else Enum.Parse throws or an index is
		// out of range; the first line gives btn_a Z, btn_start Alpha1, btn_select Alpha2 and
		// btn_rs D.
		KeyCode[] k = names.Split(' ').Select(Enum.Parse<KeyCode>).ToArray();
		return new ControlsBase.PlayerKeys { btn_a = k[0], btn_b = k[1], btn_x = k[2], btn_y = k[3], btn_start = k[4], btn_select = k[5], btn_lb = k[6], btn_rb = k[7], btn_ls = k[8], btn_rs = k[9] };
	}

	static T Part<T>(Transform parent, string name, float x = 0, float z = 0) where T : Component, new()
	{
		GameObject part = new GameObject(name);
		part.transform.parent = parent;
		part.transform.localPosition = new Vector3(x, 0, z);
		// Returning an existing component lets T be Transform, which the new object already has,
		// instead of adding a second one.
		return part.GetComponent<T>() ?? part.AddComponent<T>();
	}

	static SpriteText Label(Transform parent, string name, string text, float z = 0)
	{
		SpriteText label = Part<SpriteText>(parent, name, 0, z);
		label.Text = text;
		return label;
	}

	static Transform Panel(Transform parent, string name)
	{
		Transform panel = Part<Transform>(parent, name);
		// Panels start hidden; the menu's UIPanelManager shows one at a time, finding it by name
		// among root's children.
		panel.gameObject.SetActive(false);
		return panel;
	}

	static GameObject Trigger(GameObject target, string tag, Vector3 size)
	{
		BoxCollider trigger = target.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = size;
		target.tag = tag;
		return target;
	}

	static MenuNavigation Navigation(GameObject host, Transform highlight, params Transform[] buttons)
	{
		MenuNavigation nav = host.AddComponent<MenuNavigation>();
		nav.buttonHighlight = highlight;
		nav.buttons = buttons;
		return nav;
	}

	static void Menu()
	{
		// The root is named after the scene: GMBase destroys a level by finding this name, and
		// Show lists a scene as loaded while it exists.
		Transform root = new GameObject(GMBase.MENU).transform;
		MenuController menu = root.gameObject.AddComponent<MenuController>();
		menu.panelManager = root.gameObject.AddComponent<UIPanelManager>();
		menu.logo = Part<Sprite>(root, "Logo");
		menu.logoText = Label(root, "LogoText", "a maze game");
		menu.pulse = Part<Pulse>(root, "PulseRing");
		menu.pulse.ring = menu.pulse.transform;
		menu.pulse.canUpdate = false;
		menu.aButton = Part<UIButton>(root, "AButton");
		menu.bButton = Part<UIButton>(root, "BButton");

		Transform title = Panel(root, "TitleScreen");
		string[] choices = { "Play", "Controls", "Credits", "Quit" };
		// The buttons are labels named PlayButton, ControlsButton, CreditsButton and QuitButton,
		// one unit apart going down (Play at z 0, Quit at z -3); this array order is the order the
		// highlight steps through.
		menu.nav = Navigation(root.gameObject, Part<Transform>(title, "Highlight"), choices.Select((c, i) => Label(title, c + "Button", c, -i).transform).ToArray());

		ControlsPanel controls = Panel(root, "Controls_Panel").gameObject.AddComponent<ControlsPanel>();
		controls.backButton = Part<UIButton>(controls.transform, "BackButton").gameObject;
		controls.deviceText = Label(controls.transform, "DeviceText", "Pad: left stick moves, right stick turns the light").gameObject;
		controls.otherText = Label(controls.transform, "OtherText", "Keyboard: the LS axes move, the arrows turn the light").gameObject;

		CreditsPanel credits = Panel(root, "Credits_Panel").gameObject.AddComponent<CreditsPanel>();
		credits.scroll = credits.gameObject.AddComponent<AutoScroll>();
		// The scroll list sits on the credits panel itself; Show reports its position, which the
		// list keeps within 0 and 1.
		credits.scroll.list = credits.gameObject.AddComponent<UIScrollList>();
		credits.version = Label(credits.transform, "Version", string.Empty);
		credits.backButton = Part<UIButton>(credits.transform, "BackButton").gameObject;
		for (int i = 0; i < 10; i++)
		{
			Label(credits.transform, "Container0" + i, "Credits line " + i, -i);
		}
	}

	static void End()
	{
		Transform root = new GameObject(GMBase.END).transform;
		EndScreen end = root.gameObject.AddComponent<EndScreen>();
		end.titleText = Label(root, "Title", "GAME OVER");
		end.scoreTitle = Label(root, "ScoreTitle", "Score");
		end.scoreText = Label(root, "Score", "0");
		end.heartTitle = Label(root, "HeartTitle", "Hearts");
		end.heartText = Label(root, "Hearts", "0/0");
		// Retry at z -1 and OK at z -2; the navigation below takes them in that order, so with
		// buttonPosition at 0 the highlight starts on Retry.
		end.button = Part<UIButton>(root, "RetryButton", 0, -1);
		end.retryText = Label(end.button.transform, "RetryText", "Retry");
		end.button2 = Part<UIButton>(root, "OKButton", 0, -2);
		Label(end.button2.transform, "OKText", "OK");
		end.aButton = Part<UIButton>(root, "AButton");
		end.nav = Navigation(root.gameObject, Part<Transform>(root, "Highlight"), end.button.transform, end.button2.transform);
	}

	static GameObject LevelResults()
	{
		// A prefab rather than a scene: its root is not named after a level, and its score and
		// heart texts start empty.
		LevelResults results = new GameObject("LevelResults").AddComponent<LevelResults>();
		Transform root = results.transform;
		results.scoreTitle = Label(root, "ScoreTitle", "Score");
		results.scoreText = Label(root, "Score", string.Empty);
		results.heartTitle = Label(root, "HeartTitle", "Hearts");
		results.heartText = Label(root, "Hearts", string.Empty);
		results.button = Part<UIButton>(root, "NextButton");
		Label(results.button.transform, "NextText", "Next level");
		results.aButton = Part<UIButton>(root, "AButton");
		return results.gameObject;
	}

	static GameObject Portal()
	{
		// The portal trigger is 4 units on each side; the exit, with its light, camera and ring,
		// sits on a child object at the same place.
		GameObject portal = Trigger(new GameObject("Portal"), "Portal", new Vector3(4, 4, 4));
		PortalExit exit = Part<PortalExit>(portal.transform, "PortalExit");
		exit.portal = exit.transform;
		exit.pLight = exit.gameObject.AddComponent<PulsingLight>();
		exit.pLight.source = exit.gameObject.AddComponent<Light>();
		exit.pCamera = exit.gameObject.AddComponent<Camera>();
		exit.ring = Part<Sprite>(exit.transform, "Ring");
		return portal;
	}

	// A 60 x 60 maze: four outer walls and one inner, a ring of linked waypoints, one enemy far from
	// the player, and two teleporters on the side walls.
	static void Level(string name, string nextLevel)
	{
		Transform root = new GameObject(name).transform;
		LevelController level = root.gameObject.AddComponent<LevelController>();
		level.nextLevel = nextLevel;
		level.parent = root;
		Winpoints win = root.gameObject.AddComponent<Winpoints>();

		// Wall(x, z, width, depth) is centred at x, z: the side walls are 61 deep so they reach
		// the ends of the top and bottom walls at z ±30, and the inner wall spans x -10 to 10 at z
		// 0.
		GameObject[] walls =
		{
			Wall(root, "WallLeft", -30, 0, 1, 61), Wall(root, "WallRight", 30, 0, 1, 61),
			Wall(root, "WallBottom", 0, -30, 61, 1), Wall(root, "WallTop", 0, 30, 61, 1), Wall(root, "WallInner", 0, 0, 20, 1),
		};

		float[,] corners = { { -20, -20 }, { 20, -20 }, { 20, 20 }, { -20, 20 } };
		GameObject[] waypoints = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			waypoints[i] = Part<Waypointmanager>(root, "Waypoint" + i, corners[i, 0], corners[i, 1]).gameObject;
			waypoints[i].tag = "Waypoint";
		}
		// A second loop, since every waypoint must exist before any is linked: each points to its
		// next and previous corner, Waypoint0 to Waypoint1 and Waypoint3, Waypoint2 to Waypoint3
		// and Waypoint1.
		for (int i = 0; i < 4; i++)
		{
			waypoints[i].GetComponent<Waypointmanager>().waypoints = new[] { waypoints[(i + 1) % 4], waypoints[(i + 3) % 4] };
		}

		// The enemy starts near the top-right corner, far from the player at (-20, -25); its
		// CharacterController makes it a mover in Engine's physics step.
		AstarAI enemy = Part<AstarAI>(root, "Enemy", 25, 25);
		enemy.gameObject.AddComponent<Seeker>();
		enemy.gameObject.AddComponent<CharacterController>();
		// walls[0] to walls[3] are left, right, bottom and top, so negxwall is the wall at x -30
		// and zwall the one at z 30.
		enemy.negxwall = walls[0];
		enemy.xwall = walls[1];
		enemy.negzwall = walls[2];
		enemy.zwall = walls[3];
		enemy.TagName = "Waypoint";

		// Unit trigger boxes tagged Teleport at x ±28, z 10, just inside the side walls, whose
		// inner faces are at x ±29.5.
		level.teleporters = new[]
		{
			Trigger(Part<Transform>(root, "LeftTeleport", -28, 10).gameObject, "Teleport", Vector3.one),
			Trigger(Part<Transform>(root, "RightTeleport", 28, 10).gameObject, "Teleport", Vector3.one),
		};

		MoveAround player = Part<MoveAround>(root, "Player", -20, -25);
		// A Rigidbody with a non-trigger BoxCollider makes the player a mover, so its scripts get
		// OnTriggerEnter on reaching a heart, the portal or a teleporter.
		player.gameObject.AddComponent<Rigidbody>();
		player.gameObject.AddComponent<BoxCollider>();
		player.playerLight = Part<Light>(player.transform, "PlayerLight").transform;
		player.pulse = Part<Pulse>(player.transform, "PulseRing");
		player.pulse.ring = player.pulse.transform;
		player.target = new[] { enemy.transform };
		enemy.Player = player.gameObject;
		win.player = player.gameObject;
		win.robot = new[] { enemy.gameObject };

		CameraController view = Part<CameraController>(root, "CameraController");
		view.cam = Part<Camera>(view.transform, "Camera");
		// CameraController stays at the origin, so this puts the camera 40 units straight above
		// the player's start at (-20, 0, -25).
		view.cam.transform.localPosition = new Vector3(-20, 40, -25);
	}

	static GameObject Wall(Transform root, string name, float x, float z, float width, float depth)
	{
		// Walls have no collider: only the Wall tag and the scale count, and the Seeker reads the
		// scale as each wall's box, so width 61 blocks 61 units.
		GameObject wall = Part<Transform>(root, name, x, z).gameObject;
		wall.transform.localScale = new Vector3(width, 2, depth);
		wall.tag = "Wall";
		return wall;
	}

	// A pad button is held for one frame, and shows up as the matching joystick key, as a real pad's
	// does; sticks and triggers keep their values. False, with nothing done, for an unknown control or
	// a missing or wrong value.
	public static bool Pad(string control, params float[] values)
	{
		// Through this ref, writes reach the first pad's stored state directly; only pad one is
		// ever driven.
		ref GamePadState pad = ref GamePad.Pads[0];
		// Program turns any non-number word into NaN, so one bad value rejects the whole command.
		if (values.Any(float.IsNaN))
		{
			return false;
		}
		switch (control)
		{
			// Extra values are ignored; too few skip these cases and reach the field lookup below
			// like any other name.
			case "LS" when values.Length > 1: pad.ThumbSticks.Left.X = values[0]; pad.ThumbSticks.Left.Y = values[1]; return true;
			case "RS" when values.Length > 1: pad.ThumbSticks.Right.X = values[0]; pad.ThumbSticks.Right.Y = values[1]; return true;
			case "LT" when values.Length > 0: pad.Triggers.Left = values[0]; return true;
			case "RT" when values.Length > 0: pad.Triggers.Right = values[0]; return true;
		}
		int button = Array.IndexOf(padButtons, control);
		// state is an object copy of the buttons or D-pad; after SetValue it is cast back and
		// stored in pad, which carries the change into the pad's state.
		object state = button >= 0 ? pad.Buttons : pad.DPad;
		FieldInfo field = state.GetType().GetField(control);
		if (field == null)
		{
			return false;
		}
		if (button >= 0)
		{
			// Queued before the frame below, so both the any-joystick and the first-joystick key
			// read as down during exactly that frame; D-pad presses queue no key.
			Engine.Press(KeyCode.JoystickButton0 + button);
			Engine.Press(KeyCode.Joystick1Button0 + button);
		}
		// Pressed, one frame run, then Released with no frame, so the next command already sees
		// the button up.
		foreach (ButtonState value in new[] { ButtonState.Pressed, ButtonState.Released })
		{
			field.SetValue(state, value);
			if (button >= 0) pad.Buttons = (GamePadButtons)state; else pad.DPad = (GamePadDPad)state;
			if (value == ButtonState.Pressed) Engine.Frame();
		}
		return true;
	}

	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		screen.AppendLine("levels: " + string.Join(" ", Engine.Scenes.Keys.Where(s => GameObject.Find(s) != null)));
		// A text faded out is not seen; one fading shows its alpha.
		foreach (SpriteText text in Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>().Where(t => t.color.a > 0))
		{
			screen.AppendLine(text.name + ": " + text.Text + (text.color.a < 1 ? " (alpha " + text.color.a.ToString("0.00") + ")" : string.Empty));
		}
		foreach (MenuNavigation nav in Object.FindObjectsOfType(typeof(MenuNavigation)).Cast<MenuNavigation>().Where(n => n.canUse))
		{
			screen.AppendLine("highlight: " + nav.buttons[nav.buttonPosition].name);
		}
		foreach (AutoScroll scroll in Object.FindObjectsOfType(typeof(AutoScroll)))
		{
			screen.AppendLine("credits scroll: " + scroll.list.ScrollPosition.ToString("0.00"));
		}
		foreach (Pulse pulse in Object.FindObjectsOfType(typeof(Pulse)).Cast<Pulse>().Where(p => p.canUpdate))
		{
			// Only rings that are updating; the size is the ring's x scale.
			screen.AppendLine("pulse ring: size " + pulse.ring.localScale.x.ToString("0.00") + ", speed " + pulse.speed.ToString("0.00"));
		}
		foreach (MoveAround player in Object.FindObjectsOfType(typeof(MoveAround)))
		{
			screen.AppendLine("player: " + player.transform.position + ", light at " + player.playerLight.eulerAngles.y.ToString("0") + " degrees");
		}
		foreach (CameraController view in Object.FindObjectsOfType(typeof(CameraController)))
		{
			screen.AppendLine("camera: " + view.cam.transform.position);
		}
		foreach (AstarAI enemy in Object.FindObjectsOfType(typeof(AstarAI)))
		{
			screen.AppendLine("enemy " + enemy.name + ": " + enemy.transform.position);
		}
		foreach (PortalExit portal in Object.FindObjectsOfType(typeof(PortalExit)))
		{
			Light light = portal.pLight.source;
			// A disabled light shows as off instead of its intensity.
			screen.AppendLine("portal: " + portal.transform.position + ", light " + (light.enabled ? light.intensity.ToString("0.00") : "off") + ", camera " + (portal.pCamera.enabled ? "on" : "off"));
		}
		foreach (LevelController level in Object.FindObjectsOfType(typeof(LevelController)))
		{
			screen.AppendLine("hearts: " + level.numHeartsCollected + "/" + level.totalNumOfHearts);
		}
		foreach (AudioSource sound in Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying))
		{
			screen.AppendLine("sound " + sound.name + ": " + sound.volume.ToString("0.00"));
		}
		screen.AppendLine("pad vibration: " + GamePad.Vibration[0]);
		return screen.ToString();
	}
}
