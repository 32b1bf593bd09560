/*
 * Exercises the game end to end through the Play helpers. Each test starts from Engine.Reset,
 * directly or through Menu or Level, then advances simulated time with Engine.Frame and Engine.Run
 * and feeds input through keys, axes, mouse clicks and the GamePad arrays. Results are read back
 * by object name with GameObject.Find, which skips inactive objects, so a hidden or unactivated
 * object counts as absent. Parallel runs are turned off for the assembly because Engine and
 * GamePad keep their state in static members that every test changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using XInputDotNetPure;
using static Play;

// One test a job of the game, each through the scenes as the start builds them.
public class JobTests
{
	[Fact]
	public void MainMenuFadesTheLogoThenShowsTheTitleScreen()
	{
		// With the intro kept, the logo is still over half opaque at 2.5 seconds and there is no
		// title screen yet; after 4.5 seconds more the text has faded to zero and the title
		// screen, music, pulse and A-button action are in place.
		Menu(skipIntro: false);
		MenuController menu = Find("Menu").GetComponent<MenuController>();
		Engine.Run(2.5f);
		Assert.True(menu.logo.color.a > 0.5f);
		Assert.Null(Find("TitleScreen"));
		Engine.Run(4.5f);
		Assert.Equal(0f, menu.logoText.color.a);
		Assert.NotNull(Find("TitleScreen"));
		Assert.True(Sound("PulseHunter").isPlaying);
		Assert.True(menu.pulse.transform.localScale.x > 0);
		Assert.Equal("Play", menu.aButton.methodToInvoke);

		// Menu resets the engine, so this run starts fresh, and with skipMenuIntro set the title
		// screen is there after Menu's first 0.04 seconds.
		Menu(skipIntro: true);
		Assert.NotNull(Find("TitleScreen"));
	}

	[Fact]
	public void MenuNavigationMovesTheHighlightAndAChooses()
	{
		Menu();
		MenuNavigation nav = Find("Menu").GetComponent<MenuNavigation>();
		// The test expects one downward push on the stick axis and one on the D-pad axis to end on
		// position 2, with the highlight over CreditsButton and A bound to Credits.
		Axis("LS_Y_1", -1f);
		Axis("DP_Y_1", -1f);
		Assert.Equal(2, nav.buttonPosition);
		Assert.Equal(Find("CreditsButton").transform.position, nav.buttonHighlight.position);
		Assert.Equal("Credits", Find("AButton").GetComponent<UIButton>().methodToInvoke);
		Find("AButton").GetComponent<UIButton>().Press();
		Assert.NotNull(Find("Credits_Panel"));
	}

	[Fact]
	public void ControlsPanelComesInAndBReturns()
	{
		Menu();
		Axis("LS_Y_1", -1f);
		// After one step down, Return and one more frame, the controls panel is up. In this
		// keyboard-only run it shows OtherText and not DeviceText, and Escape goes back to the
		// title screen.
		Key(KeyCode.Return);
		Engine.Frame();
		Assert.NotNull(Find("Controls_Panel"));
		Assert.NotNull(Find("OtherText"));
		Assert.Null(Find("DeviceText"));
		Key(KeyCode.Escape);
		Assert.Null(Find("Controls_Panel"));
		Assert.NotNull(Find("TitleScreen"));
	}

	[Fact]
	public void CreditsPanelScrollsItsTenContainersAndBResetsIt()
	{
		Menu();
		Axis("LS_Y_1", -1f);
		Axis("LS_Y_1", -1f);
		Key(KeyCode.Return);
		// One second after opening credits, the version line is in Host.Show's output, all ten
		// containers exist and the list has scrolled.
		Engine.Run(1f);
		Assert.Contains("Version: v1.1.0", Host.Show());
		UIScrollList list = Find("Credits_Panel").GetComponent<UIScrollList>();
		Assert.Equal(10, list.Count);
		Assert.True(list.ScrollPosition > 0);
		Find("BButton").GetComponent<UIButton>().Press();
		// Pressing B must set the scroll back to exactly zero before the title screen returns.
		Assert.Equal(0f, list.ScrollPosition);
		Assert.NotNull(Find("TitleScreen"));
		// A second visit scrolls again.
		Key(KeyCode.Return);
		Engine.Run(1f);
		Assert.True(list.ScrollPosition > 0);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		Menu();
		for (int i = 0; i < 3; i++) Axis("LS_Y_1", -1f);
		Key(KeyCode.Return);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PlayLoadsTheFirstMazeInPlaceOfTheMenu()
	{
		Menu();
		Key(KeyCode.Return);
		// The host's level list must begin with maze, the menu music must be stopped and quitting
		// must be enabled.
		Assert.StartsWith("levels: maze" + System.Environment.NewLine, Host.Show());
		Assert.False(Sound("PulseHunter").isPlaying);
		Assert.True(GameManager.Instance.canQuit);
	}

	[Fact]
	public void LevelSetUpPlacesAHeartAtEachWaypointAndStartsTheMusic()
	{
		LevelController level = Level();
		// Level has already run one frame after Play, so the hearts are placed: four of them,
		// parented to the level, the first at (-20, 0.1, -20), Layer1 at full volume and the other
		// layers playing silently.
		Assert.Equal(4, level.totalNumOfHearts);
		Assert.All(level.hearts, h => Assert.Same(level.transform, h.transform.parent));
		Assert.Equal(new Vector3(-20, 0.1f, -20), level.hearts[0].transform.position);
		Assert.Equal(1f, Sound("Layer1").volume);
		Assert.All(new[] { "Layer2", "Layer3", "Layer4" }, s => Assert.True(Sound(s).isPlaying && Sound(s).volume == 0));
	}

	[Fact]
	public void MovingTheStickMovesThePlayerAndTheArrowsTurnTheLight()
	{
		Level();
		// Full right for one second puts the player near x = -8, and a 0.15 push for another
		// second must leave it in the same range; the camera's local x follows the player and the
		// right arrow turns the light to yaw 90.
		Axis("LS_X_1", 1f, 1f);
		Assert.InRange(Player.position.x, -8.3f, -7.7f);
		Axis("LS_X_1", 0.15f, 1f);
		Assert.InRange(Player.position.x, -8.3f, -7.7f);
		Assert.Equal(Player.position.x, Find("Camera").transform.localPosition.x);
		Key(KeyCode.RightArrow);
		Assert.Equal(90f, Find("PlayerLight").transform.eulerAngles.y);
	}

	[Fact]
	public void HeartsCountUpAndOpenThePortal()
	{
		LevelController level = Level();
		// Holding up for 0.4 seconds reaches the first heart, which brings the count to 1, removes
		// Heart_0, makes the private totalpoints read 500 through reflection and shows 1/4 until
		// the counter goes within 3.5 seconds.
		Axis("LS_Y_1", 1f, 0.4f);
		Assert.Equal(1, level.numHeartsCollected);
		Assert.Null(Find("Heart_0"));
		Assert.Equal(500, Field(GameManager.Instance.win, "totalpoints"));
		Assert.Equal("1/4", Text("NumberOfHearts"));
		Engine.Run(3.5f);
		Assert.Null(Find("NumberOfHearts"));
		Collect(1);
		// With two of four hearts there is still no Portal. After the third, one frame enables the
		// exit camera and five seconds later both camera and light are off.
		Assert.Null(Find("Portal"));
		Collect(3);
		PortalExit exit = Find("PortalExit").GetComponent<PortalExit>();
		Engine.Frame();
		Assert.True(exit.pCamera.enabled);
		Engine.Run(5f);
		Assert.False(exit.pCamera.enabled);
		Assert.False(exit.pLight.source.enabled);
	}

	[Fact]
	public void TeleportersSendThePlayerAcross()
	{
		Level();
		// The player is placed at x = -26.5 and pushed further left for 0.1 seconds and must land
		// near +26, and the mirrored case must land near -26.
		Player.position = new Vector3(-26.5f, 0, 10);
		Axis("LS_X_1", -1f, 0.1f);
		Assert.InRange(Player.position.x, 25f, 27f);
		Player.position = new Vector3(26.5f, 0, 10);
		Axis("LS_X_1", 1f, 0.1f);
		Assert.InRange(Player.position.x, -27f, -25f);
	}

	[Fact]
	public void EnemiesPatrolThenChaseThePlayer()
	{
		Level();
		AstarAI enemy = Enemy.GetComponent<AstarAI>();
		Engine.Run(1f);
		Assert.False(enemy.inrange);
		// For the first second the enemy is out of range and more than 5 units from (25, 0, 25);
		// placed 20 units from the player, it must be in range and under 17 units away half a
		// second later.
		Assert.True(Vector3.Distance(Enemy.position, new Vector3(25, 0, 25)) > 5);
		Enemy.position = Player.position + new Vector3(20, 0, 0);
		Engine.Run(0.5f);
		Assert.True(enemy.inrange);
		Assert.True(Vector3.Distance(Enemy.position, Player.position) < 17);
	}

	[Theory]
	[InlineData(10f, 0.5f, ControllerRumble.Intensity.HolyShit, "Layer4")]
	[InlineData(20f, 0.38f, ControllerRumble.Intensity.High, "Layer3")]
	[InlineData(30f, 0.25f, ControllerRumble.Intensity.Med, "Layer2")]
	[InlineData(37f, 0.1f, ControllerRumble.Intensity.Low, null)]
	public void HeartbeatFollowsTheNearestEnemy(float distance, float pulse, ControllerRumble.Intensity rumble, string layer)
	{
		Level();
		// Each row places the enemy straight ahead at the given distance and expects that pulse
		// speed, rumble level and at most one audible extra layer; at 37 units none is audible.
		Enemy.position = Player.position + new Vector3(0, 0, distance);
		Engine.Run(0.06f);
		Assert.Equal(pulse, Player.GetComponent<MoveAround>().pulse.speed);
		Assert.Equal(rumble, GameManager.Instance.rumble.intense);
		foreach (string s in new[] { "Layer2", "Layer3", "Layer4" })
		{
			Assert.Equal(s == layer, Sound(s).volume > 0);
		}
	}

	[Fact]
	public void CaughtSavesTheScoreAndLoadsTheEndScreen()
	{
		Level();
		Collect(0);
		float start = (float)Field(GameManager.Instance.win, "startTime");
		GameObject second = new GameObject("Enemy2");
		// A second robot two units away joins the win object's list before Caught moves the first
		// enemy beside the player and runs two frames.
		GameManager.Instance.win.robot = new[] { Enemy.gameObject, second };
		second.transform.position = Player.position + new Vector3(0, 0, 2);
		Caught();
		// The score is 500 for the heart plus FloorToInt(500 / (1 + elapsed) * 10), where elapsed
		// is Time.time - 0.02 - startTime; elapsed 4 gives 500 + 1000 = 1500.
		Assert.Equal(500 + Mathf.FloorToInt(500 / (1 + Time.time - 0.02f - start) * 10), PlayerPrefs.GetInt("mazeScore"));
		Assert.Equal("maze", PlayerPrefs.GetString("LastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("maze-Hearts-Collected"));
		Assert.Equal(4, PlayerPrefs.GetInt("maze-Hearts-Total"));
		Assert.Null(Find("_UICamera"));
		Assert.StartsWith("levels: End" + System.Environment.NewLine, Host.Show());
	}

	[Fact]
	public void PortalShowsTheResultsAndANextLevel()
	{
		Level();
		// Over 1.1 seconds after the portal the player's velocity stays zero and the enemy does
		// not move. The results show 3/4 and the saved mazeScore, NextButton appears only 0.5
		// seconds later, and Return loads maze2.
		Collect(0, 1, 3);
		EnterPortal();
		Vector3 enemyAt = Enemy.position;
		Engine.Run(1.1f);
		Assert.Equal(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);
		Assert.Equal(enemyAt, Enemy.position);
		Assert.Equal("3/4", Text("Hearts"));
		Assert.Equal(PlayerPrefs.GetInt("mazeScore").ToString(), Text("Score"));
		Assert.Null(Find("NextButton"));
		Engine.Run(0.5f);
		Assert.NotNull(Find("NextButton"));
		Key(KeyCode.Return);
		Assert.StartsWith("levels: maze2" + System.Environment.NewLine, Host.Show());
	}

	[Fact]
	public void LastLevelPortalLeadsToVictory()
	{
		// Level first swaps in maze2 through LoadAndDelete. Finishing it shows VICTORY and a New
		// Game label, and maze2 is no longer found.
		Level("maze2");
		Collect(0, 1, 3);
		EnterPortal();
		Engine.Frame();
		Assert.Equal("VICTORY", Text("Title"));
		Assert.Equal("New Game", Find("End").GetComponent<EndScreen>().retryText.Text);
		Assert.Null(Find("maze2"));
	}

	[Fact]
	public void EndScreenRevealsItsContentsThenRetryReloadsTheLevel()
	{
		Level();
		Caught();
		// Counted from being caught, Score appears by 0.8 seconds, Hearts reading 0/4 by 1.3,
		// OKButton by 1.8 and RetryButton by 2.3, and then Return reloads maze.
		Engine.Run(0.3f);
		Assert.Null(Find("Score"));
		Engine.Run(0.5f);
		Assert.NotNull(Find("Score"));
		Assert.Null(Find("Hearts"));
		Engine.Run(0.5f);
		Assert.Equal("0/4", Text("Hearts"));
		Assert.Null(Find("OKButton"));
		Engine.Run(0.5f);
		Assert.NotNull(Find("OKButton"));
		Assert.Null(Find("RetryButton"));
		Engine.Run(0.5f);
		Assert.NotNull(Find("RetryButton"));
		Key(KeyCode.Return);
		Assert.StartsWith("levels: maze" + System.Environment.NewLine, Host.Show());
	}

	[Fact]
	public void TriggersAndSelectQuitToTheMenu()
	{
		Level();
		// The trigger axes are set directly and never zeroed, so both stay held through Alpha2 and
		// the extra frame.
		Engine.Axes["LT_1"] = 1f;
		Engine.Axes["RT_1"] = 1f;
		Key(KeyCode.Alpha2);
		Engine.Frame();
		Assert.StartsWith("levels: Menu" + System.Environment.NewLine, Host.Show());
		Assert.Equal(ControllerRumble.Intensity.STOP, GameManager.Instance.rumble.intense);
	}

	[Fact]
	public void EachPlayerReadsItsOwnKeysAndPadPressesCountOnce()
	{
		Menu();
		ControlsManager controls = ControlsManager.Instance;
		// B counts as A for the second player only. LS_X_3 reaches controls.LS_X but not player1's
		// LS_X.
		Key(KeyCode.B);
		Assert.True(controls.players[1].GetA());
		Assert.False(controls.players[0].GetA());
		Engine.Axes["LS_X_3"] = 0.7f;
		Assert.Equal(0.7f, controls.LS_X());
		Assert.Equal(0f, controls.player1.LS_X());
		// EmergencyMouse stays false before each of ten frames with button 1 clicked and turns
		// true after the tenth; one click of button 2 clears it.
		for (int i = 0; i < 10; i++)
		{
			Assert.False(controls.EmergencyMouse());
			Engine.Click(1);
			Engine.Frame();
		}
		Assert.True(controls.EmergencyMouse());
		Engine.Click(2);
		Engine.Frame();
		Assert.False(controls.EmergencyMouse());

		Menu(pad: true);
		// Pads[0] keeps X pressed on both frames, yet GetX reads true on the first frame only.
		GamePad.Pads[0].Buttons.X = ButtonState.Pressed;
		Engine.Frame();
		Assert.True(ControlsManager.Instance.player1.GetX());
		Engine.Frame();
		Assert.False(ControlsManager.Instance.player1.GetX());
	}

	[Fact]
	public void PadRumblesForAQuarterSecondAndBeatsWithTheHeart()
	{
		// No scene is loaded here, only the host and a plugged pad. High rumble sends 0.85 to both
		// motors on the next frame and must be off 0.26 seconds later.
		Engine.Reset();
		Host.Register();
		GamePad.Pads[0].IsConnected = true;
		Engine.Joysticks = new[] { "pad" };
		ControlsManager controls = ControlsManager.Instance;
		Engine.Run(0.04f);
		controls.player1.SetRumble(GamePadController.RumbleIntensity.High);
		Engine.Frame();
		Assert.Equal((0.85f, 0.85f), GamePad.Vibration[0]);
		Engine.Run(0.26f);
		Assert.Equal((0f, 0f), GamePad.Vibration[0]);

		Level(pad: true);
		var felt = Enumerable.Range(0, 80).Select(i => { Engine.Frame(); return GamePad.Vibration[0]; }).ToList();
		// IndexOf finds first occurrences, so a right-only 0.3 pulse must come before the first
		// left-only one within the 80 frames.
		int right = felt.IndexOf((0f, 0.3f)), left = felt.IndexOf((0.3f, 0f));
		Assert.True(right >= 0 && left > right);
	}

	[Fact]
	public void WaypointPatrolFollowsItsTransforms()
	{
		Engine.Reset();
		Transform[] points = { new GameObject("P0").transform, new GameObject("P1").transform };
		points[0].position = new Vector3(10, 0, 0);
		points[1].position = new Vector3(10, 0, 10);
		Waypoint[] bots = new Waypoint[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject bot = new GameObject("Bot");
			bot.AddComponent<Rigidbody>();
			bots[i] = bot.AddComponent<Waypoint>();
			bots[i].waypoint = points;
			bots[i].loop = i == 0;
		}
		// Bots start at the origin, so LookAt toward (10, 0, 0) gives Atan2(10, 0) = 90 degrees of
		// yaw. After 1.5 seconds more the non-looping bot rests within a unit of the last point
		// with zero velocity, and the looping one is farther off.
		Engine.Run(0.2f);
		Assert.Equal(90f, bots[0].transform.eulerAngles.y);
		Engine.Run(1.5f);
		Assert.True(Vector3.Distance(bots[1].transform.position, points[1].position) < 1);
		Assert.Equal(Vector3.zero, bots[1].rigidbody.velocity);
		Assert.True(Vector3.Distance(bots[0].transform.position, points[1].position) > 1);
	}

	[Fact]
	public void ReferenceHelpersGetUniqueGuids()
	{
		Engine.Reset();
		UnityReferenceHelper first = new GameObject("First").AddComponent<UnityReferenceHelper>();
		Assert.False(string.IsNullOrEmpty(first.GetGUID()));
		UnityReferenceHelper copy = null;
		// Building inside Engine.Build and copying the first helper's guid by reflection imitates
		// an instantiated copy, which must still end up with its own GUID.
		Engine.Build(() =>
		{
			copy = new GameObject("Copy").AddComponent<UnityReferenceHelper>();
			Field(copy, "guid", first.GetGUID());
		});
		Assert.NotEqual(first.GetGUID(), copy.GetGUID());
	}
}
