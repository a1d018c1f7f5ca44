// The start: it does the engine's part for the scripts in src/. It builds the level scene in code as
// Unity would load it, runs frames and passes typed commands (keys, button clicks, triggers) to the scripts.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Level {
	/// <summary>
	/// The AnimalPlay on the game manager of the last scene Build made. Run and Status act on it,
	/// and a scene that Build skips leaves the old one here.
	/// </summary>
	public static AnimalPlay play;
	/// <summary>
	/// Load parses it and Build copies it into each new AnimalPlay, so levels that the scripts
	/// reload keep the mode given on the command line.
	/// </summary>
	public static AnimalPlay.mode mode;
	/// <summary>
	/// Build builds only these scenes, and Main's loop stops once any other scene is loaded.
	/// </summary>
	static readonly string[] scenes = { "AnimalLevel", "CarLevel", "TrainLevel" };
	const string usage = "usage: wait S | key Escape | click NAME [N] | enter NAME | exit NAME | show NAME";

	/// <summary>Stores the level and car as the main menu would, and loads AnimalLevel.</summary>
	public static void Load(int level, int car, string mode) {
		// Enum.Parse is case-sensitive and throws on an unknown name; Load runs outside Main's
		// try, so a bad MODE ends the program.
		Level.mode = Enum.Parse<AnimalPlay.mode>(mode);
		PlayerPrefs.SetInt("CurrentLevel", level);
		PlayerPrefs.SetInt("car", car);
		// Set before LoadLevel because LoadLevel clears the scene and calls this hook at once;
		// every later LoadLevel from the scripts (Next, Retry, the menus) goes through Build too.
		Engine.LoadScene = Build;
		Application.LoadLevel("AnimalLevel");
	}

	/// <summary>
	/// Setting transform.parent appends the object to its parent's children in creation order,
	/// which the fixed GetChild indices on panels and markers rely on; a null parent leaves it at
	/// the root.
	/// </summary>
	static GameObject Make(string name, GameObject parent) {
		GameObject made = new GameObject(name);
		made.transform.parent = parent?.transform;
		return made;
	}

	static GameObject Collidable<T>(string name, GameObject parent) where T : Component, new() {
		GameObject made = Make(name, parent);
		made.AddComponent<Collider>();
		made.AddComponent<T>();
		return made;
	}

	/// <summary>
	/// Returns for any other scene, so loading MainMenu or LevelSelection leaves an empty scene and
	/// play keeps the old component.
	/// </summary>
	static void Build(string scene) {
		if (!scenes.Contains(scene))
			return;
		GameObject manager = Make("GameManager", null);
		play = manager.AddComponent<AnimalPlay>();
		manager.AddComponent<AD>();
		manager.AddComponent<soundControll>();
		manager.AddComponent<TrollyManagement>();
		manager.AddComponent<LionControll>();
		manager.AddComponent<timer>();
		manager.AddComponent<AudioSource>().enabled = false;
		// Set before any frame, since the engine calls Start only inside Frame.
		play.Mode = mode;
		play.UI = Enumerable.Range(0, 14).Select(i => Make("Panel" + i, null)).ToArray();
		// Must stay the first child of panel 9, because Status reads UI[9].GetChild(0) as the
		// parking text.
		Make("parking_txt", play.UI[9]).AddComponent<Text>();
		Make("FPS", play.UI[9]).AddComponent<Text>();
		GameObject intro = Make("level_txt", play.UI[6]);
		intro.AddComponent<Text>().text = "Level " + PlayerPrefs.GetInt("CurrentLevel");
		// Added disabled, so it neither starts nor types until something enables it; its Start
		// then takes the text set above.
		intro.AddComponent<autotype>().enabled = false;
		Make("score_txt", play.UI[0]).AddComponent<Text>();
		// On panel 3, so its Update runs only while that panel is shown.
		play.UI[3].AddComponent<RandomAd>();
		play.tutorial = Make("Tutorial", null);
		play.tutorial.AddComponent<Tutorial>();
		play.tutorial.SetActive(false);
		play.arrow = Make("Arrow", null);
		play.EnemyContainer = Make("EnemyContainer", null);
		play.levelPropsPostion = Make("PropsPosition", null);
		play._EnemyPosition = Make("EnemyPosition", null);
		// Marker i sits at (10i, 0, 7·(i mod 3)), turned 15i degrees; for example, marker 4 is at
		// (40, 0, 7), turned 60 degrees. The 22 markers cover indices 0..21, which
		// TrollyManagement's paths use.
		for (int i = 0; i < 22; i++) {
			GameObject marker = Make("Marker" + i, play._EnemyPosition);
			marker.AddComponent<Renderer>();
			marker.transform.position = new Vector3(i * 10, 0, i % 3 * 7);
			marker.transform.rotation = Quaternion.Euler(0, i * 15, 0);
		}
		play.train = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			play.train[i] = Make("Train" + (i + 1), null);
			BackGateMotion gate = Make("Gate", play.train[i]).AddComponent<BackGateMotion>();
			gate.doorAnimation = gate.doorOpenOnStart = true;
		}
		GameObject prefabs = Make("Prefabs", null);
		// Inactive, so the prefab originals run no scripts and Find skips them and their children;
		// Instantiate's copies have no parent, so they are active.
		prefabs.SetActive(false);
		GameObject parking = Collidable<AnimalParking>("Parking", prefabs);
		Collidable<front>("front", parking);
		Collidable<back>("back", parking);
		Collidable<left>("left", parking);
		Collidable<right>("right", parking);
		play.Enemy_ = new GameObject[] { parking };
		play.Players = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			play.Players[i] = Collidable<Rigidbody>("Vehicle" + i, prefabs);
			play.Players[i].GetComponent<Rigidbody>().isKinematic = true;
			play.Players[i].AddComponent<AnimalController>().enabled = false;
			Make("Body", play.Players[i]).AddComponent<Collider>();
		}
		play.levelProps = Enumerable.Range(0, 4).Select(i => Make("Props" + i, prefabs)).ToArray();
	}

	/// <summary>Runs one command and returns the status line, or the usage for a command it doesn't know.</summary>
	public static string Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = words.Length > 1 ? words[1] : "";
		switch (words.FirstOrDefault()) {
			case "wait":
				// A second is 50 frames of 0.02 s, so "wait 3.1" runs 155 frames.
				for (int i = (int)Math.Round(float.Parse(name) * 50); i > 0; i--)
					Engine.Frame(0.02f);
				break;
			case "key":
				// One frame follows the press, because the key is cleared after that frame's
				// Updates.
				Engine.PressKey(Enum.Parse<KeyCode>(name));
				Engine.Frame(0.02f);
				break;
			case "click":
				// An unknown name gives a null method and a NullReferenceException, which Main
				// reports; a one-parameter method takes words[2] as an int.
				MethodInfo method = typeof(AnimalPlay).GetMethod(name);
				object result = method.Invoke(play, method.GetParameters().Length == 1 ? new object[] { int.Parse(words[2]) } : null);
				// Invoking an iterator method only builds its enumerator, so it is started as a
				// coroutine on play to run at all.
				if (result is IEnumerator routine)
					play.StartCoroutine(routine);
				break;
			case "enter":
			case "exit":
				// The other collider is the one on play's parent, the car being driven; this
				// throws if play has no parent or no active object has that name.
				Engine.Send(GameObject.Find(name), words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", play.transform.parent.GetComponent<Collider>());
				break;
			case "show":
				GameObject shown = GameObject.Find(name);
				Console.WriteLine($"{shown.name}: tag {shown.tag}, position {shown.transform.position}, rotation {shown.transform.rotation}, localRotation {shown.transform.localRotation}"
					+ (shown.GetComponent<Rigidbody>() is Rigidbody body ? $", drag {body.drag}" : ""));
				foreach (MonoBehaviour script in shown.GetComponents<MonoBehaviour>())
					Console.WriteLine($"  {script.GetType().Name} (enabled {script.enabled}): " + string.Join(", ",
						script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(f => f.Name + " " + f.GetValue(script))));
				break;
			default:
				return usage;
		}
		return Status();
	}

	public static string Status() {
		if (!scenes.Contains(Application.loadedLevelName))
			return Application.loadedLevelName + " loaded: it is not in this project";
		// Null when play has no parent; the Object bool conversion then prints none, and an
		// unlisted car prints index -1.
		Transform car = play.transform.parent;
		return $"{Application.loadedLevelName} level {PlayerPrefs.GetInt("CurrentLevel")} | panels {string.Join(",", Enumerable.Range(0, 14).Where(i => play.UI[i].activeSelf))}"
			+ $" | parking_txt \"{play.UI[9].transform.GetChild(0).GetComponent<Text>().text}\" | Coin {PlayerPrefs.GetInt("Coin")}"
			+ $" | TotalScore {PlayerPrefs.GetInt("TotalScore")} | timeLeft {timer.timeLeft:F2} | driving {(car ? Array.IndexOf(play.PlayerVehicle, car.gameObject) + " " + car.gameObject.name : "none")}";
	}

	static void Main(string[] args) {
		if (args.Length != 3) {
			Console.WriteLine("usage: dotnet run --project example -- LEVEL CAR MODE   (for example 1 1 Test; MODE is Test or Live)");
			return;
		}
		Load(int.Parse(args[0]), int.Parse(args[1]), args[2]);
		Console.WriteLine(Status());
		string line;
		// Ends at the end of input or once a command loads a scene that is not in scenes.
		while (scenes.Contains(Application.loadedLevelName) && (line = Console.ReadLine()) != null) {
			try {
				Console.WriteLine(Run(line));
			} catch (Exception e) {
				// Methods called by click throw wrapped in a TargetInvocationException, so the
				// inner message is shown.
				Console.WriteLine((e.InnerException ?? e).Message + " (" + usage + ")");
			}
		}
	}
}
