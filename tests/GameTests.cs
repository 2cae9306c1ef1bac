/*
 * Plays the game end to end through Program.Command, and xUnit builds a new instance for each
 * test, so every test begins with the constructor's fresh Boot. Console output is captured per
 * instance, and Run clears it first, so each call returns only what its own commands printed.
 * Helpers read the scene directly: Shown sees only active objects, Any finds hidden ones too, and
 * Round skips the menus by writing Level and Vehicle and asking for Game Play. Most tests start
 * with "wait 4" to get past the splash into Vehicle Selection, and some call Program.Boot mid-test
 * to begin again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// Drives the start program on fresh state; the engine's state is static, so the tests stay in one class.
public class GameTests {
	readonly StringWriter output = new StringWriter ();

	public GameTests ()
	{
		Console.SetOut (output);
		Program.Boot ();
	}

	string Run (params string[] commands)
	{
		output.GetStringBuilder ().Clear ();
		foreach (var c in commands)
			Program.Command (c);
		return output.ToString ();
	}

	/// <summary>
	/// True only for an object active in the hierarchy, which is how the tests tell whether
	/// something is on screen.
	/// </summary>
	static bool Shown (string name) => GameObject.Find (name);
	/// <summary>
	/// Unlike Shown, this finds hidden objects too, taking the first of that name in creation
	/// order.
	/// </summary>
	static GameObject Any (string name) => Player.objects.Find (g => g.name == name);
	static string Text (string name) => Any (name).GetComponent<Text> ().text;
	/// <summary>
	/// A level button's first child is the Selected marker that Program makes.
	/// </summary>
	static bool Marked (int level) => Any ("Level" + level).transform.GetChild (0).gameObject.activeSelf;

	string Round (int level, int truck = 1)
	{
		PlayerPrefs.SetInt ("Level", level);
		PlayerPrefs.SetInt ("Vehicle", truck);
		// LoadScene only records the request; the scene is built at the end of the wait's first
		// frame, leaving 5 of its 6 frames for Awake, Start and Update.
		SceneManager.LoadScene ("Game Play");
		return Run ("wait 0.1");
	}

	/// <summary>
	/// Visits the level's three points in order with time at each; the collecting test shows a fill
	/// of about half after one second, so two seconds cover one point.
	/// </summary>
	string Finish () => Run ("drive Point1", "wait 2", "drive Point2", "wait 2", "drive End", "wait 1");

	[Fact]
	public void SplashLoadsVehicleSelectionAfterThreeAndAHalfSeconds ()
	{
		// 3.4 s is 204 frames, still on the splash; 0.2 s more makes 3.6 s and crosses the load.
		Assert.Contains ("Scene: Splash", Run ("wait 3.4", "show"));
		Assert.Contains ("Scene loaded: Vehicle Selection", Run ("wait 0.2"));
	}

	[Fact]
	public void ArrowsStepThroughTheTrucksAndTheCameraEasesToTheShownOne ()
	{
		Run ("wait 4", "click Right", "wait 3");
		Assert.True (Shown ("Truck2") && Shown ("Details2") && Shown ("Price2") && Shown ("Left"));
		Assert.False (Shown ("Truck1") || Shown ("Details1") || Shown ("Price1") || Shown ("Right"));
		// The camera's x has reached truck two at 20, while y and z keep the camera's start of 3
		// and -15.
		Assert.Equal ("(20.0, 3.0, -15.0)", Camera.main.transform.position.ToString ());
		Run ("click Left");
		Assert.True (Shown ("Truck1") && Shown ("Right"));
		Assert.False (Shown ("Truck2") || Shown ("Left"));
	}

	[Fact]
	public void CashShowsTheSavedEarning ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 250);
		Assert.Contains ("TotalEarning \"$ 250\"", Run ("wait 4", "show"));
	}

	[Fact]
	public void NextBuysTheLockedTruckWithEnoughCashThenChoosesIt ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 1200);
		Run ("wait 4", "click Right", "click Next");
		// 1200 minus truck two's price of 1000 leaves 200; the first Next buys and the second
		// chooses.
		Assert.Equal (200, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Vehicle2"));
		Run ("click Next");
		Assert.Equal (2, PlayerPrefs.GetInt ("Vehicle"));
	}

	[Fact]
	public void NextWithoutCashSlidesTheWarningInAndOutAndChangesNothing ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 999);
		Run ("wait 4", "click Right", "click Next", "wait 1.5");
		var warning = Any ("InsufficientCash").transform;
		// The warning slides from -10000 to 0 within 1.5 s and is back out 3 s later.
		Assert.Equal (0, warning.localPosition.x);
		Run ("wait 3");
		Assert.Equal (-10000, warning.localPosition.x);
		Assert.Equal (999, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Vehicle2") + PlayerPrefs.GetInt ("Vehicle"));
	}

	[Fact]
	public void NextOnAnOwnedTruckChoosesItAndOpensTheFirstLevel ()
	{
		Run ("wait 4", "click Next");
		Assert.True (Shown ("Loading"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Vehicle"));
		Run ("wait 2");
		Assert.True (Shown ("LevelSelection"));
		Assert.False (Shown ("VehicleSelection") || Shown ("Loading"));
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockedLevel"));
		Assert.True (Any ("Level1").GetComponent<Button> ().interactable && Marked (1));
		Assert.False (Any ("Level2").GetComponent<Button> ().interactable);
	}

	[Fact]
	public void LevelSelectionMarksOneLevelAndPagesAndGoesBack ()
	{
		PlayerPrefs.SetInt ("UnlockedLevel", 3);
		Assert.Contains ("Ad: AdMob", Run ("wait 4", "click Next", "wait 2"));
		Assert.True (Any ("Level3").GetComponent<Button> ().interactable && Marked (3));
		Assert.False (Any ("Level4").GetComponent<Button> ().interactable);
		Run ("click Level2");
		// Exactly one marker shows: picking level 2 moved it off level 3.
		Assert.Equal (new[] { 2 }, Enumerable.Range (1, 10).Where (Marked));
		Run ("click PageRight");
		Assert.True (Shown ("Page2") && Shown ("PageLeft"));
		Assert.False (Shown ("Page1") || Shown ("PageRight"));
		Run ("click PageLeft");
		Assert.True (Shown ("Page1") && Shown ("PageRight"));
		Assert.False (Shown ("Page2") || Shown ("PageLeft"));
		Run ("click Back", "wait 2");
		Assert.True (Shown ("VehicleSelection"));
		Assert.False (Shown ("LevelSelection"));
	}

	[Fact]
	public void PlayStartsTheChosenLevelButNoneAboveTheUnlocked ()
	{
		PlayerPrefs.SetInt ("UnlockedLevel", 3);
		Run ("wait 4", "click Next", "wait 2", "click Play");
		Assert.Equal (3, PlayerPrefs.GetInt ("Level"));
		Assert.Contains ("Scene loaded: Game Play", Run ("wait 2"));
		Program.Boot ();
		PlayerPrefs.SetInt ("UnlockedLevel", 3);
		Run ("wait 4", "click Next", "wait 2", "click Level2", "click Play");
		Assert.Equal (2, PlayerPrefs.GetInt ("Level"));
		Program.Boot ();
		Run ("wait 4", "click Next", "wait 2");
		// Level 5 is locked and click refuses a button that is not interactable, so its handler is
		// called directly; Play must still refuse it, and Level stays 0, the value for a missing
		// key after Boot's clear.
		Any ("Level5").GetComponent<Button> ().onClick ();
		Assert.DoesNotContain ("Game Play", Run ("click Play", "wait 2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Level"));
	}

	[Fact]
	public void RoundPutsOnlyTheChosenTruckAtTheLevelsSpawnWithItsFirstPoint ()
	{
		Assert.Contains ("Ad: AdMob", Round (2, 2));
		var truck = GameObject.Find ("Truck2");
		Assert.False (Shown ("Truck1"));
		Assert.True (truck.GetComponent<RCC_CarControllerV3> ().canControl);
		Assert.Equal (Any ("Spawn2").transform.position, truck.transform.position);
		// Among the numbered spawns, parkings and points, only level 2's spawn, parking and first
		// point are active, listed in creation order, spawn before parking before its points.
		var points = Player.objects.Where (g => g.activeInHierarchy && Regex.IsMatch (g.name, @"^(Spawn|Parking|Point)\d+$|^End$"));
		Assert.Equal (new[] { "Spawn2", "Parking2", "Point1" }, points.Select (g => g.name));
	}

	[Fact]
	public void CollectingFillsTheImageThenRevealsTheNextPointAndLastTheEnd ()
	{
		Round (1);
		Run ("drive Point1", "wait 1");
		// After one second at the point the fill is just over half, and Percent shows it as "5x
		// %".
		Assert.InRange (Any ("ParkingImage").GetComponent<Image> ().fillAmount, 0.5f, 0.6f);
		Assert.Matches (@"^5\d %$", Text ("Percent"));
		Run ("wait 1");
		Assert.False (Shown ("Point1") || Shown ("ParkingImage"));
		Assert.True (Shown ("Point2"));
		Run ("drive Point2", "wait 2");
		Assert.True (Shown ("End"));
		// A level whose last child is a garbage point: finishing it reveals nothing more.
		Any ("End").tag = "Point";
		// Player prints an exception thrown in a script method as "Exception in ...", so its
		// absence shows that finishing this level threw nothing.
		Assert.DoesNotContain ("Exception", Run ("drive End", "wait 2"));
	}

	[Fact]
	public void TimerCountsDownTheLevelsTimeAndRunsOut ()
	{
		Round (2);
		Run ("wait 1.5");
		// Round's 0.1 s and this 1.5 s make 1.6 s gone with 348 whole seconds shown; after 301.6 s
		// the timer shows seconds alone, and after 350.6 s time is up with no earning.
		Assert.Equal (" 5:48", Text ("Timer"));
		Run ("wait 300");
		Assert.Equal (" 48 Sec", Text ("Timer"));
		Run ("wait 49");
		Assert.True (Shown ("TimeUp"));
		Assert.Equal ("$ 0", Text ("Earning"));
		Assert.Equal ("00:00 sec", Text ("TimeLeft"));
	}

	[Fact]
	public void FinishingPaysByTimeLeftOnceAndUnlocksOneLevel ()
	{
		PlayerPrefs.SetInt ("UnlockedLevel", 1);
		Round (1);
		// Exactly one Unity Ads line over the whole finish.
		Assert.Single (Regex.Matches (Finish (), "Ad: Unity Ads"));
		Assert.True (Shown ("Complete") && Shown ("Next"));
		Assert.Equal ("$ 100", Text ("Earning"));
		Assert.Equal ("295 sec", Text ("TimeLeft"));
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal (2, PlayerPrefs.GetInt ("UnlockedLevel"));
		// Next loads level 2, but UnlockedLevel stays 2: the unlock is given once, on finishing.
		Assert.Contains ("Scene loaded: Game Play", Run ("click Next"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (2, PlayerPrefs.GetInt ("UnlockedLevel"));
	}

	[Fact]
	public void FinishingTheLastLevelPaysTheTopRateAndOffersNoNext ()
	{
		Round (10);
		Finish ();
		Assert.True (Shown ("Complete"));
		Assert.False (Shown ("Next"));
		// Level 10 pays 150 where level 1 pays 100.
		Assert.Equal ("$ 150", Text ("Earning"));
	}

	[Fact]
	public void WaterHidesTheFillStopsTheCameraAndCrashesTheRound ()
	{
		Round (1);
		Run ("drive Point1", "wait 0.5", "drive Water", "wait 0.1");
		Assert.False (Shown ("ParkingImage"));
		var camera = Camera.main.transform.position;
		Run ("drive Point1", "wait 2");
		// After the crash the camera no longer follows the truck.
		Assert.Equal (camera, Camera.main.transform.position);
		Assert.True (Shown ("Crashed"));
		Assert.Equal ("$ 0", Text ("Earning"));
	}

	[Fact]
	public void PauseStopsTimeAndMutesUntilResumeAndRestartAndHomeLoadScenes ()
	{
		Round (1);
		// The timer must hold still over five seconds of paused frames: 0.1 s into the round it
		// reads 4:59, and one second after Resume it reads 4:58.
		Assert.Contains ("Ad: Unity Ads", Run ("click Pause", "wait 5"));
		Assert.True (Shown ("PauseMenu"));
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal (" 4:59", Text ("Timer"));
		Run ("click Resume", "wait 1");
		Assert.False (Shown ("PauseMenu"));
		Assert.Equal (1, AudioListener.volume);
		Assert.Equal (" 4:58", Text ("Timer"));
		// Each of these loads its scene in the one frame that click runs after the button.
		Assert.Contains ("Scene loaded: Game Play", Run ("click Pause", "click Restart"));
		Assert.Contains ("Scene loaded: Vehicle Selection", Run ("click Pause", "click Home"));
	}

	[Fact]
	public void CameraFramesTheTruckByItsLengthWithoutTheExhaust ()
	{
		Round (1, 2);
		var camera = Camera.main.GetComponent<RCC_Camera> ();
		// For truck two the framing is distance 11 and height 3.5; level 1 spawns at (100, 1, 0)
		// facing +z, so RCC_Camera puts the camera at (100, 1 + 3.5, 0 - 11).
		Assert.Equal (11, camera.distance, 3);
		Assert.Equal (3.5, camera.height, 3);
		Assert.Equal ("(100.0, 4.5, -11.0)", camera.transform.position.ToString ());
	}

	[Fact]
	public void StoreLinksOpenTheSameAddressesOnBothScreens ()
	{
		var selection = Run ("wait 4", "click MoreApps", "click RateUs").Split ('\n').Where (l => l.StartsWith ("Open URL: https://")).ToArray ();
		Round (1);
		// Driving into the water ends the round on the game-over panel, which carries the round's
		// MoreApps and RateUs buttons.
		Run ("drive Water", "wait 2.1");
		var round = Run ("click MoreApps", "click RateUs").Split ('\n').Where (l => l.StartsWith ("Open URL: https://"));
		// The selection screen opens two different addresses, and the round opens the same two in
		// the same order.
		Assert.Equal (2, selection.Distinct ().Count ());
		Assert.Equal (selection, round);
	}
}
