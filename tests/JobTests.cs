// The game's jobs, through the example's scenes as a player works them: load, tap, run frames, read.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. It re-registers
	/// the scenes, clears every saved preference and restores full volume, which the mute test sets
	/// to zero. Each test therefore starts with no saved level, no unlocked levels and SteerID
	/// unset.
	/// </summary>
	public JobTests()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		AudioListener.volume = 1;
	}

	/// <summary>
	/// LoadScene only records the index as pending. The Engine.Step call lets the load happen
	/// before the test looks up any object of the new scene.
	/// </summary>
	static void Load(int index)
	{
		SceneManager.LoadScene(index);
		Engine.Step();
	}

	/// <summary>
	/// Commands run in the order given. Each one is passed to Program.Do, for example "tap Play",
	/// "wait 0.5", "move Car 5 0 -30" or "complete".
	/// </summary>
	static void Do(params string[] lines) { foreach (var line in lines) Program.Do(line); }
	/// <summary>
	/// The invariant culture keeps the decimal point a dot on any machine. The position (5, 0, -30)
	/// becomes "move Car 5 0 -30".
	/// </summary>
	static void Move(string name, Vector3 p) { Do(FormattableString.Invariant($"move {name} {p.x} {p.y} {p.z}")); }
	static GameObject Find(string name) { return Program.Find(name); }
	static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	static bool Active(string name) { return Find(name).activeInHierarchy; }
	static string Scene { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>
	/// Console.Out is swapped for a StringWriter to capture what the action prints. The finally
	/// block restores it even when the action throws, so later output is not swallowed.
	/// </summary>
	static string Output(Action action)
	{
		var old = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	/// <summary>
	/// Binding port 0 lets the system pick a free port. The listener is stopped before returning,
	/// so the caller can bind the port itself or use it as an address where nothing listens.
	/// </summary>
	static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// A loopback server on a free port that answers one request; WWW_BASE_URL points at it.
	static HttpListener Server()
	{
		var url = "http://127.0.0.1:" + FreePort() + "/";
		var server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		// The response is closed with the default 200 status, which the WWW stub treats as
		// success. With OnlyOnRanToCompletion, the continuation does not run, and so does not read
		// Result, when the listener is closed before any request arrives.
		server.GetContextAsync().ContinueWith(c => c.Result.Response.Close(), TaskContinuationOptions.OnlyOnRanToCompletion);
		Environment.SetEnvironmentVariable("WWW_BASE_URL", url);
		return server;
	}

	[Fact]
	public void TitlePlayOpensTheNextPart()
	{
		// Build index 1 is Level 1, which opens with its title shown and menuopen set. Tapping
		// Play must clear both and show the task info.
		Load(1);
		Assert.True(MainCamera5.menuopen);
		Do("tap Play", "wait 0.5");
		Assert.False(Active("Title"));
		Assert.True(Active("Task Info"));
		Assert.False(MainCamera5.menuopen);
	}

	[Fact]
	public void MainMenuPlayLoadsFreeModeAndContinueTheSavedLevel()
	{
		Load(0);
		Do("tap Play", "wait 1");
		Assert.Equal("Free Mode", Scene);
		// A SavedLevel of 3 makes Continue load the scene named "Level 3".
		PlayerPrefs.SetInt("SavedLevel", 3);
		Load(0);
		Do("tap Continue", "wait 1");
		Assert.Equal("Level 3", Scene);
	}

	[Fact]
	public void MainMenuSettingsAndBackSlideTheCamera()
	{
		Load(0);
		Do("tap Settings", "wait 1");
		// Assert.Equal on Vector3 goes through the stub's Equals, which counts points closer than
		// 1e-5 as equal. After 1 second the camera is still moving; after 2.5 seconds it has
		// arrived.
		Assert.NotEqual(Find("Settings Menu Pos").transform.position, Scenes.ui.transform.position);
		Do("wait 1.5");
		Assert.Equal(Find("Settings Menu Pos").transform.position, Scenes.ui.transform.position);
		Do("tap Back", "wait 2.5");
		Assert.Equal(Find("Main Menu Pos").transform.position, Scenes.ui.transform.position);
	}

	[Fact]
	public void MainMenuStartsTheAdNetworksOpensTheLinksAndQuits()
	{
		var output = Output(() =>
		{
			Load(0);
			Do("tap Facebook", "tap Twitter", "tap Rate", "tap Quit");
		});
		Assert.Contains("ad networks started", output);
		Assert.Contains("Open URL: https://social.example/", output);
		Assert.Contains("Open URL: https://microblog.example/", output);
		Assert.Contains("Open URL: https://store.example/", output);
		// All four taps run in the one captured action, so the ad network start and the three
		// opened links appear in the same output.
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void ContinueWithoutASavedLevelGetsTheNewTextureAndLoadsNothing()
	{
		Load(0);
		// Preferences were cleared, so no level is saved. Continue then shows the "New Continue"
		// texture, and tapping it stays on Main Menu.
		Assert.Equal("New Continue", Get<Renderer>("Continue").material.mainTexture.name);
		Do("tap Continue", "wait 1");
		Assert.Equal("Main Menu", Scene);
	}

	[Fact]
	public void SettingsInALevelTicksOneSteeringModeHidesTheControlsAndGoesBackToThePauseMenu()
	{
		Load(1);
		// SteerID is unset here, so mode 0 is the one shown at first. After Back, the controls
		// that match the newly stored SteerID of 2 are shown.
		Assert.True(Active("Controls 0"));
		Do("tap Pause", "tap Settings", "wait 0.5");
		Assert.False(Active("Controls 0"));
		Assert.True(Active("Tick 0"));
		Do("tap Steer 2");
		Assert.Equal(2, PlayerPrefs.GetInt("SteerID", 0));
		Assert.True(Active("Tick 2"));
		Assert.False(Active("Tick 0"));
		Do("tap Back", "wait 0.5");
		Assert.True(Active("Pause Menu"));
		Assert.False(Active("Settings Menu"));
		Assert.True(Active("Controls 2"));
	}

	[Fact]
	public void SettingsInFreeModeHidesAndShowsTheControlsThroughTheTask()
	{
		PlayerPrefs.SetInt("SteerID", 1);
		Load(13);
		// The test switches Controls 1 on itself, so the hiding by Settings and the showing by
		// Back can both be seen.
		Find("Controls 1").SetActive(true);
		Do("tap Pause", "tap Settings", "wait 0.5");
		Assert.False(Active("Controls 1"));
		Do("tap Back", "wait 0.5");
		Assert.True(Active("Controls 1"));
	}

	[Fact]
	public void MuteTogglesTheVolumeBetweenOneAndZero()
	{
		Load(0);
		// Waiting 2.5 seconds lets the camera reach the settings menu before Mute is tapped. Tick
		// 4 is shown only while the volume is 0.
		Do("tap Settings", "wait 2.5", "tap Mute");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Active("Tick 4"));
		Do("tap Mute");
		Assert.Equal(1, AudioListener.volume);
		Assert.False(Active("Tick 4"));
	}

	[Fact]
	public void TutorialsLastNextStartsTheFreeModeGame()
	{
		PlayerPrefs.SetInt("SteerID", 3);
		Load(13);
		Do("tap Play", "wait 0.5");
		// Three Next taps move from Screen 1 to Screen 4. The fourth tap closes the tutorial and
		// shows the controls for SteerID 3. Pausing then makes the car kinematic, which shows that
		// the game has started.
		for (int i = 0; i < 3; i++) Do("tap Next", "wait 0.5");
		Assert.False(Active("Screen 1"));
		Assert.True(Active("Screen 4"));
		Do("tap Next", "wait 0.5");
		Assert.False(Active("Tutorial"));
		Assert.True(Active("Controls 3"));
		Do("tap Pause");
		Assert.True(Get<Rigidbody>("Car").isKinematic);
	}

	[Fact]
	public void PauseStopsTheCarsAndTakesTheTaskMessage()
	{
		Load(1);
		Do("tap Play", "wait 0.5", "tap Pause");
		Assert.True(Active("Pause Menu"));
		Assert.False(Active("Pause"));
		Assert.False(Active("AI Cars"));
		Assert.True(Get<Rigidbody>("Car").isKinematic);
		Assert.False(Active("Task Info"));
		Assert.True(Active("Task Message"));
		// Pausing moves Task Message under Pause Menu, so it shows with that menu while Task Info
		// is hidden.
		Assert.Equal(Find("Pause Menu").transform, Find("Task Message").transform.parent);
	}

	[Fact]
	public void PauseMenuResumesAndLeavesSavingTheLevel()
	{
		Load(2);
		Do("tap Pause", "tap Resume", "wait 0.5");
		Assert.True(Active("Pause"));
		Assert.True(Active("AI Cars"));
		Assert.False(Active("Pause Menu"));
		Assert.False(Get<Rigidbody>("Car").isKinematic);
		Do("tap Pause", "tap Home", "wait 0.5");
		Assert.Equal("Main Menu", Scene);
		// Home from build index 2 saves 2 as SavedLevel. Free Mode from index 3 saves 3, so
		// leaving a level by either button records the level that was left.
		Assert.Equal(2, PlayerPrefs.GetInt("SavedLevel", 0));
		Load(3);
		Do("tap Pause", "tap Free Mode", "wait 0.5");
		Assert.Equal("Free Mode", Scene);
		Assert.Equal(3, PlayerPrefs.GetInt("SavedLevel", 0));
	}

	[Fact]
	public void RestartLevelWritesZeroUnderTheScenesName()
	{
		// The level's score is set first so the test can see Restart Level overwrite it. The 0 is
		// written under the key "Level 4", the scene's name.
		PlayerPrefs.SetInt("Level 4", 20);
		Load(4);
		Do("tap Pause", "tap Restart Level", "wait 0.5");
		Assert.Equal("Level 4", Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("Level 4", -1));
	}

	[Fact]
	public void FreeModeKeepsTheCarsPlaceUnlessRestarted()
	{
		Load(13);
		Do("move Car 5 0 -30", "tap Pause", "tap Home", "wait 0.5");
		// Home from Free Mode writes Restart as 0 and the car's X as 5. Playing again puts the car
		// back at (5, 0, -30). Restart writes 1 and puts the car at (0, 0, -25) instead.
		Assert.Equal(0, PlayerPrefs.GetInt("Restart", -1));
		Assert.Equal(5, PlayerPrefs.GetFloat("CarPosX"));
		Do("tap Play", "wait 1");
		Assert.Equal("Free Mode", Scene);
		Assert.Equal(new Vector3(5, 0, -30), Find("Car").transform.position);
		Do("tap Pause", "tap Restart", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("Restart", 0));
		Assert.Equal(new Vector3(0, 0, -25), Find("Car").transform.position);
	}

	[Fact]
	public void ModeButtonOpensTheModeMenuAndTheCarGoesAgainWhenItCloses()
	{
		Load(13);
		Do("tap Mode", "wait 0.5");
		Assert.True(Active("Mode Menu"));
		Assert.False(Active("Mode"));
		Assert.True(Get<Rigidbody>("Car").isKinematic);
		Do("tap Close", "wait 0.5");
		Assert.True(Active("Mode"));
		Assert.False(Active("Mode Menu"));
		Assert.False(Get<Rigidbody>("Car").isKinematic);
	}

	[Fact]
	public void AnUnlockedLevelIconSavesThePositionAndLoadsItsLevel()
	{
		Load(13);
		Do("move Car 3 0 -30", "tap Mode", "wait 0.5", "tap Level 1", "wait 0.5");
		Assert.Equal("Level 1", Scene);
		Assert.Equal(3, PlayerPrefs.GetFloat("CarPosX"));
	}

	[Fact]
	public void LevelIconsFollowTheProgress()
	{
		Load(13);
		Do("tap Mode", "wait 0.5");
		// With no progress saved, only Level 1 is unlocked and the count is 0 of 12. After Level 1
		// = 20, Level 2 = 0 and Level 2DoneOnce = 1, both levels show as completed and the count
		// reads 2 of 12. Level 3 then becomes "watchads" and Level 4 stays locked and "Untagged".
		// The menu is closed and reopened before the new state is checked.
		Assert.Equal("unlocked", Find("Level 1").tag);
		Assert.False(Active("Locked 1"));
		Assert.True(Active("Locked 2"));
		Assert.Equal("Progress : 0 / 12", Get<TextMesh>("Progress").text);
		PlayerPrefs.SetInt("Level 1", 20);
		PlayerPrefs.SetInt("Level 2", 0);
		PlayerPrefs.SetInt("Level 2DoneOnce", 1);
		Do("tap Close", "wait 0.5", "tap Mode", "wait 0.5");
		Assert.True(Active("Completed 1"));
		Assert.True(Active("Completed 2"));
		Assert.Equal("watchads", Find("Level 3").tag);
		Assert.True(Active("Ads 3"));
		Assert.True(Active("Locked 4"));
		Assert.Equal("Untagged", Find("Level 4").tag);
		Assert.Equal("Progress : 2 / 12", Get<TextMesh>("Progress").text);
		Do("tap Level 3");
		Assert.True(Active("Ads Menu"));
	}

	[Fact]
	public void WatchingAnAdUnlocksTheLevelForTheModeMenu()
	{
		PlayerPrefs.SetInt("Level 1", 20);
		// The request is made inside the using block, which disposes the server before the
		// asserts. A finished ad unlocks Level 2, writes its key and saves 2 as SavedLevel.
		using (Server())
		{
			Load(13);
			Do("tap Mode", "wait 0.5", "tap Level 2", "tap Watch", "wait 0.1");
		}
		Assert.False(Active("Ads Menu"));
		Assert.Equal("unlocked", Find("Level 2").tag);
		Assert.False(Active("Ads 2"));
		Assert.True(PlayerPrefs.HasKey("Level 2"));
		Assert.Equal(2, PlayerPrefs.GetInt("SavedLevel", 0));
	}

	[Fact]
	public void WatchingAnAdUnlocksTheNextLevelForLevelComplete()
	{
		// Preferences were cleared, so Level 2 has no key. Its Next Level button therefore asks
		// for an ad first, and after the ad the same button loads Level 2.
		using (Server())
		{
			Load(1);
			Do("complete", "tap Next Level", "tap Watch", "wait 0.1");
		}
		Assert.False(Active("Ads Menu"));
		Assert.True(PlayerPrefs.HasKey("Level 2"));
		Assert.Equal(2, PlayerPrefs.GetInt("SavedLevel", 0));
		Do("tap Next Level", "wait 0.5");
		Assert.Equal("Level 2", Scene);
	}

	[Fact]
	public void OfflineTheAdsMenuShowsTheErrorSignAndItsCloseGivesTheMenuBack()
	{
		// Nothing listens on this port, so the WWW request fails and No Connection shows. While
		// the sign is up, Close Ads leaves the ads menu open; Close Error must come first.
		Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:" + FreePort());
		PlayerPrefs.SetInt("Level 1", 20);
		Load(13);
		Do("tap Mode", "wait 0.5", "tap Level 2", "tap Watch", "wait 0.1");
		Assert.True(Active("No Connection"));
		Assert.Equal("watchads", Find("Level 2").tag);
		Do("tap Close Ads");
		Assert.True(Active("Ads Menu"));
		Do("tap Close Error", "tap Close Ads");
		Assert.False(Active("No Connection"));
		Assert.False(Active("Ads Menu"));
	}

	[Fact]
	public void OnlyAFinishedAdUnlocks()
	{
		PlayerPrefs.SetInt("Level 1", 20);
		Load(13);
		Do("tap Mode", "wait 0.5", "tap Level 2");
		var ads = Get<ShowAdsMenu5>("Ads Menu");
		// AdsResult is called directly. Skipped and Failed both show No Connection and keep the
		// "watchads" tag. The sign is hidden between the calls so that the second showing can be
		// seen. Only Finished unlocks the level and closes the menu.
		ads.AdsResult(ShowResult.Skipped);
		Assert.True(Active("No Connection"));
		Find("No Connection").SetActive(false);
		ads.AdsResult(ShowResult.Failed);
		Assert.True(Active("No Connection"));
		Assert.Equal("watchads", Find("Level 2").tag);
		ads.AdsResult(ShowResult.Finished);
		Assert.Equal("unlocked", Find("Level 2").tag);
		Assert.False(Active("Ads Menu"));
	}

	[Fact]
	public void LevelCompleteRecordsTheLevelAsksForAnAdForTheNextAndGoesHome()
	{
		Load(1);
		Do("complete");
		// Completing Level 1 writes 20 under its name and 1 under "Level 1DoneOnce". Level 2 has
		// no key yet, so Next Level opens the ads menu.
		Assert.Equal(20, PlayerPrefs.GetInt("Level 1", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("Level 1DoneOnce", 0));
		Assert.True(MainCamera5.menuopen);
		Do("tap Next Level");
		Assert.True(Active("Ads Menu"));
		Do("tap Close Ads", "tap Home", "wait 0.5");
		Assert.Equal("Main Menu", Scene);
	}

	[Fact]
	public void LevelCompleteLoadsAnUnlockedNextLevelAndFreeModeAndTheLastLeadsToFreeMode()
	{
		// A key of 0 is enough for Next Level from Level 2 to load Level 3 without an ad.
		// Completing build index 12 saves 13 as SavedLevel, and its Next Level loads Free Mode.
		PlayerPrefs.SetInt("Level 3", 0);
		Load(2);
		Do("complete", "tap Next Level", "wait 0.5");
		Assert.Equal("Level 3", Scene);
		Do("complete", "tap Free Mode", "wait 0.5");
		Assert.Equal("Free Mode", Scene);
		Load(12);
		Do("complete");
		Assert.Equal(13, PlayerPrefs.GetInt("SavedLevel", 0));
		Do("tap Next Level", "wait 0.5");
		Assert.Equal("Free Mode", Scene);
	}

	[Fact]
	public void AICarsStopForSomethingInTheirZoneAndGoTwoSecondsAfterItLeaves()
	{
		Load(13);
		var traffic = Get<WayPoints5>("AI Cars");
		Do("wait 0.1");
		// The car is put at Zone 1's centre, and after 0.1 seconds the traffic speed is 0. Once
		// the car leaves, the AI cars are still halted at 1.9 seconds. By 2.1 seconds they are
		// back at speed 5.
		Move("Car", Find("Zone 1").transform.position);
		Do("wait 0.1");
		Assert.Equal(0, traffic.carspeed);
		var stopped = Find("AI Car 1").transform.position;
		Do("move Car 0 0 -25", "wait 1.9");
		Assert.Equal(0, traffic.carspeed);
		Assert.Equal(stopped, Find("AI Car 1").transform.position);
		Do("wait 0.2");
		Assert.Equal(5, traffic.carspeed);
	}

	[Fact]
	public void ThePavementDoesNotStopTheCarsButContactDoes()
	{
		Load(13);
		var traffic = Get<WayPoints5>("AI Cars");
		Do("wait 3");
		// The pavement's box overlaps Zone 1, yet after 3 seconds the speed is still 5. Putting
		// the car on AI Car 2 stops the traffic.
		Assert.True(Get<Collider>("Zone 1").bounds.Intersects(Get<Collider>("Pavement").bounds));
		Assert.Equal(5, traffic.carspeed);
		Move("Car", Find("AI Car 2").transform.position);
		Do("wait 0.1");
		Assert.Equal(0, traffic.carspeed);
	}

	[Fact]
	public void TheAeroplaneSpeedsUpTiltsLevelsAndSlowsDownInItsZones()
	{
		Load(13);
		var plane = Get<AIAeroplane5>("Aeroplane");
		// The timeline is cumulative. At 1 second the speed is 1 and the plane is past x = -30; by
		// 3.5 seconds it is faster. At 4.5 seconds the rotation is 20, at 5.5 seconds it is 0 with
		// speed 10, and by 9.5 seconds the speed is back to 1.
		Do("wait 1");
		Assert.Equal(1, plane.CurrrentSpeed);
		Assert.True(Find("Aeroplane").transform.position.x > -30);
		Do("wait 2.5");
		Assert.True(plane.CurrrentSpeed > 1);
		Do("wait 1");
		Assert.Equal(20, plane.RotationNeeded);
		Do("wait 1");
		Assert.Equal(0, plane.RotationNeeded);
		Assert.Equal(10, plane.CurrrentSpeed);
		Do("wait 4");
		Assert.Equal(1, plane.CurrrentSpeed);
	}

	[Fact]
	public void HudButtonsSitInTheirCornersWithTheirMargins()
	{
		Load(13);
		// 2 % of the 720 px height is 14 px, plus half the object: Pause's picture is 72 px wide, Mode's collider 57.
		var pause = Scenes.ui.WorldToScreenPoint(Find("Pause").transform.position);
		var mode = Scenes.ui.WorldToScreenPoint(Find("Mode").transform.position);
		// Assert.Equal with a precision of 2 rounds both values to two decimals. For Pause, x is
		// 1280 - 14 - 36 = 1230 and y is 720 - 14 - 36 = 670.
		Assert.Equal(1230, pause.x, 2);
		Assert.Equal(670, pause.y, 2);
		Assert.Equal(42, mode.x, 2);
		Assert.Equal(678, mode.y, 2);
	}

	[Fact]
	public void GizmosMarkEachWaypointWithALineToTheNext()
	{
		Load(13);
		// The stub's Vector3.ToString drops trailing zeros, so the points print as "(-20, 0,
		// -10)". The last line runs from (-20, 0, 10) back to the first waypoint, closing the
		// loop.
		var output = Output(Engine.DrawGizmos);
		Assert.Contains("cube at (-20, 0, -10)", output);
		Assert.Contains("line from (-20, 0, -10) to (20, 0, -10)", output);
		Assert.Contains("line from (-20, 0, 10) to (-20, 0, -10)", output);
	}
}
