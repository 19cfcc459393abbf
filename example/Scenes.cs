// The game's scenes, made and wired in code as Unity's scene files would be: 0 "Main Menu",
// 1 to 12 "Level 1" to "Level 12", 13 "Free Mode".
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each scene builder calls Begin first, then makes its objects and sets the scripts' public fields
/// by hand. The static fields hold the current scene's canvas, UI camera, sound and button counter,
/// and the next scene's Begin replaces them.
/// </summary>
public static class Scenes
{
	// The menus sit on a canvas far from the road, in front of the UI camera.
	static readonly Vector3 CanvasAt = new Vector3(1000, 0, 0);
	public static Camera ui;					// the scene's UI camera, that taps go through
	/// <summary>
	/// The current scene's canvas; every menu panel is made as its child.
	/// </summary>
	static GameObject canvas;
	/// <summary>
	/// One AudioSource, handed to each menu as its button sound.
	/// </summary>
	static AudioSource sound;
	/// <summary>
	/// Begin resets it to 0. The count runs over the whole scene, not per panel, so no two buttons
	/// of a scene get the same slot.
	/// </summary>
	static int spot;							// the next free place for a button

	public static void Register()
	{
		// A second call returns here, so the list gets no duplicates. The list order is the build
		// index: 0 for the menu, then 1 to 13.
		if (SceneManager.scenes.Count > 0) return;
		SceneManager.scenes.Add(("Main Menu", MainMenu));
		for (int i = 1; i <= 13; i++)
		{
			// Each pass needs its own copy. The for loop's i is a single variable, so a lambda
			// capturing it would see 14, its value after the loop, in every scene.
			int index = i;
			SceneManager.scenes.Add((i == 13 ? "Free Mode" : "Level " + i, () => Game(index)));
		}
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		// Setting parent keeps the world position, so localPosition is zeroed afterwards to put
		// the child at the parent's origin.
		if (parent)
		{
			g.transform.parent = parent.transform;
			g.transform.localPosition = Vector3.zero;
		}
		// SetActive runs even for active objects, so Engine.Sync sees each one. While
		// Engine.building is set, as during Engine.Load, Sync returns at once, and the load wakes
		// the root objects after the build.
		g.SetActive(active);
		return g;
	}

	static GameObject Make(string name, Vector3 position)
	{
		// A root object placed at a world position.
		var g = Make(name);
		g.transform.position = position;
		return g;
	}

	// A button: a collider at the next free place on the canvas, and a short animation.
	static (Collider, Animation) Button(string name, GameObject panel)
	{
		var g = Make(name, panel);
		// There are ten slots to a row, 1.6 apart from x -7.2 to 7.2, with rows 0.9 apart going
		// down from y 4. Slot 11 gives (-5.6, 3.1, 0), relative to the panel.
		g.transform.localPosition = new Vector3(-7.2f + 1.6f * (spot % 10), 4 - 0.9f * (spot / 10), 0);
		spot++;
		var collider = g.AddComponent<Collider>();
		// 0.8 is below both spacings, so neighbouring button colliders do not touch.
		collider.size = new Vector3(0.8f, 0.8f, 0.8f);
		var animation = g.AddComponent<Animation>();
		animation.clip = new AnimationClip { length = 0.25f };
		return (collider, animation);
	}

	static void Begin()
	{
		// Begin has to come first in each builder, because Button, Settings and Place read spot,
		// canvas and ui.
		spot = 0;
		canvas = Make("Canvas", CanvasAt);
		// The UI camera stands 5 units in front of the canvas along -z; Program.Tap projects
		// through it.
		ui = Make("UI Camera", CanvasAt + new Vector3(0, 0, -5)).AddComponent<Camera>();
		sound = Make("Sound").AddComponent<AudioSource>();
	}

