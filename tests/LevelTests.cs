/*
 * Loads levels through Level.Load and drives them with Level.Run commands and direct Engine.Send
 * calls, then reads the outcome from active panel indices, PlayerPrefs, timer statics and
 * component flags. The scene, PlayerPrefs, timer and ad state are static and outlive each test, so
 * the constructor resets the prefs, ad readiness and time scale, and every test loads its own
 * level. Console output goes to log, so tests can count ad and OpenURL lines. Start runs 3.1 s of
 * frames, by which time the first test expects the spot and vehicles to be placed and the first
 * vehicle driven.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test loads a level through the example's scene and drives it with the example's commands.</summary>
public class LevelTests {
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every one.
	/// </summary>
	public LevelTests() {
		PlayerPrefs.DeleteAll();
		Advertisement.noneReady = false;
		Time.timeScale = 1;
		Console.SetOut(log);
	}

	static AnimalPlay Start(int level, string mode = "Test", int car = 1) {
		Level.Load(level, car, mode);
		Level.Run("wait 3.1");
		return Level.play;
	}
	static string Panels() { return string.Join(",", Enumerable.Range(0, 14).Where(i => Level.play.UI[i].activeSelf)); }
	static string UIText(int panel) { return Level.play.UI[panel].transform.GetChild(0).GetComponent<Text>().text; }
	/// <summary>
	/// Point 0 of the level's path is the parking spot and point k is the spawn of vehicle k-1;
	/// level 1's path is {0,1,2}, so Marker(1) is marker 1 at (10, 0, 7).
	/// </summary>
	static Vector3 Marker(int point) {
		return Level.play._EnemyPosition.transform.GetChild(Level.play.GetComponent<TrollyManagement>().levelPath[Level.play.currentlevel - 1][point]).position;
	}
	static bool Driven(GameObject vehicle) {
		return vehicle.tag == "Player" && !vehicle.GetComponent<Rigidbody>().isKinematic && vehicle.GetComponent<AnimalController>().enabled;
	}
	/// <summary>
	/// The state Build gives the vehicle prefabs: not tagged Player, kinematic and with the
	/// controller off.
	/// </summary>
	static bool Idle(GameObject vehicle) {
		return vehicle.tag != "Player" && vehicle.GetComponent<Rigidbody>().isKinematic && !vehicle.GetComponent<AnimalController>().enabled;
	}

	[Fact]
	public void LevelOneSpawnsItsSpotAndVehiclesThenHandsControlToTheFirst() {
		Level.Load(1, 1, "Test");
		Level.Run("wait 0.04");
		// Two frames take 0.04 s off level 1's 40 s.
		Assert.Equal(40 - 0.04f, timer.timeLeft, 3);
		// autotype types the first letter at Start and then waits 0.05 s per letter, so only the L
		// of "Level 1" shows after 0.04 s.
		Assert.Equal("L", UIText(6));
		Level.Run("wait 3.06");
		AnimalPlay play = Level.play;
		Assert.Equal(Marker(0), play.parkingArea[0].transform.position);
		Assert.Equal(Marker(1), play.PlayerVehicle[0].transform.position);
		Assert.Equal(Marker(2), play.PlayerVehicle[1].transform.position);
		// Panels 5 and 9 are the in-play display, and panel 9's text counts the two vehicles still
		// to park.
		Assert.Equal("5,9", Panels());
		Assert.Equal(" 2", UIText(9));
		Assert.Equal("Level 1", UIText(6));
		Assert.True(Driven(play.PlayerVehicle[0]));
		Assert.True(Idle(play.PlayerVehicle[1]));
	}

	[Fact]
	public void ParkingPaysCoinsHandsControlOnAndTheLastVehicleCompletes() {
		AnimalPlay play = Start(1);
		GameObject first = play.PlayerVehicle[0], second = play.PlayerVehicle[1];
		// The spot ignores any vehicle that is not the driven one.
		Engine.Send(play.parkingArea[0], "OnTriggerEnter", second.GetComponent<Collider>());
		Assert.Equal(" 2", UIText(9));
		Level.Run("enter Parking(Clone)");
		// The second enter finds PlayerCar already cleared, so only one 100-coin payment is made.
		Level.Run("enter Parking(Clone)");
		Assert.Equal(100, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(" 1", UIText(9));
		Assert.Equal("5", Panels());
		// Control passes to the next vehicle between 1.48 s and 1.5 s after parking; the parked
		// one is then tagged collision, with its controller off.
		Level.Run("wait 1.48");
		Assert.True(Driven(first));
		Level.Run("wait 0.02");
		Assert.True(Driven(second));
		Assert.Same(second, AnimalParking.PlayerCar);
		Assert.Equal("collision", first.tag);
		Assert.False(first.GetComponent<AnimalController>().enabled);
		float timeLeft = timer.timeLeft;
		Level.Run("enter Parking(Clone)");
		Assert.Equal(300, PlayerPrefs.GetInt("Coin"));
		Assert.Equal("0", Panels());
		Assert.Equal(2, PlayerPrefs.GetInt("Car1Level"));
		// Each of the two parked vehicles gives 500, plus 10 per whole second left; with 36.9 s
		// left that is 1000 + 360 = 1360.
		Assert.Equal(2 * 500 + (int)timeLeft * 10, PlayerPrefs.GetInt("TotalScore"));

		// Level 20's path has five points, so it has four vehicles; with car 2, completion shows
		// panel 2 and raises Car2Level to 21 while Car1Level stays at 2.
		Start(20, car: 2);
		for (int i = 0; i < 4; i++) {
			Level.Run("enter Parking(Clone)");
			Level.Run("wait 1.5");
		}
		Assert.Equal("2", Panels());
		Assert.Equal((2, 21), (PlayerPrefs.GetInt("Car1Level"), PlayerPrefs.GetInt("Car2Level")));
	}

	[Fact]
	public void RunningOutOfTimeOffersMoreTimeOrEndsTheLevel() {
		PlayerPrefs.SetInt("Coin", 150);
		Start(1);
		Level.Run("enter Parking(Clone)");
		Level.Run("wait 37");
		// Panel 12, the more-time offer in Test mode, is open; one more second empties the timer
		// and stops time.
		Assert.Equal("12", Panels());
		Level.Run("wait 1");
		Assert.Equal((0f, 0f), (timer.timeLeft, Time.timeScale));
		Level.Run("click getMoreTime");
		Assert.Equal(0.05f, Level.play.transform.parent.GetComponent<Rigidbody>().drag);
		Assert.Equal(30, timer.timeLeft);
		// getMoreTime gives 30 s for 100 coins, taken from the 150 held plus the 100 earned by the
		// parked vehicle.
		Assert.Equal(150 + 100 - 100, PlayerPrefs.GetInt("Coin"));
		Assert.Equal("5,9", Panels());
		Level.Run("wait 1");
		Assert.Equal(29, timer.timeLeft, 3);
		PlayerPrefs.SetInt("Coin", 99);
		// With 99 coins, running out fails the level on panel 4, scored 500 for the one parked
		// vehicle; with 100 coins, the offer opens instead.
		Level.Run("wait 29");
		Assert.Equal("4", Panels());
		Assert.Equal(500, PlayerPrefs.GetInt("TotalScore"));

		// Live mode offers a rewarded video on panel 13 instead, worth 40 s.
		Start(1, "Live");
		Level.Run("wait 37");
		Assert.Equal("13", Panels());
		Level.Run("click getMoreTime");
		Assert.Contains("Ad shown: rewardedVideo", log.ToString());
		Assert.Equal(40, timer.timeLeft);
		Assert.Equal("5,9", Panels());

		// With no ad ready, running out fails the level on panel 4.
		Advertisement.noneReady = true;
		Level.Run("wait 40");
		Assert.Equal("4", Panels());

		PlayerPrefs.SetInt("Coin", 100);
		Start(1);
		Level.Run("wait 37");
		Level.Run("click cancelMoreTime");
		Assert.Equal("4", Panels());
	}

	[Fact]
	public void EscapeAndTheButtonsPauseAndResume() {
		AnimalPlay play = Start(1);
		Level.Run("enter Parking(Clone)");
		Level.Run("key Escape");
		Assert.Equal("3", Panels());
		Assert.False(AnimalPlay.GameStart);
		Assert.True(AudioListener.pause);
		float timeLeft = timer.timeLeft;
		Level.Run("wait 2");
		// While paused, the timer does not move.
		Assert.Equal(timeLeft, timer.timeLeft);
		Assert.Equal("3", Panels());
		Level.Run("key Escape");
		Assert.Equal("5,9", Panels());
		Assert.True(Driven(play.PlayerVehicle[1]));
		Assert.False(AudioListener.pause);
		Level.Run("click Pause");
		Assert.Equal("3", Panels());
		Assert.True(AudioListener.pause);
		Level.Run("click Pause");
		// Over these pauses, two interstitial lines are logged.
		Assert.Equal(2, log.ToString().Split("Ad shown: video").Length - 1);
		Level.Run("click Resume");
		Assert.Equal("5,9", Panels());
		Assert.True(AnimalPlay.GameStart);

		PlayerPrefs.SetInt("Coin", 100);
		// While panel 12 is open, Escape does not switch to the pause panel.
		Level.Run("wait 40");
		Level.Run("key Escape");
		Assert.Equal("12", Panels());
	}

	[Fact]
	public void AFailedLevelScoresItsParkedVehiclesAndEndsOnce() {
		Start(1);
		Level.Run("enter Parking(Clone)");
		Level.Run("wait 1.5");
		Level.Run("click cancelMoreLife");
		Assert.Equal("1", Panels());
		Assert.Equal(500, PlayerPrefs.GetInt("TotalScore"));
		// carLeft 0 lets the completion path run, yet after the failure none of the end methods
		// changes the panels or the score.
		AnimalPlay.carLeft = 0;
		foreach (string end in new[] { "Timeup", "levelFailed", "LeveComplete" })
			Level.Run("click " + end);
		Assert.Equal("1", Panels());
		Assert.Equal(500, PlayerPrefs.GetInt("TotalScore"));
	}

	[Fact]
	public void CompleteHidesTheHudAndArrowThenShowsTheCompletionPanel() {
		AnimalPlay play = Start(1);
		AnimalPlay.carLeft = 0;
		Level.Run("click complete");
		Assert.Equal("5", Panels());
		Assert.False(play.arrow.activeSelf);
		// The completion panel replaces the display between 0.98 s and 1 s after complete.
		Level.Run("wait 0.98");
		Assert.Equal("5", Panels());
		Level.Run("wait 0.02");
		Assert.Equal("0", Panels());
	}

	[Fact]
	public void NextRetryAndTheMenusLoadTheirScenes() {
		// Each tuple holds the level, the Task that Next stores and the scene it loads; each load
		// builds a new AnimalPlay.
		foreach ((int level, int task, string scene) in new[] { (1, 1, "CarLevel"), (2, 2, "AnimalLevel"), (3, 4, "TrainLevel"), (4, 0, "AnimalLevel") }) {
			AnimalPlay play = Start(level);
			Level.Run("click Next");
			Assert.Equal(level + 1, PlayerPrefs.GetInt("CurrentLevel"));
			Assert.Equal(task, PlayerPrefs.GetInt("Task"));
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.NotSame(play, Level.play);
		}
		AnimalPlay last = Start(20);
		// Level 20 is the last, so Next loads nothing and play stays the same.
		Level.Run("click Next");
		Assert.Same(last, Level.play);
		Level.Run("click Retry");
		Assert.NotSame(last, Level.play);
		Assert.Equal("AnimalLevel", Application.loadedLevelName);
		// MainMenu is not built, so these clicks run on the old AnimalPlay.
		Level.Run("click Level");
		Assert.Equal((2, "MainMenu"), (PlayerPrefs.GetInt("UINumber"), Application.loadedLevelName));
		Level.Run("click Menu");
		Assert.Equal((0, "MainMenu"), (PlayerPrefs.GetInt("UINumber"), Application.loadedLevelName));
		Level.Run("click Quit_app");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void TheTutorialShowsOnLevelsOneAndThreeForTheFirstLoads() {
		// The tutorial shows on level 1 when UIcheck is 0 and on level 3 when it is 3, and every
		// load adds 1 to UIcheck.
		foreach ((int level, int uicheck, bool shown) in new[] { (1, 0, true), (2, 0, false), (3, 3, true), (3, 4, false) }) {
			PlayerPrefs.SetInt("UIcheck", uicheck);
			AnimalPlay play = Start(level);
			Assert.Equal(shown, play.tutorial.activeSelf);
			Assert.Equal(uicheck + 1, PlayerPrefs.GetInt("UIcheck"));
		}
		PlayerPrefs.SetInt("UIcheck", 0);
		AnimalPlay tutorial = Start(1);
		// One frame lets Tutorial.Start set tut_active, which Resume needs to show the tutorial
		// again.
		Level.Run("wait 0.02");
		Level.Run("click Pause");
		Assert.False(tutorial.tutorial.activeSelf);
		Level.Run("click Resume");
		Assert.True(tutorial.tutorial.activeSelf);
		Level.Run("click hideTutorial");
		Assert.Equal(2, PlayerPrefs.GetInt("UIcheck"));
		Assert.Equal("5,9", Panels());
	}

	[Fact]
	public void WarningCancelGoesBackToTheLastPanelWithTimeRunning() {
		AnimalPlay play = Start(1);
		// Opens warning panel 7 with time stopped; cancel restores the panels that were open
		// before it, either the display or the pause panel, and sets the time scale back to 1.
		play.SetActiveItem(new[] { 7 });
		Time.timeScale = 0;
		Level.Run("click warning_cancel");
		Assert.Equal("5,9", Panels());
		Assert.Equal(1, Time.timeScale);
		Level.Run("click Pause");
		play.SetActiveItem(new[] { 7 });
		Level.Run("click warning_cancel");
		Assert.Equal("3", Panels());
	}

	[Fact]
	public void CoindeductTakesOneHundredCoins() {
		PlayerPrefs.SetInt("Coin", 250);
		Start(1);
		Level.Run("click coindeduct");
		Assert.Equal(150, PlayerPrefs.GetInt("Coin"));
	}

	[Fact]
	public void ShowScoreAlternatesTimeAndScore() {
		Start(1);
		Level.Run("enter Parking(Clone)");
		Level.Run("wait 1.5");
		Level.Run("enter Parking(Clone)");
		Level.Run("click showScore");
		Level.Run("wait 2");
		Assert.Equal("Time : " + (int)timer.timeLeft, UIText(0));
		Level.Run("wait 2");
		Assert.Equal("Score : " + PlayerPrefs.GetInt("TotalScore"), UIText(0));
	}

	[Fact]
	public void AD1OpensTheStorePageThatRandomAdPicked() {
		Start(1);
		Level.Run("click Pause");
		// 8 is outside the eight pages 0 to 7, so no URL opens; the numbers 0 to 7 open eight
		// different URLs.
		RandomAd.AdNumber = 8;
		Level.Run("click AD1");
		Assert.DoesNotContain("OpenURL", log.ToString());
		for (RandomAd.AdNumber = 0; RandomAd.AdNumber < 8; RandomAd.AdNumber++)
			Level.Run("click AD1");
		Assert.Equal(8, log.ToString().Split('\n').Where(line => line.StartsWith("OpenURL")).Distinct().Count());
		RandomAd.AdLoaded = false;
		// After Pause, panel 3 is shown, so RandomAd's Update picks a page within one frame.
		Level.Run("wait 0.02");
		Assert.True(RandomAd.AdLoaded);
		Assert.InRange(RandomAd.AdNumber, 0, 7);
	}

	[Fact]
	public void CheckPostionMovesTheSecondSpotAlongTheMarkersAndStops() {
		AnimalPlay play = Start(1);
		// Enough time that it never runs out over 22 markers at 5 s each.
		timer.timeLeft = 1000;
		play.parkingArea[1] = new GameObject("second spot");
		Level.Run("click checkPostion");
		Transform markers = play._EnemyPosition.transform;
		for (int i = 0; i < markers.childCount; i++) {
			Level.Run("wait 5");
			Assert.Equal(markers.GetChild(i).position, play.parkingArea[1].transform.position);
		}
		play.parkingArea[1].transform.position = new Vector3(-1, 0, 0);
		// Once off the markers, the spot stays where it was put.
		Level.Run("wait 10");
		Assert.Equal(new Vector3(-1, 0, 0), play.parkingArea[1].transform.position);
	}

	[Fact]
	public void DeleteUnusedItemKeepsOnlyTheOneAtCarN() {
		AnimalPlay play = Start(1);
		GameObject[] items = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
		play.DeleteUnusedItem(items, 1);
		// The bool conversion gives false for destroyed objects, so only items[1] is kept.
		Assert.Equal(new[] { false, true, false }, items.Select(item => (bool)item));
	}

	[Fact]
	public void TheArrowLooksAtTheSpotAndTakesTheCarsOffset() {
		AnimalPlay play = Start(1);
		play.parkingArea[0].transform.position = new Vector3(10, 0, 10);
		Level.Run("wait 0.02");
		// The arrow turns to face the spot, checked against the y component of a 45-degree yaw.
		Assert.Equal(Quaternion.Euler(0, 45, 0).y, play.arrow.transform.rotation.y, 3);
		AnimalPlay.carLeft = 0;
		play.parkingArea[0].transform.position = new Vector3(-10, 0, 10);
		Level.Run("wait 0.02");
		// With carLeft 0 the arrow no longer turns, so it keeps the earlier 45 degrees even though
		// the spot moved.
		Assert.Equal(Quaternion.Euler(0, 45, 0).y, play.arrow.transform.rotation.y, 3);
		Level.Load(1, 2, "Test");
		Level.Run("wait 0.02");
		// Car 2 takes arrowDistance[1][0], (0, 6, 0), as the arrow's local offset.
		Assert.Equal(Level.play.GetComponent<TrollyManagement>().arrowDistance[1][0], Level.play.arrow.transform.localPosition);
	}

	[Fact]
	public void TheGateOpensClosesOrStays() {
		Start(1);
		BackGateMotion gate = GameObject.Find("Gate").GetComponent<BackGateMotion>();
		// A gate opened on start shows a negative x rotation; with doorOpenOnStart off and trigger
		// animation on, it closes toward zero, and with doorAnimation off it stays put.
		Assert.InRange(gate.transform.localRotation.x, -0.87f, -0.8f);
		gate.doorOpenOnStart = false;
		gate.doorAnimationOnTrigger = true;
		Level.Run("wait 4");
		Assert.InRange(gate.transform.localRotation.x, -0.2f, 0);
		gate.doorAnimation = false;
		Quaternion rotation = gate.transform.localRotation;
		Level.Run("wait 1");
		Assert.Equal(rotation, gate.transform.localRotation);
	}

	[Fact]
	public void TheSensorsTurnTrueWhenThePlayerLeaves() {
		AnimalPlay play = Start(1);
		Collider other = play.PlayerVehicle[1].GetComponent<Collider>();
		foreach (string sensor in new[] { "front", "back", "left", "right" }) {
			MonoBehaviour script = GameObject.Find(sensor).GetComponent(sensor) as MonoBehaviour;
			// Reads the sensor's first public field, which turns true when the driven car's
			// collider exits and false when it enters; the other vehicle's collider changes
			// nothing.
			Func<bool> clear = () => (bool)script.GetType().GetFields()[0].GetValue(script);
			Assert.False(clear());
			Level.Run("exit " + sensor);
			Assert.True(clear());
			Engine.Send(script.gameObject, "OnTriggerEnter", other);
			Assert.True(clear());
			Level.Run("enter " + sensor);
			Assert.False(clear());
			Engine.Send(script.gameObject, "OnTriggerExit", other);
			Assert.False(clear());
		}
	}

	[Fact]
	public void ResetPostionPutsTheVehicleBackOnItsSpawnMarkerOrTheStoredPosition() {
		AnimalPlay play = Start(1);
		GameObject vehicle = play.PlayerVehicle[0];
		vehicle.transform.position = new Vector3(5, 0, 5);
		vehicle.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 2);
		// resetPostion puts the vehicle back on its spawn marker and zeroes its velocity; once
		// newPostion is set, the vehicle goes there instead.
		Level.Run("click resetPostion");
		Assert.Equal(Marker(1), vehicle.transform.position);
		Assert.Equal(new Vector3(0, 0, 0), vehicle.GetComponent<Rigidbody>().velocity);
		play.newPostion = new Vector3(3, 1, 4);
		Level.Run("click resetPostion");
		Assert.Equal(play.newPostion, vehicle.transform.position);
	}
}
