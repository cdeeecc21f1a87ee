// The scenes, built in code as the scene files would hold them; sprites, clips and materials are blank.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as a list of named objects. The host's Show, the tests and GameObject.Find all
/// go by these names and by the order of children, so renaming or reordering an object changes what
/// they find or print.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The order sets the game mode. Program.Start uses index + 1, so "Prison" at index 2 starts
	/// mode 3, and the tests use the index to pick the result sprite, so "Temple" gives
	/// MissionSuccess0.
	/// </summary>
	public static readonly string[] Levels = { "Temple", "Run", "Prison", "Dungeon" };

	// Builds the scene in place of the current one and returns its UI script.
	public static MonoBehaviour Build (string scene) {
		// The name is checked before Engine.Reset, so an unknown scene throws and leaves the
		// running scene and its objects untouched.
		if (scene != "MainMenu" && Array.IndexOf (Levels, scene) < 0) {
			throw new ArgumentException ("no scene " + scene);
		}
		// Clearing Engine.objects drops every object of the old scene, so the frame loop no longer
		// runs its scripts. Clearing levelToLoad keeps Program.Frame from building the same scene
		// again.
		Engine.Reset (scene);
		return scene == "MainMenu" ? MainMenu () : Level ();
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.objects. An object with no parent is a
	/// root, and Show prints only roots, reaching the rest through their children.
	/// </summary>
	static GameObject Make (string name, GameObject parent, params Type[] components) {
		var o = new GameObject (name, components);
		if (parent) {
			o.transform.SetParent (parent.transform);
		}
		return o;
	}

	/// <summary>
	/// An inactive object and everything under it are skipped by Find, by the frame loop and by
	/// Show until a script activates it.
	/// </summary>
	static GameObject Hidden (string name, GameObject parent, params Type[] components) {
		GameObject o = Make (name, parent, components);
		o.SetActive (false);
		return o;
	}

	/// <summary>
	/// Names run from name + 0 upward. Blank&lt;AudioClip&gt;("Sound", 14), for example, gives
	/// Sound0 to Sound13, and the tests look for these names in the log.
	/// </summary>
	static T[] Blank<T> (string name, int count) where T : UnityEngine.Object, new() {
		var blanks = new T[count];
		for (int i = 0; i < count; i++) {
			blanks[i] = new T { name = name + i };
		}
		return blanks;
	}

	static MonoBehaviour MainMenu () {
		GameObject sound = Make ("SoundManager", null, typeof(SoundManagerCS));
		var sounds = sound.GetComponent<SoundManagerCS> ();
		sounds.soundSource = Make ("Sounds", sound, typeof(AudioSource)).GetComponent<AudioSource> ();
		sounds.musicSource = Make ("Music", sound, typeof(AudioSource)).GetComponent<AudioSource> ();
		sounds.menuSounds = Blank<AudioClip> ("ButtonTap", 1);
		sounds.musics = Blank<AudioClip> ("MainMenuMusic", 1);

		GameObject player = Make ("Player", null, typeof(InGameScriptCS));
		// The resurrect prompt is a hidden child of "Player". InGameScriptCS.showRessurect
		// activates it when the store opened from the game closes.
		player.GetComponent<InGameScriptCS> ().ressurectMenu = Hidden ("RessurectMenu", player);

		var ui = Make ("UIManager", null, typeof(UIManagerScript)).GetComponent<UIManagerScript> ();
		GameObject menu = Make ("MainMenuCanvas", null, typeof(RectTransform));
		GameObject content = Make ("ContentPanel", menu, typeof(RectTransform), typeof(Animator));
		((RectTransform)content.transform).rect.height = 400;
		ui.contentPanel = content.GetComponent<Animator> ();
		ui.gearImage = Make ("Gear", menu, typeof(Animator)).GetComponent<Animator> ();
		ui.MusicOnImage = new Sprite { name = "MusicOn" };
		ui.MusicOffImage = new Sprite { name = "MusicOff" };
		ui.SoundOnImage = new Sprite { name = "SoundOn" };
		ui.SoundOffImage = new Sprite { name = "SoundOff" };
		ui.musicBtn = Make ("MusicBtn", content, typeof(Image));
		ui.musicBtn.GetComponent<Image> ().sprite = ui.MusicOnImage;
		ui.soundBtn = Make ("SoundBtn", content, typeof(Image));
		ui.soundBtn.GetComponent<Image> ().sprite = ui.SoundOnImage;

		GameObject store = Make ("StoreCanvas", null, typeof(RectTransform));
		Make ("CoinsText", store, typeof(Text));
		Make ("Buttons", store);
		GameObject powerUps = Make ("PowerUps", store);
		// Each row name is both a public field of UIManagerScript, set by reflection, and the
		// PlayerPrefs key that ShopPowerupScriptCS reads. A name with no such field makes GetField
		// return null and SetValue throw.
		foreach (string row in new[] { "Magnetism", "Speed", "Shield", "Ressurect", "Multiplier" }) {
			typeof(UIManagerScript).GetField (row).SetValue (ui, Make (row, powerUps, typeof(ShopPowerupScriptCS), typeof(Text)));
		}
		Make ("MoreCoins", store);
		Make ("Horses", store);
		Make ("Costumes", store);
		ui.transparentBgInStore = Hidden ("TransparentBg", store);
		Make ("NotEnoughCoins", store);
		Make ("AlreadyPurchased", store, typeof(Animation));
		return ui;
	}

	static MonoBehaviour Level () {
		GameObject sound = Make ("SoundManager", null, typeof(SoundManager));
		// The tag lets scripts reach the level's SoundManager through FindGameObjectWithTag.
		sound.tag = "SoundManager";
		var sounds = sound.GetComponent<SoundManager> ();
		sounds.SoundAudioSource = Make ("Sounds", sound, typeof(AudioSource)).GetComponent<AudioSource> ();
		sounds.MusicAudioSource = Make ("Music", sound, typeof(AudioSource)).GetComponent<AudioSource> ();
		sounds.VoiceOverAudioSource = Make ("VoiceOver", sound, typeof(AudioSource)).GetComponent<AudioSource> ();
		// The voice-over starts muted. VoiceOverUnmutedAfterTenSeconds expects it unmuted after
		// ten seconds, and SkipStopsTheLevel expects it never unmuted.
		sounds.VoiceOverAudioSource.mute = true;
		// PlaySound indexes this array directly, so sound ids are 0 to 13, and an id outside that
		// range throws.
		sounds.Sounds = Blank<AudioClip> ("Sound", 14);
		sounds.Musics = Blank<AudioClip> ("Music", 2);

		// PlayerController.Start takes the Animator from its own object, so both components must
		// sit on "Ninja".
		Make ("Ninja", null, typeof(PlayerController), typeof(Animator));

		var ui = Make ("UI", null, typeof(UIController)).GetComponent<UIController> ();
		ui.EnvironemtRoof = Hidden ("Roof", null).transform;
		ui.Ring = Hidden ("Ring", null).transform;
		ui.walls = Blank<Material> ("Wall", 2);

		GameObject canvas = Make ("Canvas", null);
		ui.loadingGO = Hidden ("Loading", canvas);
		Make ("LoadingText", ui.loadingGO);
		Make ("LoadingFlicker", ui.loadingGO);
		ui.theftPanelGO = Make ("TheftPanel", canvas).transform;
		ui.otherPanelGO = Make ("OtherPanel", canvas).transform;
		ui.skipPanelGO = Make ("SkipPanel", canvas).transform;
		GameObject hud = Make ("HUD", canvas);
		ui.HUD_GO = hud.transform;
		ui.PlayerHealthBar = Make ("HealthBar", hud, typeof(Slider)).GetComponent<Slider> ();
		Make ("SuperPower", hud, typeof(Button));
		ui.pauseMenuGO = Hidden ("PauseMenu", canvas).transform;

		GameObject objective = Hidden ("ObjectiveMenu", canvas);
		ui.objectiveMenuGO = objective.transform;
		GameObject objectiveTxt = Make ("ObjectiveText", objective, typeof(Text));
		ui.objectiveTxtGO = objectiveTxt.transform;
		Make ("ObjectiveTip", objective);
		// Children are added in order, so child i is Objective i, from 0 to 7.
		// GameConstants.Treasures_In_Levels picks 0, 2, 3 or 4 by mode, and the rest belong to the
		// other dialogs.
		for (int i = 0; i < 8; i++) {
			Hidden ("Objective" + i, objectiveTxt);
		}

		GameObject result = Hidden ("LevelComplete", canvas);
		ui.levelCompleteMenuGO = result.transform;
		GameObject status = Make ("LevelStatus", result, typeof(Image));
		ui.levelStatusImgGO = status.transform;
		Make ("LevelStatusText", status, typeof(Text));
		// Four sprites for each result, one per mode. The tests expect the sprite at the mode's
		// index, mode - 1.
		ui.missionFailedSprites = Blank<Sprite> ("MissionFailed", 4);
		ui.missionSuccessSprites = Blank<Sprite> ("MissionSuccess", 4);
		ui.moveRightLeftGO = Hidden ("MoveRightLeft", canvas).transform;
		return ui;
	}
}