	static void MainMenu()
	{
		Begin();
		var menu = Make("Main Menu", canvas);
		var m = menu.AddComponent<MainMenu5>();
		(m.ContinueButtColl, m.ContinueButtAnimation) = Button("Continue", menu);
		m.ContinueButtColl.gameObject.AddComponent<Renderer>();
		(m.PlayButtColl, m.PlayButtAnimation) = Button("Play", menu);
		(m.SettingsButtColl, m.SettingsButtAnimation) = Button("Settings", menu);
		m.FacebookButtColl = Button("Facebook", menu).Item1;
		m.TwitterButtColl = Button("Twitter", menu).Item1;
		m.RateButtColl = Button("Rate", menu).Item1;
		m.QuitButtColl = Button("Quit", menu).Item1;
		m.ContButtNewTexure = new Texture { name = "New Continue" };
		// The loading sign starts hidden.
		m.LoadLevelSign = Make("Loading", menu, false);
		m.ButtonSound = sound;
		m.MainCam = ui;
		m.MainCamT = ui.transform;
		// The two positions are 20 units apart on x, the same distance the settings panel is moved
		// from the main menu panel below.
		m.MainMenuPosObj = Make("Main Menu Pos", ui.transform.position).transform;
		m.SettingsMenuPosObj = Make("Settings Menu Pos", ui.transform.position + new Vector3(20, 0, 0)).transform;
		// The settings menu stands 20 units to the right; its back button is the main menu's.
		var settings = Settings(true);
		settings.InsideMainMenu = true;
		settings.ThisMenu.transform.localPosition = new Vector3(20, 0, 0);
		// Index 5 is Back. CloseButtAnimation holds Back's animation because it is the last one
		// assigned in the loop of Settings.
		m.BackButtColl = settings.AllColliders[5];
		m.BackButtAnimation = settings.CloseButtAnimation;
	}

	// Steering modes 0 to 3, mute and back, in that order; all but back have a tick mark.
	static SettingsMenu5 Settings(bool active)
	{
		var panel = Make("Settings Menu", canvas, active);
		var s = panel.AddComponent<SettingsMenu5>();
		s.ThisMenu = panel;
		s.ButtonSound = sound;
		s.ControlsCam = ui;
		// Index i of both arrays belongs to the same button.
		s.AllColliders = new Collider[6];
		s.AllTickMarks = new GameObject[5];
		string[] names = { "Steer 0", "Steer 1", "Steer 2", "Steer 3", "Mute", "Back" };
		for (int i = 0; i < 6; i++)
		{
			(s.AllColliders[i], s.CloseButtAnimation) = Button(names[i], panel);	// the last, back's, stays
			// Each tick mark is a hidden child of its button.
			if (i < 5) s.AllTickMarks[i] = Make("Tick " + i, s.AllColliders[i].gameObject, false);
		}
		return s;
	}

