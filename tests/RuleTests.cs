/*
 * Drives the game's rules through xUnit cases. Each case first calls Engine.Reset, Menu or Level.
 * It then sets pad, key or axis state, or private fields, and advances with Engine.Frame or
 * Engine.Run before asserting on scene objects. Helpers such as Find, Collect, Key, Axis and Field
 * come in through the static import of Play. Field reads and writes private AstarAI members by
 * name, so renaming nexttime, CurrentWay, RandomPath, lastway or path breaks those cases.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using Xunit;
using XInputDotNetPure;
using static Play;

// The rules the jobs rest on, related cases grouped.
public class RuleTests
{
	[Fact]
	public void AnyPadsPressCountsOnAMenuAndSticksMerge()
	{
		Engine.Reset();
		Host.Register();
		Engine.Joysticks = new[] { "1", "2", "3", "4" };
		for (int i = 0; i < 4; i++) GamePad.Pads[i].IsConnected = true;
		ControlsManager controls = ControlsManager.Instance;
		Engine.Run(0.04f);
		// Presses are spread over pads 0, 2 and 3, so the merged reads only pass if every
		// connected pad feeds them.
		GamePad.Pads[0].Buttons.A = ButtonState.Pressed;
		GamePad.Pads[0].Buttons.B = ButtonState.Pressed;
		GamePad.Pads[2].ThumbSticks.Left.Y = -0.6f;
		GamePad.Pads[3].DPad.Left = ButtonState.Pressed;
		GamePad.Pads[1].DPad.Right = ButtonState.Pressed;
		Engine.Frame();
		Assert.True(controls.GetA_Select());
		Assert.True(controls.GetB_Select());
		Assert.Equal(-0.6f, controls.LS_Y());
		// The merged D-pad reports -1 from pad 3 even though pad 1 holds right, while players[1]
		// still reads its own +1.
		Assert.Equal(-1f, controls.DP_X());
		Assert.Equal(1f, controls.players[1].DP_X());
	}

	[Fact]
	public void KeyboardPlayersUseTheirOwnKeysOrTheJoystickCodesOfTheirIndex()
	{
		Menu();
		ControlsManager controls = ControlsManager.Instance;
		// With no joystick names registered, players map to their own keyboard keys.
		Assert.Equal(KeyCode.N, controls.players[1].input.GetB());
		Assert.Equal(KeyCode.Alpha8, controls.player4.input.GetSelect());
		Assert.Equal(KeyCode.Escape, controls.player4.input.GetB_Select());

		Engine.Reset();
		Host.Register();
		// One registered joystick gives player1 a gamepad and switches the other players to
		// joystick button codes, numbered by their index for some keys.
		Engine.Joysticks = new[] { "pad" };
		controls = ControlsManager.Instance;
		Engine.Frame();
		Assert.NotNull(controls.player1.gamepad);
		Assert.Equal(KeyCode.Joystick2Button0, controls.players[1].input.GetA());
		Assert.Equal(KeyCode.Joystick4Button6, controls.player4.input.GetSelect());
		Assert.Equal(KeyCode.JoystickButton1, controls.player3.input.GetB_Select());
	}

	[Fact]
	public void RumbleWithoutAPadOnlyLogs()
	{
		Menu();
		ControlsManager.Instance.player1.SetRumble(GamePadController.RumbleIntensity.HolyShit);
		Engine.Frame();
		// With no pad attached, the strongest rumble leaves pad 0's vibration at zero on both
		// motors.
		Assert.Equal((0f, 0f), GamePad.Vibration[0]);
	}

	[Fact]
	public void HeartsWaitForEveryEnemysWaypoints()
	{
		LevelController level = Level(setUp: () => GameManager.Instance.levelController.numOfAI = 2);
		Assert.Empty(level.hearts);
		// No hearts exist until waypoints are added; two waypoint lists for two enemies then yield
		// six hearts.
		level.AddWaypoints(level.waypoints.Take(2).ToList());
		level.PopulateHearts();
		Assert.Equal(6, level.totalNumOfHearts);
	}

	[Fact]
	public void ThePortalOpensOnlyPastHalfTheHearts()
	{
		LevelController level = Level();
		Collect(0, 1);
		Assert.Null(Find("Portal"));
		// Two of four hearts is exactly half and keeps the portal shut; with a total of 5, the
		// third heart makes 3 of 5, past half.
		level.hearts.Add(new GameObject("Extra"));
		level.totalNumOfHearts = 5;
		Collect(3);
		Assert.NotNull(Find("Portal"));
	}

	[Theory]
	[InlineData(0f, 0f, -0.5f)]
	[InlineData(90f, 0.5f, 0f)]
	public void ThePortalStandsOnTheOnlyWallOffsetByItsRotation(float angle, float x, float z)
	{
		Level(setUp: () =>
		{
			// Only WallInner stays active, so the portal must be placed against it.
			foreach (string wall in new[] { "WallLeft", "WallRight", "WallTop", "WallBottom" }) Find(wall).SetActive(false);
			Find("WallInner").transform.eulerAngles = new Vector3(0, angle, 0);
		});
		Collect(0, 1, 3);
		Assert.Equal(new Vector3(x, 1.33f, z), Find("Portal").transform.position);
	}

	[Fact]
	public void NoWallsMeansNoPortal()
	{
		LevelController level = Level(setUp: () =>
		{
			// Hearts still count with every Wall-tagged object disabled, but the portal has
			// nowhere to stand.
			foreach (GameObject wall in GameObject.FindGameObjectsWithTag("Wall")) wall.SetActive(false);
		});
		Collect(0, 1, 3);
		Assert.Equal(3, level.numHeartsCollected);
		Assert.Null(Find("Portal"));
	}

	[Fact]
	public void EnemiesChaseFasterWhenClose()
	{
		Level();
		Enemy.position = Player.position + new Vector3(34, 0, 0);
		Engine.Frame();
		Vector3 far = Enemy.position;
		Engine.Run(0.2f);
		float farStep = Vector3.Distance(far, Enemy.position);
		Enemy.position = Player.position + new Vector3(7, 0, 0);
		Engine.Frame();
		Vector3 near = Enemy.position;
		Engine.Run(0.2f);
		// An enemy 7 units away must cover more than 1.3 times the distance it covers from 34
		// units in the same 0.2 seconds.
		Assert.True(Vector3.Distance(near, Enemy.position) > farStep * 1.3f);
	}

	[Fact]
	public void ChaseTargetsLieAroundThePlayerWithinTheWalls()
	{
		Level();
		// The player sits near the -30 corner, so targets must spread west and north yet never
		// cross -30 or lie 15 or more units from the player.
		Player.position = new Vector3(-27, 0, -27);
		Enemy.position = new Vector3(-7, 0, -27);
		Engine.Frame();
		AstarAI enemy = Enemy.GetComponent<AstarAI>();
		List<Vector3> targets = new List<Vector3>();
		for (int i = 0; i < 40; i++)
		{
			// nexttime is zeroed before each call so that every Rangein call produces a new target
			// to sample.
			Field(enemy, "nexttime", 0f);
			enemy.Rangein();
			targets.Add((Vector3)Field(enemy, "targetPosition"));
		}
		Assert.Contains(targets, t => t.x < -27);
		Assert.Contains(targets, t => t.z > -27);
		Assert.All(targets, t => Assert.True(t.x >= -30 && t.z >= -30 && Vector3.Distance(t, Player.position) < 15));
	}

	[Fact]
	public void FailedPathsAreDropped()
	{
		Level();
		AstarAI enemy = Enemy.GetComponent<AstarAI>();
		object path = Field(enemy, "path");
		// An errored path passed to the private callback must leave the stored path object
		// untouched.
		typeof(AstarAI).GetMethod("OnPathComplete", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(enemy, new object[] { new Path { error = true } });
		Assert.Same(path, Field(enemy, "path"));
	}

	[Fact]
	public void WaypointPicksCoverTheListButNeverTheCurrentOrPreviousOne()
	{
		Level();
		AstarAI enemy = Enemy.GetComponent<AstarAI>();
		HashSet<int> random = new HashSet<int>(), next = new HashSet<int>();
		// With CurrentWay 0 and lastway 1, random picks land only on 2 and 3. With lastway 2,
		// NextPath lands only on 1 and 3.
		for (int i = 0; i < 40; i++)
		{
			Field(enemy, "CurrentWay", 0);
			Field(enemy, "lastway", 1);
			enemy.GetRandomPath();
			random.Add((int)Field(enemy, "RandomPath"));
			Field(enemy, "CurrentWay", 0);
			Field(enemy, "RandomPath", 0);
			Field(enemy, "lastway", 2);
			enemy.NextPath();
			next.Add((int)Field(enemy, "RandomPath"));
		}
		Assert.Equal(new[] { 2, 3 }, random.OrderBy(i => i));
		Assert.Equal(new[] { 1, 3 }, next.OrderBy(i => i));
		// When Waypoint2 links only to Waypoint1, NextPath returns 1 even though 1 is lastway.
		Find("Waypoint2").GetComponent<Waypointmanager>().waypoints = new[] { Find("Waypoint1") };
		Field(enemy, "CurrentWay", 2);
		Field(enemy, "RandomPath", 2);
		Field(enemy, "lastway", 1);
		enemy.NextPath();
		Assert.Equal(1, Field(enemy, "RandomPath"));
	}

	[Fact]
	public void AnotherHeartReplacesTheCounter()
	{
		Level();
		Collect(0, 1);
		Engine.Frame();
		Assert.Single(Object.FindObjectsOfType(typeof(NumberOfHearts)));
		// After two hearts, exactly one counter object remains, reading 2/4.
		Assert.Equal("2/4", Text("NumberOfHearts"));
	}

	[Fact]
	public void PulsingLightGoesOutAfterItsDimCycles()
	{
		Engine.Reset();
		PulsingLight light = new GameObject("Light").AddComponent<PulsingLight>();
		light.source = light.gameObject.AddComponent<Light>();
		Engine.Frame();
		light.StopPulsing(3);
		int dims = 0;
		// The loop counts downward crossings of minIntensity and stops after 10 so that a light
		// that never goes out cannot hang the case.
		while (light.source.enabled && dims < 10)
		{
			bool above = light.source.intensity >= light.minIntensity;
			Engine.Frame();
			if (above && light.source.intensity < light.minIntensity) dims++;
		}
		Assert.False(light.source.enabled);
		Assert.InRange(dims, 1, 3);
	}

	[Fact]
	public void QuitComboWorksOnlyOnceQuittingIsAllowed()
	{
		Menu();
		// A right trigger at 0.9 is not enough, and the maze stays loaded; only both triggers at 1
		// with Alpha2 leave it.
		Engine.Axes["LT_1"] = 1f;
		Engine.Axes["RT_1"] = 0.9f;
		Key(KeyCode.Return);
		Key(KeyCode.Alpha2);
		Engine.Frame();
		Assert.NotNull(Find("maze"));
		Engine.Axes["RT_1"] = 1f;
		Key(KeyCode.Alpha2);
		Engine.Frame();
		Assert.Null(Find("maze"));
		Key(KeyCode.Alpha2);
		Engine.Frame();
		// A further Alpha2 press must leave exactly one MenuController.
		Assert.Single(GameObject.FindObjectsOfType(typeof(MenuController)));
	}

	[Fact]
	public void MenuNavigationMovesOncePerPushWithinTheButtons()
	{
		Menu();
		MenuNavigation nav = Find("Menu").GetComponent<MenuNavigation>();
		// Pushing up at the top stays at 0, a -0.4 tilt does not move, and four D-pad downs stop
		// at the last index, 3.
		Axis("LS_Y_1", 1f, 0.2f);
		Assert.Equal(0, nav.buttonPosition);
		Axis("LS_Y_1", -1f, 0.2f);
		Assert.Equal(1, nav.buttonPosition);
		Axis("LS_Y_1", -0.4f);
		Assert.Equal(1, nav.buttonPosition);
		for (int i = 0; i < 4; i++) Axis("DP_Y_1", -1f);
		Assert.Equal(3, nav.buttonPosition);
	}

	[Fact]
	public void EndScreenOkReturnsToTheMenuWithoutItsIntroAndNewGameStartsOver()
	{
		Level();
		Caught();
		Engine.Run(2.5f);
		// After being caught, waiting 2.5 seconds, then down and Return lands on the title screen.
		Axis("LS_Y_1", -1f);
		Key(KeyCode.Return);
		Engine.Frame();
		Assert.NotNull(Find("TitleScreen"));

		Level("maze2");
		Collect(0, 1, 3);
		EnterPortal();
		Engine.Run(2.5f);
		Key(KeyCode.Return);
		Assert.NotNull(Find("maze"));
		// After a win, Return reloads the maze with victory cleared.
		Assert.False(GameManager.Instance.victory);
	}

	[Fact]
	public void SoundVolumesStayWithinZeroAndOne()
	{
		Engine.Reset();
		SoundManager sounds = SoundManager.Instance;
		sounds.PlayWithVolume("Layer2", 0.98f, true);
		// A fade from 0.98 by 0.05 clamps to 1, and a fade from 0.02 down by 0.05 clamps to 0.
		sounds.FadeIn("Layer2", 0.05f);
		Assert.Equal(1f, Sound("Layer2").volume);
		sounds.PlayWithVolume("Layer2", 0.02f, true);
		sounds.FadeOut("Layer2", 0.05f);
		Assert.Equal(0f, Sound("Layer2").volume);
	}
}
