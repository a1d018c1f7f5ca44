// A stand-in for the Unity engine and its ad network, not the engine: only the members that the scripts
// in src/ call, each doing the plain thing so that they run, and Engine, the frame loop that the example
// and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }
		public override string ToString() { return name; }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy();
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		/// <summary>
		/// Destroys at once, whereas Unity waits until the end of the frame, so here the object is
		/// gone before the caller's next line.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			gameObject.Remove();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag, whereas Unity also sends OnEnable or OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponentInParent<T>() {
			T component = GetComponent<T>();
			return component != null || transform.parent == null ? component : transform.parent.gameObject.GetComponentInParent<T>();
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		internal GameObject Copy() {
			GameObject copy = (GameObject)MemberwiseClone();
			copy.components = components.Select(c => c.CopyTo(copy)).ToList();
			copy.transform = copy.GetComponent<Transform>();
			foreach (Transform child in transform.children)
				child.gameObject.Copy().transform.parent = copy.transform;
			Engine.objects.Add(copy);
			return copy;
		}
		internal void Remove() {
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children)
				child.gameObject.Remove();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual Component CopyTo(GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
	}

	/// <summary>World and local values are stored as set; children do not move with their parent.</summary>
	public class Transform : Component {
		public Vector3 position, localPosition;
		public Quaternion rotation = Quaternion.identity, localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void LookAt(Transform target) {
			double x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
			rotation = Quaternion.Euler((float)(-Math.Atan2(y, Math.Sqrt(x * x + z * z)) * 180 / Math.PI), (float)(Math.Atan2(x, z) * 180 / Math.PI), 0);
		}
		internal override Component CopyTo(GameObject owner) {
			Transform copy = (Transform)base.CopyTo(owner);
			copy.parentTransform = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
		public float drag;
	}
	public class Collider : Component {}
	public class Renderer : Component {
		public bool enabled = true;
	}
	public class AudioSource : Behaviour {
		public float volume = 1;
	}
	public static class AudioListener {
		public static bool pause;
	}
	public class Sprite : Object {}
	public class HideInInspector : Attribute {}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public override string ToString() { return $"({x:F1}, {y:F1}, {z:F1})"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		/// <summary>Degrees about Z, then X, then Y.</summary>
		public static Quaternion Euler(float x, float y, float z) {
			double half = Math.PI / 360;
			double sx = Math.Sin(x * half), cx = Math.Cos(x * half), sy = Math.Sin(y * half), cy = Math.Cos(y * half), sz = Math.Sin(z * half), cz = Math.Cos(z * half);
			return new Quaternion((float)(cz * cy * sx + sz * cx * sy), (float)(cz * cx * sy - sz * cy * sx), (float)(sz * cy * cx - cz * sy * sx), (float)(cz * cy * cx + sz * sy * sx));
		}
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0, 1);
			Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
		public override string ToString() { return $"({x:F1}, {y:F1}, {z:F1}, {w:F1})"; }
	}

	public static class Time {
		public static float timeScale = 1, deltaTime;
	}
	public enum KeyCode { None, Escape }
	public static class Input {
		internal static KeyCode pressed;
		public static bool GetKeyDown(KeyCode key) { return key == pressed; }
	}
	public static class Screen {
		public static int sleepTimeout;
	}
	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	/// <summary>Kept in memory; a missing key reads 0.</summary>
	public static class PlayerPrefs {
		private static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return prefs.GetValueOrDefault(key) is int value ? value : 0; }
		public static float GetFloat(string key) { return prefs.GetValueOrDefault(key) is float value ? value : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class Random {
		private static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Application {
		public static string loadedLevelName;
		/// <summary>Ends the current scene at once and has the host build the named one.</summary>
		public static void LoadLevel(string name) {
			loadedLevelName = name;
			// Unity switches scenes only in a later frame; here the new scene exists before the
			// caller's next line runs.
			Engine.EndScene();
			Engine.LoadScene?.Invoke(name);
		}
		/// <summary>
		/// Prints the URL instead of opening it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL (no browser here): " + url); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The engine's part: the scene's objects, the frame loop, key presses and trigger messages.</summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		private static List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
		private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		private static double time;
		/// <summary>Builds the named scene; set by the host.</summary>
		public static Action<string> LoadScene;

		/// <summary>Runs the coroutine up to its next yield and, if it yields, books it for when its wait has passed.</summary>
		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			// A coroutine that Update starts with a yield of null is due in this same frame's
			// resume pass, whereas Unity resumes it in the next frame.
			if (routine.MoveNext())
				coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
		private static List<MonoBehaviour> Scripts() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();
		}
		private static void Call(MonoBehaviour script, string method, params object[] args) {
			script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
		}

		/// <summary>One frame of the given seconds: Start where due, Update, then the coroutines whose wait has passed in scaled time.</summary>
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			foreach (MonoBehaviour script in Scripts())
				if (started.Add(script))
					Call(script, "Start");
			foreach (MonoBehaviour script in Scripts())
				if (started.Contains(script))
					Call(script, "Update");
			Input.pressed = KeyCode.None;
			time += Time.deltaTime;
			foreach (var coroutine in coroutines.Where(c => c.due <= time + 1e-4).ToList()) {
				coroutines.Remove(coroutine);
				// Only a destroyed owner drops its coroutines, whereas Unity also stops them when
				// the owner's object is deactivated.
				if (coroutine.owner.gameObject)
					Resume(coroutine.owner, coroutine.routine);
			}
		}
		/// <summary>The key reads as pressed in the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.pressed = key; }
		/// <summary>Sends OnTriggerEnter or OnTriggerExit to every script of the object.</summary>
		public static void Send(GameObject target, string message, Collider other) {
			foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
				Call(script, message, other);
		}
		public static void EndScene() {
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			started.Clear();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}
	public class Image : Behaviour {}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}
	/// <summary>The ad network: an ad is ready unless noneReady says none is.</summary>
	public static class Advertisement {
		public static bool noneReady;
		/// <summary>
		/// The placement id is ignored: every placement is ready unless noneReady is set.
		/// </summary>
		public static bool IsReady(string placementId) { return !noneReady; }
		public static void Show(string placementId) { Console.WriteLine("Ad shown: " + placementId); }
		public static void Show(string placementId, ShowOptions options) {
			Show(placementId);
			// Calls back at once, with Finished whenever an ad is ready, whereas Unity Ads calls
			// back after the ad closes and can report Skipped.
			options.resultCallback(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
