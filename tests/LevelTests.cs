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

	public LevelTests() {
		PlayerPrefs.DeleteAll();
		Advertisement.noneReady = false;
		Console.SetOut(log);
	}

	static AnimalPlay Start(int level, string mode = "Test", int car = 1) {
		Level.Load(level, car, mode);
		Level.Run("wait 3.1");
		return Level.play;
	}
	static string Panels() { return string.Join(",", Enumerable.Range(0, 14).Where(i => Level.play.UI[i].activeSelf)); }
	static string UIText(int panel) { return Level.play.UI[panel].transform.GetChild(0).GetComponent<Text>().text; }
	static Vector3 Marker(int point) {
		return Level.play._EnemyPosition.transform.GetChild(Level.play.GetComponent<TrollyManagement>().levelPath[Level.play.currentlevel - 1][point]).position;
	}
	static bool Driven(GameObject vehicle) {
		return vehicle.tag == "Player" && !vehicle.GetComponent<Rigidbody>().isKinematic && vehicle.GetComponent<AnimalController>().enabled;
	}

	static bool Idle(GameObject vehicle) {
		return vehicle.tag != "Player" && vehicle.GetComponent<Rigidbody>().isKinematic && !vehicle.GetComponent<AnimalController>().enabled;
	}

	[Fact]
	public void LevelOneSpawnsItsSpotAndVehiclesThenHandsControlToTheFirst() {
		Level.Load(1, 1, "Test");
		Level.Run("wait 0.04");
		Assert.Equal(40 - 0.04f, timer.timeLeft, 3);
		Assert.Equal("L", UIText(6));
		Level.Run("wait 3.06");
		AnimalPlay play = Level.play;
		Assert.Equal(Marker(0), play.parkingArea[0].transform.position);
		Assert.Equal(Marker(1), play.PlayerVehicle[0].transform.position);
		Assert.Equal(Marker(2), play.PlayerVehicle[1].transform.position);
		Assert.Equal("5,9", Panels());
		Assert.Equal(" 2", UIText(9));
		Assert.Equal("Level 1", UIText(6));
		Assert.True(Driven(play.PlayerVehicle[0]));
		Assert.True(Idle(play.PlayerVehicle[1]));
	}
}
