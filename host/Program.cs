// The host: stands in for the Unity player. It starts a scene, runs its frames and reads typed commands.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public const float FrameTime = 0.1f;
	static MonoBehaviour script;

	static void Main (string[] args) {
		Start (args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Command (line);
		}
		// Unity saves the prefs when the game quits.
		PlayerPrefs.Save ();
	}

	// A level scene started directly gets its mode, as the level selection would set it.
	public static void Start (string scene) {
		PlayerPrefs.Load ();
		int mode = Array.IndexOf (Scenes.Levels, scene) + 1;
		if (mode > 0) {
			GameConstants.currentGameMode = mode;
		}
		Application.LoadLevel (scene);
		Frame ();
	}

	// Runs one command, then a frame.
	public static void Command (string line) {
		string[] words = line.Trim ().Split (new[] { ' ' }, 2);
		try {
			switch (words[0]) {
			case "click": Click (words[1]); break;
			case "key": Input.keyUp = (KeyCode)Enum.Parse (typeof(KeyCode), words[1]); break;
			case "wait":
				for (float t = float.Parse (words[1]); t > FrameTime / 2; t -= FrameTime) {
					Frame ();
				}
				break;
			case "set":
				string[] field = words[1].Split (' ');
				FieldInfo f = typeof(GameConstants).GetField (field[0]);
				f.SetValue (null, Convert.ChangeType (field[1], f.FieldType));
				break;
			case "show": Show (); break;
			default: Console.WriteLine ("unknown command: " + line); break;
			}
			Frame ();
		} catch (Exception e) {
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
		}
	}

	// A level loaded by a script replaces the scene at the end of the frame, and starts.
	static void Frame () {
		Engine.Frame (FrameTime);
		if (Application.levelToLoad != null) {
			Console.WriteLine ("scene " + Application.levelToLoad);
			script = Scenes.Build (Application.levelToLoad);
			Frame ();
		}
	}

	// As a button's onClick: the argument as a string, or for a Button parameter the Button of that name.
	static void Click (string call) {
		string[] words = call.Split (new[] { ' ' }, 2);
		MethodInfo m = script.GetType ().GetMethod (words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		if (m == null) {
			Console.WriteLine ("no script has " + words[0]);
			return;
		}
		ParameterInfo[] p = m.GetParameters ();
		object arg = p.Length == 0 ? null : p[0].ParameterType == typeof(Button) ? GameObject.Find (words[1]).GetComponent<Button> () : (object)words[1];
		m.Invoke (script, p.Length == 0 ? null : new[] { arg });
	}

	static void Show () {
		foreach (GameObject o in Engine.objects) {
			if (o.transform.parent == null) {
				Print (o, "");
			}
		}
		var ui = script as UIController;
		if (ui) {
			foreach (Material wall in ui.walls) {
				Console.WriteLine (wall.name + ": " + (wall.shader ? wall.shader.name : "") + " " + wall.color);
			}
		}
		Console.WriteLine ("timeScale=" + Time.timeScale + Fields (typeof(GameConstants), null));
		GameObject player = GameObject.Find ("Ninja");
		if (player) {
			Console.WriteLine ("Ninja:" + Fields (typeof(PlayerController), player.GetComponent<PlayerController> ()));
		}
	}

	static void Print (GameObject o, string indent) {
		if (!o.activeSelf) {
			return;
		}
		string line = indent + o.name;
		if (o.transform.localPosition.y != 0) line += " at y " + o.transform.localPosition.y;
		var rect = o.transform as RectTransform;
		if (rect && rect.anchoredPosition.y != 0) line += " anchored at y " + rect.anchoredPosition.y;
		var text = o.GetComponent<Text> ();
		if (text) line += " \"" + text.text + "\"";
		var image = o.GetComponent<Image> ();
		if (image && image.sprite) line += " [" + image.sprite.name + "]";
		var slider = o.GetComponent<Slider> ();
		if (slider) line += " " + slider.value + "/" + slider.maxValue;
		var button = o.GetComponent<Button> ();
		if (button) line += button.interactable ? " (on)" : " (off)";
		Console.WriteLine (line);
		foreach (Transform child in o.transform) {
			Print (child.gameObject, indent + "  ");
		}
	}

	static string Fields (Type type, object target) {
		string line = "";
		foreach (FieldInfo f in type.GetFields (BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			if (!f.FieldType.IsArray) line += " " + f.Name + "=" + f.GetValue (target);
		}
		return line;
	}
}