	// Levels 1 to 12 and Free Mode (13) share the title, the car, the HUD, the menus and the traffic.
	static void Game(int index)
	{
		// Scene 13 is Free Mode.
		bool free = index == 13;
		Begin();
		var mainCam = Make("Main Camera", new Vector3(0, 30, -40)).AddComponent<MainCamera5>();
		var car = Make("Car", new Vector3(0, 0, -25)).AddComponent<PlayerCar5>();
		car.CarRigidbody = car.gameObject.AddComponent<Rigidbody>();
		car.gameObject.AddComponent<Collider>();
		// Traffic is made early because the pause button, the pause menu and the level-complete
		// menu all take its AI Cars object.
		var aiCars = Traffic();

		var task = Make("Task").AddComponent<TaskOrganizerFreeMode5>();
		task.PlayerCarScript = car;
		task.AllControls = new GameObject[4];
		// There is one hidden object per steering mode; EnableControls later shows the one at the
		// saved SteerID.
		for (int i = 0; i < 4; i++) task.AllControls[i] = Make("Controls " + i, canvas, false);

		var hud = Make("HUD", canvas);
		var pauseColl = Button("Pause", hud).Item1;
		pauseColl.gameObject.AddComponent<Renderer>();
		// The pause button gets a Renderer and is pinned top right with UsingRenderer on. The mode
		// button below is pinned top left without one.
		Place(pauseColl.gameObject, SelectedPosition.TopRight, true);
		var pause = pauseColl.gameObject.AddComponent<PauseMenuButton5>();
		pause.FreeMode = free;
		pause.ThisObject = pauseColl.gameObject;
		pause.ThisCollider = pauseColl;
		pause.controlscam = ui;
		pause.MainCamScript = mainCam;
		pause.AICars = aiCars;
		task.PauseMenuButtonScript = pause;

		var title = Make("Title", canvas);
		var start = title.AddComponent<StartMenu5>();
		start.MainCamScript = mainCam;
		start.ThisGameObject = title;
		start.PlayButtonSound = sound;
		start.ControlsCam = ui;
		(start.PlayButtonColl, start.PlayButtonAnimation) = Button("Play", title);

		var pauseMenu = Make("Pause Menu", canvas, false);
		var pm = pauseMenu.AddComponent<PauseMenu5>();
		pm.MainCamScript = mainCam;
		pm.FreeMode = free;
		pm.AICars = aiCars;
		pm.controlscam = ui;
		// PauseMenuButt is the pause button's own object.
		pm.PauseMenuButt = pause.gameObject;
		pm.ThisMenu = pauseMenu;
		pm.AudioSound = sound;
		(pm.CloseButtColl, pm.CloseButtAnimation) = Button("Resume", pauseMenu);
		(pm.SettingsMenuButtColl, pm.SettingsMenuButtAnimation) = Button("Settings", pauseMenu);
		(pm.HomeButtColl, pm.HomeButtAnimation) = Button("Home", pauseMenu);
		(pm.RestartButtColl, pm.RestartButtAnimation) = Button("Restart", pauseMenu);
		(pm.RestartLevButtColl, pm.RestartLevButtAnimation) = Button("Restart Level", pauseMenu);
		(pm.freeModeButtColl, pm.freeModeButtAnimation) = Button("Free Mode", pauseMenu);
		pm.freeModeButt = pm.freeModeButtColl.gameObject;
		pause.PauseMenu = pauseMenu;

		// In game scenes the settings panel starts hidden. Its buttons continue the slot count
		// after the pause menu's.
		var settings = Settings(false);
		settings.FreeMode = free;
		settings.MainCamScript = mainCam;
		settings.ConnectedTask = task.gameObject;
		settings.TaskOrganizerFreeModeScript = task;
		settings.PauseMenu = pauseMenu;
		pm.SettingsMenu = settings.ThisMenu;

		// The ads menu is built before the branch: level scenes give it to Level Complete, and
		// Free Mode gives it to the mode menu.
		var ads = AdsMenu();
		if (!free)
		{
			var info = Make("Task Info", canvas, false);
			var message = Make("Task Message", info);
			message.AddComponent<TextMesh>().text = "Drive to the finish of level " + index;
			start.TaskToOpen = info;
			pause.TaskInfoMsgBox = info;
			pause.TaskInfoMsgPos = Make("Task Message Pos", pauseMenu).transform;
			// It is named "Level Complete" so that Program's complete command finds it, and it
			// starts hidden.
			var complete = Make("Level Complete", canvas, false).AddComponent<LevelComplete5>();
			complete.AICars = aiCars;
			complete.ControlsCam = ui;
			complete.MainCamScript = mainCam;
			// Only level 12 is marked last.
			complete.LastLevel = index == 12;
			complete.ButtonSound = sound;
			(complete.NextLevButtColl, complete.NextLevButtAnimation) = Button("Next Level", complete.gameObject);
			(complete.HomeButtColl, complete.HomeButtAnimation) = Button("Home", complete.gameObject);
			(complete.freeModeButtColl, complete.freeModeButtAnimation) = Button("Free Mode", complete.gameObject);
			complete.ShowAdsMenu = ads.ThisMenu;
			complete.ShowAdsMenuScript = ads;
			complete.ThisMenuScript = complete;
			// The level's mission, outside these scripts, hands over the car and its message and shows the controls.
			pause.DoSetting(car, message);
			task.EnableControls();
			// Level scenes stop here; the tutorial, mode menu and aeroplane belong to Free Mode
			// alone.
			return;
		}

		var tutorial = Make("Tutorial", canvas, false).AddComponent<TutorialMenu5>();
		tutorial.ControlsCam = ui;
		tutorial.TaskOrganizerScript = task;
		tutorial.ButtonSound = sound;
		tutorial.AllScreens = new GameObject[4];
		// Four screens sit under the tutorial, and only Screen 1 is active at first.
		for (int i = 0; i < 4; i++) tutorial.AllScreens[i] = Make("Screen " + (i + 1), tutorial.gameObject, i == 0);
		(tutorial.NextScreenButtColl, tutorial.NextScreenButtAnim) = Button("Next", tutorial.gameObject);
		// In Free Mode the title's Play opens the tutorial instead of a task message.
		start.TaskToOpen = tutorial.gameObject;

		// One component on the car, shared as SavePosition by the pause menu and the mode menu.
		var posCheck = car.gameObject.AddComponent<PosCheck_ModeMenuTrig5>();
		posCheck.PlayerCarT = car.transform;
		pm.SavePosition = posCheck;

		var (modeColl, modeAnimation) = Button("Mode", hud);
		modeColl.gameObject.tag = "0";
		Place(modeColl.gameObject, SelectedPosition.TopLeft, false);
		var modeButton = modeColl.gameObject.AddComponent<ModeMenuButton5>();
		modeButton.PlayerCarScript = car;
		modeButton.ThisCollider = modeColl;
		modeButton.ThisAnimation = modeAnimation;
		modeButton.ControlsCam = ui;

		var modeMenu = Make("Mode Menu", canvas, false);
		var mm = modeMenu.AddComponent<ModeMenu5>();
		// The mode button knows this one menu.
		modeButton.AllModeMenus = new[] { modeMenu };
		mm.PlayerCarScript = car;
		mm.ThisModeMenu = modeMenu;
		mm.ModeMenuButt = modeColl.gameObject;
		mm.controlscam = ui;
		mm.AudioSound = sound;
		mm.SavePosition = posCheck;
		mm.ShowAdsMenu = ads.ThisMenu;
		mm.ShowAdsMenuScript = ads;
		// ThisModeMenuScript points at the component itself.
		mm.ThisModeMenuScript = mm;
		mm.AllLevels = new GameObject[12];
		mm.CompletedLogos = new GameObject[12];
		mm.LockedLogos = new GameObject[12];
		mm.AdsLogos = new GameObject[12];
		// Icon i is level i + 1. Its Completed and Ads logos start hidden and its Locked logo
		// shown.
		for (int i = 0; i < 12; i++)
		{
			var icon = Button("Level " + (i + 1), modeMenu).Item1.gameObject;
			mm.AllLevels[i] = icon;
			mm.CompletedLogos[i] = Make("Completed " + (i + 1), icon, false);
			mm.LockedLogos[i] = Make("Locked " + (i + 1), icon);
			mm.AdsLogos[i] = Make("Ads " + (i + 1), icon, false);
		}
		mm.ProgressText = Make("Progress", modeMenu).AddComponent<TextMesh>();
		(mm.CloseButtColl, mm.CloseButtAnimation) = Button("Close", modeMenu);
		// Only Free Mode gets the aeroplane.
		Aeroplane();
	}

