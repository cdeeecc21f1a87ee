// A plain stand-in for the Unity engine, which no registry serves: only the members that the scripts
// and the host call. Engine is the host's part (the frame loop), not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		/// <summary>
		/// Only a null reference gives false here. Unity's operator also gives false for an object
		/// that has been destroyed.
		/// </summary>
		public static implicit operator bool (Object o) { return (object)o != null; }
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string pName, params Type[] pComponents) {
			name = pName;
			transform = Array.IndexOf (pComponents, typeof(RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			Attach (transform);
			foreach (Type t in pComponents) {
				if (t != typeof(RectTransform)) AddComponent (t);
			}
			Engine.objects.Add (this);
		}

		void Attach (Component c) { c.gameObject = this; components.Add (c); }
		public Component AddComponent (Type t) { var c = (Component)Activator.CreateInstance (t); Attach (c); return c; }
		public void SetActive (bool value) { activeSelf = value; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Component GetComponent (Type t) { return components.Find (t.IsInstanceOfType); }
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }
		public Animation animation { get { return GetComponent<Animation> (); } }
		// Like Unity, both see only active objects.
		public static GameObject Find (string pName) { return Engine.objects.Find (o => o.name == pName && o.activeInHierarchy); }
		/// <summary>
		/// Any string works as a tag here, and an unknown tag just finds nothing. Unity throws for
		/// a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string pTag) { return Engine.objects.Find (o => o.tag == pTag && o.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Component GetComponent (Type t) { return gameObject.GetComponent (t); }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool started;
		List<KeyValuePair<float, IEnumerator>> routines = new List<KeyValuePair<float, IEnumerator>> ();
		List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>> ();

		// Runs at once up to the first yield, then from the frame loop when its wait is over.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) {
				var wait = routine.Current as WaitForSeconds;
				routines.Add (new KeyValuePair<float, IEnumerator> (Time.time + (wait != null ? wait.seconds : 0), routine));
			}
		}
		public void StopAllCoroutines () { routines.Clear (); }
		public void Invoke (string methodName, float time) { invokes.Add (new KeyValuePair<float, string> (Time.time + time, methodName)); }
		public static void print (object message) { Debug.Log (message); }

		internal void Call (string methodName) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) m.Invoke (this, null);
		}

		internal void RunDue () {
			foreach (var i in invokes.FindAll (i => i.Key <= Time.time)) {
				invokes.Remove (i);
				Call (i.Value);
			}
			foreach (var r in routines.FindAll (r => r.Key <= Time.time)) {
				if (routines.Remove (r)) StartCoroutine (r.Value);
			}
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Transform parent;
		List<Transform> children = new List<Transform> ();

		/// <summary>
		/// Unity's SetParent also removes the child from its old parent and accepts null for no
		/// parent. Here the old parent keeps the child, and null throws.
		/// </summary>
		public void SetParent (Transform p) { parent = p; p.children.Add (this); }
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return children.GetEnumerator (); }
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
		/// <summary>
		/// A plain field that can be set here. Unity's rect is read-only and computed from the
		/// anchors and size.
		/// </summary>
		public Rect rect;
	}

	public struct Vector2 { public float x, y; }

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect { public float height; }

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public class Shader : Object {
		/// <summary>
		/// Unity returns null for a shader it can't find. This stub makes a shader for any name.
		/// </summary>
		public static Shader Find (string pName) { return new Shader { name = pName }; }
	}

	public class Material : Object {
		public Shader shader;
		public Color color;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public enum ScreenOrientation { LandscapeLeft }
	public static class Screen { public static ScreenOrientation orientation; }

	public static class Application {
		public static string loadedLevelName, levelToLoad;
		// The host loads the level at the end of the frame.
		public static void LoadLevel (string pName) { levelToLoad = pName; }
		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }
	}

	public enum KeyCode { Escape }
	public static class Input {
		public static KeyCode? keyUp;
		public static bool GetKeyUp (KeyCode key) { return keyUp == key; }
	}

	public static class Time {
		public static float timeScale = 1, time;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float s) { seconds = s; }
	}

	// Values live in memory; Save writes them to the file that Load reads at the next start.
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) { int v; return prefs.TryGetValue (key, out v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void Save () {
			var lines = new List<string> ();
			foreach (var p in prefs) lines.Add (p.Key + "=" + p.Value);
			System.IO.File.WriteAllLines (path, lines);
		}
		public static void Load () {
			prefs.Clear ();
			if (!System.IO.File.Exists (path)) return;
			foreach (string line in System.IO.File.ReadAllLines (path)) {
				int i = line.LastIndexOf ('=');
				prefs[line.Substring (0, i)] = int.Parse (line.Substring (i + 1));
			}
		}
	}

	/// <summary>
	/// Only logs: SetBool logs when a value changes, and SetTrigger logs every call. No states or
	/// transitions run, unlike Unity's Animator.
	/// </summary>
	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public bool GetBool (string pName) { bool v; return bools.TryGetValue (pName, out v) && v; }
		public void SetBool (string pName, bool value) {
			if (GetBool (pName) != value) Debug.Log (gameObject.name + " " + pName + " " + value);
			bools[pName] = value;
		}
		public void SetTrigger (string pName) { Debug.Log (gameObject.name + " animates " + pName); }
	}

	public class Animation : Behaviour {
		public bool isPlaying;
		public void Play () { isPlaying = true; Debug.Log (gameObject.name + " animation plays"); }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		bool muted;
		public bool mute { get { return muted; } set { muted = value; Debug.Log ("sound " + gameObject.name + (value ? " muted" : " unmuted")); } }
		public void Play () { Debug.Log ("sound " + gameObject.name + " plays " + clip.name); }
		public void Stop () { Debug.Log ("sound " + gameObject.name + " stops"); }
	}

	// The host's part: it starts each level in a new scene and runs its frames.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();

		public static void Reset (string level) {
			objects.Clear ();
			Application.loadedLevelName = level;
			Application.levelToLoad = null;
		}

		// Start once for each new script of an active object, then Update, then due Invokes and coroutines.
		public static void Frame (float deltaTime) {
			Time.time += deltaTime * Time.timeScale;
			var scripts = new List<MonoBehaviour> ();
			foreach (GameObject o in objects.ToArray ()) {
				if (o.activeInHierarchy) scripts.AddRange (o.components.FindAll (c => c is MonoBehaviour && ((MonoBehaviour)c).enabled).ConvertAll (c => (MonoBehaviour)c));
			}
			foreach (MonoBehaviour s in scripts) {
				if (!s.started) { s.started = true; s.Call ("Start"); }
			}
			foreach (MonoBehaviour s in scripts) s.Call ("Update");
			foreach (MonoBehaviour s in scripts) s.RunDue ();
			Input.keyUp = null;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }
	public class Image : Behaviour {
		public Sprite sprite;
		/// <summary>
		/// Empty here. Unity's resizes the image to its sprite.
		/// </summary>
		public void SetNativeSize () { }
	}
	public class Slider : Behaviour { public float maxValue, value; }
	public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.SocialPlatforms { }
