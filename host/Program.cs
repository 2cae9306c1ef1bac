// The start: does the Unity player's part. It builds the three scenes in build order, loads the
// first, then reads commands from standard input, one a line: wait S, click NAME, drive NAME, show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {

	public static void Main ()
	{
		Boot ();
		// Reads until standard input ends, when ReadLine gives null; each line goes to Command,
		// even a blank one, which lands in the help case.
		for (string line; (line = Console.ReadLine ()) != null;)
			Command (line);
	}

	public static void Boot ()
	{
		// Clears every saved preference and restores full speed, so that a second Boot, as the
		// tests do, starts from the same state as the first; Player.Load then drops the previous
		// scene's objects, Invokes and trigger pairs.
		PlayerPrefs.all.Clear ();
		Time.timeScale = 1;
		// The order of this array is the build order: SceneManager finds a scene by name through
		// its index here, and Load (0) starts with Splash. Each entry's Action builds that scene's
		// objects from scratch.
		Player.scenes = new (string, Action)[] { ("Splash", Splash), ("Vehicle Selection", VehicleSelection), ("Game Play", GamePlay) };
		Player.Load (0);
	}

	public static void Command (string line)
	{
		// Splits at the first space only, so a name with spaces, such as "Vehicle Selection",
		// stays whole in arg; a word with no argument leaves arg empty.
		var words = line.Trim ().Split (' ', 2);
		string arg = words.Length > 1 ? words [1] : "";
		switch (words [0]) {
		case "wait":
			// A frame is 1/60 s at timeScale 1, so S becomes a rounded frame count: "wait 3.4"
			// runs 204 frames and "wait 0.1" runs 6; zero or negative S runs none.
			for (int i = (int)Math.Round (double.Parse (arg) * 60); i > 0; i--)
				Player.Frame ();
			break;
		case "click":
			// GameObject.Find only sees objects active in the hierarchy, so a button on a hidden
			// panel is refused, and of two objects with one name the first active one in creation
			// order is clicked.
			var button = GameObject.Find (arg)?.GetComponent<Button> ();
			if (button && button.interactable) {
				// The handler runs at once, outside any frame; the one frame after it lets a scene
				// load that the click asked for take place, since Player loads only at the end of
				// a frame.
				button.onClick ();
				Player.Frame ();
			} else
				Console.WriteLine (arg + " is not a button that can be clicked now");
			break;
		case "drive":
			var to = GameObject.Find (arg);
			// Only the first active truck counts; the Game Play scene builds both trucks hidden,
			// so this finds whichever one has been shown.
			var truck = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3> ();
			if (to && truck && truck.canControl) {
				// A teleport with no frame run: a target at y 0 puts the truck at y 2, where its
				// collider of height 4 spans 0 to 4 and still overlaps a point's box from -0.5 to
				// 0.5; the effects come with the next wait.
				truck.transform.position = to.transform.position + Vector3.up * 2;
				Console.WriteLine (truck.gameObject.name + " at " + truck.transform.position);
			} else
				Console.WriteLine ("No truck to drive, or no " + arg + " to drive to");
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("Commands: wait S, click NAME, drive NAME, show");
			break;
		}
	}

	static void Show ()
	{
		Console.WriteLine ("Scene: " + SceneManager.GetActiveScene ().name);
		// Lists active objects that have a Canvas somewhere above them, in creation order; the
		// Canvas itself has no parent, so it is not listed.
		foreach (var g in Player.objects.Where (g => g.activeInHierarchy && InCanvas (g.transform))) {
			Text text = g.GetComponent<Text> ();
			Image image = g.GetComponent<Image> ();
			Button button = g.GetComponent<Button> ();
			float x = g.transform.localPosition.x;
			// Indents two spaces per ancestor: TotalEarning, under Canvas and VehicleSelection,
			// has depth 2 and gets four spaces. x appears only when nonzero, which shows a label
			// parked off screen at x -10000.
			Console.WriteLine (new string (' ', 2 * Depth (g.transform)) + g.name + (text ? " \"" + text.text + "\"" : "") + (image ? $" fill {image.fillAmount:0.00}" : "")
				+ (button ? button.interactable ? " [button]" : " [button, not interactable]" : "") + (x != 0 ? " at x " + x : ""));
		}
		if (Camera.main)
			Console.WriteLine ("Camera at " + Camera.main.transform.position);
		// An empty store prints nothing after the colon.
		Console.WriteLine ("PlayerPrefs: " + string.Join (", ", PlayerPrefs.all.Select (p => p.Key + " = " + p.Value)));
	}

	/// <summary>
	/// Counts ancestors: an object directly under a parentless Canvas gets 1.
	/// </summary>
	static int Depth (Transform t) => t.parent ? 1 + Depth (t.parent) : 0;

	/// <summary>
	/// Goes by name, so any object named Canvas counts as a canvas root.
	/// </summary>
	static bool InCanvas (Transform t) => t.parent && (t.parent.gameObject.name == "Canvas" || InCanvas (t.parent));

	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject (name);
		if (parent)
			g.transform.SetParent (parent.transform);
		// Set after parenting, so x, y and z are relative to the parent; with no parent they are
		// world coordinates.
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static T Add<T> (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new () => Make (name, parent, x, y, z).AddComponent<T> ();

	static GameObject Hide (GameObject g)
	{
		// Returns its argument so that an object can be built, hidden and stored in one
		// expression.
		g.SetActive (false);
		return g;
	}

	static Text Label (string name, GameObject parent, string text = "")
	{
		var label = Add<Text> (name, parent);
		label.text = text;
		return label;
	}

	static GameObject Btn (string name, GameObject parent, Action click)
	{
		var button = Add<Button> (name, parent);
		button.onClick = click;
		return button.gameObject;
	}

	static GameObject MainCamera ()
	{
		var camera = Make ("Main Camera", null, 0, 3, -15);
		// Camera.main looks for the first active object with this tag, so each scene's camera
		// needs it.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		return camera;
	}

	static void Splash ()
	{
		Make ("Splash").AddComponent<Splash> ();
	}

	static void VehicleSelection ()
	{
		MainCamera ().AddComponent<AudioSource> ();
		var menu = Make ("Menu");
		var cars = menu.AddComponent<CarChange> ();
		var levels = menu.AddComponent<LevelSelection> ();
		Make ("ADController").AddComponent<ADController> ();
		var canvas = Make ("Canvas");
		// CarChange and LevelSelection get the same panel objects, so either script can switch
		// between the two panels.
		var panel = cars.vehicleSelection = levels.vehicleSelection = Make ("VehicleSelection", canvas);
		cars.totalEarningTxt = Label ("TotalEarning", panel);
		cars.leftButton = Btn ("Left", panel, cars.LeftFun);
		cars.rightButton = Btn ("Right", panel, cars.RightFun);
		Btn ("Next", panel, cars.NextBtnFun);
		Btn ("MoreApps", panel, cars.MoreApps);
		Btn ("RateUs", panel, cars.RateUS);
		cars.vehicleList = new Transform [2];
		cars.cameraTargets = new Transform [2];
		cars.prices = new Transform [2];
		cars.details = new Image [2];
		for (int i = 0; i < 2; i++) {
			// Truck n stands at x 20*(n-1) and its camera target 1 unit above it, so the trucks
			// are 20 apart and truck two is at x 20.
			cars.vehicleList [i] = Make ("Truck" + (i + 1), null, 20 * i).transform;
			cars.cameraTargets [i] = Make ("Target" + (i + 1), null, 20 * i, 1).transform;
			cars.prices [i] = Label ("Price" + (i + 1), panel, i == 0 ? "Free" : "$ 1000").transform;
			cars.details [i] = Add<Image> ("Details" + (i + 1), panel);
		}
		// Only the first truck's price and details start visible.
		Hide (cars.prices [1].gameObject);
		Hide (cars.details [1].gameObject);
		cars.cameraOffset = new Vector3 (0, 2, 0);
		cars.insuficientCash = Label ("InsufficientCash", panel, "Not enough cash").gameObject;
		// Parked off screen at x -10000 until it is slid in.
		cars.insuficientCash.transform.localPosition = new Vector3 (-10000, 0, 0);

		var levelPanel = cars.levelSelection = levels.levelSelection = Hide (Make ("LevelSelection", canvas));
		levels.page1 = Make ("Page1", levelPanel);
		levels.page2 = Hide (Make ("Page2", levelPanel));
		levels.levelButton = new Button [10];
		for (int i = 0; i < 10; i++) {
			// A fresh copy for each pass: a lambda that captured i itself would see the single
			// loop variable's value after the loop, and every button would load the same level.
			int level = i + 1;
			// Levels 1 to 5 go on Page1 and 6 to 10 on Page2, which starts hidden.
			var button = levels.levelButton [i] = Add<Button> ("Level" + level, i < 5 ? levels.page1 : levels.page2);
			button.onClick = () => levels.LoadLevel (level);
			// Every level starts locked; the hidden Selected child made next is the button's first
			// child and marks the chosen level.
			button.interactable = false;
			Hide (Make ("Selected", button.gameObject));
		}
		// PageLeft starts hidden because Page1 is the page shown.
		levels.leftButton = Hide (Btn ("PageLeft", levelPanel, levels.LeftFun));
		levels.rightButton = Btn ("PageRight", levelPanel, levels.RightFun);
		Btn ("Play", levelPanel, levels.Play);
		Btn ("Back", levelPanel, levels.BackButton);
		cars.loading = levels.loading = Hide (Make ("Loading", canvas));
	}

	static void GamePlay ()
	{
		MainCamera ().AddComponent<RCC_Camera> ();
		var game = Make ("Game_Manager").AddComponent<Game_Manager> ();
		var ui = Make ("UIManager").AddComponent<UIManager> ();
		Make ("ADController").AddComponent<ADController> ();
		game.vehicleList = new Transform [2];
		for (int i = 0; i < 2; i++) {
			// Player runs scripts only on active objects, so the controller, camera config and
			// raycast scripts on both trucks stay idle until a truck is shown.
			var truck = Hide (Make ("Truck" + (i + 1)));
			game.vehicleList [i] = truck.transform;
			// The truck's own collider, 2 wide, 4 high and 6 long, is apart from the part boxes
			// below.
			truck.AddComponent<Collider> ().size = new Vector3 (2, 4, 6);
			truck.AddComponent<RCC_CarControllerV3> ();
			truck.AddComponent<RCC_CameraConfig> ();
			truck.AddComponent<RayCastController> ();
			// Truck one is 8 units long over its parts, truck two 10; the exhaust sticks out behind.
			Add<Renderer> ("Body", truck, 0, 0, -1 - i).size = new Vector3 (2, 2, 6 + 2 * i);
			Add<Renderer> ("Cab", truck, 0, 0.5f, 3).size = new Vector3 (2, 2, 2);
			// The body runs on z from -4 to 2 on truck one and -6 to 2 on truck two, the cab from
			// 2 to 4 on both; the exhaust spans -8 to -4, or -10 to -6.
			var exhaust = Add<Renderer> ("Exhaust", truck, 0.8f, 0, -6 - i);
			exhaust.size = new Vector3 (0.3f, 0.3f, 4);
			exhaust.gameObject.AddComponent<ParticleSystem> ();
		}
		game.spawn_Points_Holder = Make ("SpawnPoints");
		game.parking_Points_Holder = Make ("ParkingPoints");
		string[] points = { "Point1", "Point2", "End" };
		for (int n = 1; n <= 10; n++) {
			// Level n spawns at x 100n, 1 unit up, and parks at x 100n on the ground: level 2
			// spawns at (200, 1, 0).
			Make ("Spawn" + n, game.spawn_Points_Holder, 100 * n, 1);
			var parking = Make ("Parking" + n, game.parking_Points_Holder, 100 * n);
			parking.tag = "Parking";
			for (int k = 0; k < 3; k++) {
				// Each parking gets three children in this order, 20, 40 and 60 ahead on z; the
				// first two are tagged Point and the last EndPoint.
				var point = Add<Collider> (points [k], parking, 0, 0, 20 * (k + 1));
				point.size = new Vector3 (4, 1, 4);
				point.gameObject.tag = k < 2 ? "Point" : "EndPoint";
			}
		}
		var water = Add<Collider> ("Water", null, -100);
		water.size = new Vector3 (40, 1, 40);
		// The water is the only collider built here as a trigger, so Player sends OnTriggerEnter
		// when the active truck's box first overlaps it.
		water.isTrigger = true;
		water.gameObject.tag = "Water";

		var canvas = Make ("Canvas");
		ui.timeText = Label ("Timer", canvas);
		Btn ("Pause", canvas, ui.PauseBtnFun);
		var fill = Add<Image> ("ParkingImage", canvas);
		// An Image starts full, so the bar is emptied here.
		fill.fillAmount = 0;
		Label ("Percent", fill.gameObject);
		ui.parkingImage = Hide (fill.gameObject);
		var pause = ui.pauseMenu = Hide (Make ("PauseMenu", canvas));
		Btn ("Resume", pause, ui.Resume);
		Btn ("Restart", pause, ui.Restart);
		Btn ("Home", pause, ui.Home);
		var over = ui.gameOverPanel = Hide (Make ("GameOver", canvas));
		ui.gameOverEarning = Label ("Earning", over);
		ui.gameOverTime = Label ("TimeLeft", over);
		// The three result markers are kept in this order, Complete, TimeUp, Crashed, all hidden.
		ui.gameOverObjects = new[] { "Complete", "TimeUp", "Crashed" }.Select (s => Hide (Make (s, over))).ToArray ();
		// Next starts hidden; this panel's Restart and Home share names with the pause menu's, and
		// click reaches whichever panel is showing.
		ui.nextbtn = Hide (Btn ("Next", over, ui.Next));
		Btn ("Restart", over, ui.Restart);
		Btn ("Home", over, ui.Home);
		Btn ("MoreApps", over, ui.MoreApps);
		Btn ("RateUs", over, ui.RateUS);
		ui.loading = Hide (Make ("Loading", canvas));
	}
}