	static void Place(GameObject g, SelectedPosition position, bool usingRenderer)
	{
		// Place reads ui, so it can only run after Begin.
		var f = g.AddComponent<FixedPosition5>();
		f.ControlsCam = ui;
		f.SelectPosition = position;
		f.UsingRenderer = usingRenderer;
	}

	static ShowAdsMenu5 AdsMenu()
	{
		var panel = Make("Ads Menu", canvas, false);
		var ads = panel.AddComponent<ShowAdsMenu5>();
		ads.ThisMenu = panel;
		ads.ControlsCam = ui;
		ads.ThisMenuCloseButtColl = Button("Close Ads", panel).Item1;
		ads.WatchAdsButtColl = Button("Watch", panel).Item1;
		ads.LoadingSign = Make("Ads Loading", panel, false);
		ads.ErrorMsgSign = Make("No Connection", panel, false);
		// The error sign's close button is its child, so it is hidden along with it.
		ads.ErrorMsgSignCloseButtColl = Button("Close Error", ads.ErrorMsgSign).Item1;
		return ads;
	}

	// Three cars on a loop of four waypoints, each with a zone ahead of it, and a pavement beside the
	// first side that reaches into the zones but not the cars.
	static GameObject Traffic()
	{
		Vector3[] points = { new Vector3(-20, 0, -10), new Vector3(20, 0, -10), new Vector3(20, 0, 10), new Vector3(-20, 0, 10) };
		var ai = Make("AI Cars");
		var w = ai.AddComponent<WayPoints5>();
		w.waypoints = new Transform[4];
		for (int i = 0; i < 4; i++) w.waypoints[i] = Make("Waypoint " + (i + 1), points[i]).transform;
		// (i + 1) % 4 closes the loop, so Waypoint 4 points to Waypoint 1.
		for (int i = 0; i < 4; i++) w.waypoints[i].gameObject.AddComponent<CurvePointShow>().next = w.waypoints[(i + 1) % 4];
		w.carsT = new Transform[3];
		w.carsnextpos = new int[3];
		for (int i = 0; i < 3; i++)
		{
			var car = Make("AI Car " + (i + 1), ai);
			car.transform.position = points[i];
			// Car i stands on point i facing point i + 1, and carsnextpos is set to that point. i
			// stops at 2, so i + 1 stays in the array.
			car.transform.rotation = Quaternion.LookRotation(points[i + 1] - points[i]);
			car.AddComponent<Collider>().size = new Vector3(2, 1, 2);
			car.AddComponent<AICarCollision5>().mainscript = w;
			var zone = Make("Zone " + (i + 1), car);
			// The zone sits three units ahead of the car along its facing. Car 1 at (-20, 0, -10)
			// faces +x, so its zone is at (-17, 0, -10).
			zone.transform.localPosition = new Vector3(0, 0, 3);
			var trigger = zone.AddComponent<Collider>();
			// On the first side, around a centre at z -10, the car's 2-deep box covers z -11 to -9
			// and its zone's 4-deep box covers -12 to -8. The pavement at -11.5, 0.6 deep, covers
			// -11.8 to -11.2.
			trigger.size = new Vector3(4, 2, 4);
			trigger.isTrigger = true;
			zone.AddComponent<AICarTrigger5>().mainscript = w;
			w.carsT[i] = car.transform;
			w.carsnextpos[i] = i + 1;
		}
		var pavement = Make("Pavement", new Vector3(0, 0, -11.5f));
		pavement.tag = "pavement";
		pavement.AddComponent<Collider>().size = new Vector3(20, 1, 0.6f);
		return ai;
	}

	// A square route high above the road, with the four zones on its first side.
	static void Aeroplane()
	{
		// The plane starts at Plane Point 1.
		var plane = Make("Aeroplane", new Vector3(-30, 20, -30));
		plane.AddComponent<Collider>();
		var a = plane.AddComponent<AIAeroplane5>();
		a.ThisPlane = plane.transform;
		a.Waypoints = new Transform[4];
		// The points are (-30, 20, -30), (30, 20, -30), (30, 20, 30) and (-30, 20, 30): a 60-unit
		// square at height 20.
		for (int i = 0; i < 4; i++) a.Waypoints[i] = Make("Plane Point " + (i + 1), new Vector3(i == 1 || i == 2 ? 30 : -30, 20, i < 2 ? -30 : 30)).transform;
		string[] zones = { "planemove", "planeup", "planedown", "planestop" };
		for (int i = 0; i < 4; i++)
		{
			// The zones lie at x -27, -15, -3 and 9 on the line from point 1 to point 2. Each is
			// named and tagged the same.
			var zone = Make(zones[i], new Vector3(-27 + 12 * i, 20, -30));
			zone.tag = zones[i];
			var c = zone.AddComponent<Collider>();
			c.size = new Vector3(2, 2, 2);
			c.isTrigger = true;
		}
	}
}
