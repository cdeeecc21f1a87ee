// One test for each thing the two scripts do, each starting the host and typing its commands, then
// the rules that they rest on. A show's screen ends where its "timeScale=" line begins.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test but one runs the host as a child process with its own prefs folder.
/// HealthBarFollowsThePlayer builds a scene inside this process, on Engine's static object list.
/// </summary>
public class Jobs {
	// Starts the host in the folder that keeps its prefs, types the commands and returns what it printed.
	static string PlayIn (string folder, string scene, params string[] commands) {
		// The working folder is where the host's relative "PlayerPrefs.txt" is read and written,
		// so tests that share a folder share their progress.
		var start = new ProcessStartInfo ("dotnet", new[] { Path.Combine (AppContext.BaseDirectory, "Host.dll"), scene }) {
			RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder
		};
		using (Process host = Process.Start (start)) {
			// All commands are written at once, then input is closed. The host's ReadLine then
			// returns null, its loop ends and it saves the prefs. Without Close the host would
			// wait for input and ReadToEnd would never return.
			host.StandardInput.Write (string.Join ("\n", commands) + "\n");
			host.StandardInput.Close ();
			// Output is read to the end before WaitForExit, so the host can't block on a full
			// output pipe while the test waits for it to exit.
			string output = host.StandardOutput.ReadToEnd ();
			host.WaitForExit ();
			return output;
		}
	}

	static string Play (string scene, params string[] commands) { return PlayIn (Folder (), scene, commands); }
	/// <summary>
	/// Split at every "timeScale=" line. s[i] holds everything printed up to show i, and s[i + 1]
	/// begins with that show's fields, so s[1] starting with "1 GameStatus=2 " means timeScale 1
	/// and status 2 at the first show.
	/// </summary>
	static string[] Shows (string scene, params string[] commands) { return Play (scene, commands).Split ("timeScale="); }
	/// <summary>
	/// A new empty folder has no prefs file, so Load leaves every pref at its default.
	/// </summary>
	static string Folder () { return Directory.CreateTempSubdirectory ().FullName; }
	/// <summary>
	/// Splitting on the part gives one more piece than there are matches. "xAyAz" split on "A"
	/// gives three pieces, so two matches.
	/// </summary>
	static int Count (string text, string part) { return text.Split (part).Length - 1; }

	[Theory]
	[InlineData ("Temple", "TheftPanel", "OtherPanel", "Locate & Recover the Treasure in the temple!")]
	[InlineData ("Prison", "OtherPanel", "TheftPanel", "You are in a jail. Escape here alive!")]
	public void LevelStart (string scene, string panel, string otherPanel, string objective) {
		// With 0.1 s frames, "wait 1" runs ten frames (t = 1.0, 0.9 down to 0.1, stopping once t
		// is below 0.05), plus the frame after every command: 1.1 s in all. "wait 1.2" runs 13
		// frames.
		string[] s = Shows (scene, "show", "wait 1", "show", "wait 1.2", "show");
		// s[0] also holds what the scene printed while it started, before the first show.
		Assert.Contains ("sound Music plays Music1\n", s[0]);
		Assert.Contains ("\nRoof\nCanvas\n  Loading\n    LoadingText\n", s[0]);
		Assert.Contains ("\n  " + panel + "\n", s[0]);
		Assert.DoesNotContain (otherPanel, s[0]);
		Assert.Contains ("Wall0: Mobile/Bumped Diffuse", s[0]);
		Assert.DoesNotContain ("Loading", s[1]);
		Assert.DoesNotContain ("ObjectiveMenu", s[1]);
		Assert.Contains ("  ObjectiveMenu\n    ObjectiveText \"" + objective + "\"\n      Objective0\n    ObjectiveTip\n", s[2]);
		Assert.DoesNotContain ("  HUD\n", s[2]);
	}

	[Fact]
	public void ObjectiveDialogs () {
		// "set GameStatus 2" pauses the game by hand before ObjectiveButton is clicked on the exit
		// objective.
		string[] s = Shows ("Temple", "wait 3", "click ObjectiveButton", "wait 1.5", "show",
			"click showEyeEffectDialog", "show", "set GameStatus 2", "click ObjectiveButton", "show",
			"click showRingForLevelComplete", "show", "click ObjectiveButton", "wait 6", "click ObjectiveButton", "wait 2", "show");
		Assert.Contains ("  MoveRightLeft\n", s[0]);
		Assert.Contains ("    ObjectiveText \"Use Eye button to screen the area.\"\n      Objective6\n", s[1]);
		Assert.DoesNotContain ("ObjectiveTip", s[1]);
		Assert.DoesNotContain ("  HUD\n", s[1]);
		Assert.Contains ("  HUD\n", s[2]);
		Assert.DoesNotContain ("ObjectiveMenu", s[2]);
		// s[3] starts with the fields of the third show, taken after ObjectiveButton ran while
		// paused. Its screen comes from the fourth show, after the ring.
		Assert.StartsWith ("1 GameStatus=-1 ", s[3]);
		Assert.Contains ("\nRing\n", s[3]);
		Assert.Contains ("    ObjectiveText \"Exit the temple and find your horse.\"\n      Objective1\n    ObjectiveTip\n", s[3]);
		// The hint flipped six times and isn't started again in this scene.
		Assert.DoesNotContain ("MoveRightLeft", s[4]);
	}

	[Fact]
	public void Pause () {
		string[] s = Shows ("Temple", "click PuaseButton", "show", "click ResumeButton", "show");
		// The log lines must come in this order: ad, analytics, then the two sounds.
		Assert.Contains ("ad 3 (none shown)\nanalytics: Pause Game\nsound Sounds plays Sound0\nsound Sounds plays Sound13\n", s[0]);
		Assert.Contains ("  PauseMenu\n", s[0]);
		Assert.DoesNotContain ("  HUD\n", s[0]);
		// The pause menu leaves timeScale at 1 while the status is 2.
		Assert.StartsWith ("1 GameStatus=2 ", s[1]);
		Assert.Contains ("  HUD\n", s[1]);
		Assert.DoesNotContain ("PauseMenu", s[1]);
		Assert.StartsWith ("1 GameStatus=-1 ", s[2]);
	}

	[Fact]
	public void EscapePausesResumesOrGoesHome () {
		// "key" sets Input.keyUp for a single frame. Engine.Frame clears it, so each Escape counts
		// once.
		string[] s = Shows ("Temple", "key Escape", "show", "key Escape", "show",
			"set GameStatus 1", "click showLevelCompleteDialog", "key Escape", "show");
		Assert.Contains ("  PauseMenu\n", s[0]);
		Assert.DoesNotContain ("PauseMenu", s[1]);
		// Escape on the result screen loads the main menu, and the host prints the scene line.
		Assert.Contains ("scene MainMenu\n", s[2]);
	}

	[Fact]
	public void HudActionsReachThePlayer () {
		// Each click runs one frame, so PlayerController hands on each flag before the next click
		// sets another. LegHit is expected to reach the animator as the Kick trigger.
		string output = Play ("Temple", "click Running", "click Walking", "click StopWalkingAndRunning",
			"click GotHit", "click WeaponHit", "click LegHit", "click Death", "click DeathRecovery", "show");
		// The stub Animator logs a bool only when it changes, so this order shows each move in
		// turn and then the stop clearing both.
		Assert.Contains ("Ninja isRunning True\nNinja isWalking True\nNinja isWalking False\nNinja isRunning False\n", output);
		foreach (string action in new[] { "GotHit", "WeaponHit", "Kick", "Death", "DeathRecovery" }) {
			Assert.Contains ("Ninja animates " + action + "\n", output);
		}
		// One GotHit at 10 damage leaves 90. isStopWalking stays true because only a new move
		// clears it.
		Assert.Contains ("Ninja: PlayerHealth=90 HitDamage=10 isWeaponHit=False isGotHit=False isSuperPower=False isDeath=False isDeathRecovery=False isKickking=False isStopWalking=True isWalking=False isRunning=False\n", output);
	}

	[Fact]
	public void SuperPowerButtonComesBack () {
		// The second word names a Button: Program.Click finds the object "SuperPower" and passes
		// its Button. The 4.5 s wait runs about 46 frames, and the button is expected back on half
		// a second later.
		string[] s = Shows ("Temple", "wait 3", "click ObjectiveButton", "click SuperPower SuperPower", "wait 4.5", "show", "wait 0.5", "show");
		Assert.Contains ("Ninja animates SuperPower\n", s[0]);
		Assert.Contains ("    SuperPower (off)\n", s[0]);
		Assert.Contains ("    SuperPower (on)\n", s[1]);
	}

	[Fact]
	public void SeeThroughWalls () {
		// Two clicks, but PlaySound skips a sound id that is the last one played.
		string[] s = Shows ("Temple", "click showBehindTheWall", "click showBehindTheWall", "show", "click HideBehindTheWall", "show");
		// A sound is not started again while it is the last one played.
		Assert.Equal (1, Count (s[0], "sound Sounds plays Sound0\n"));
		// The colour is printed by the stub Color.ToString as raw floats.
		Assert.Contains ("Wall1: Mobile/Transparent/Vertex Color RGBA(0.3764706, 0.3764706, 0.3764706, 0.43137255)\n", s[0]);
		Assert.Contains ("Wall1: Mobile/Bumped Diffuse", s[1]);
	}

	[Fact]
	public void ResultScreen () {
		string folder = Folder ();
		// Clicking twice must log "GS:" only once.
		string output = PlayIn (folder, "Temple", "set GameStatus 1", "click showLevelCompleteDialog", "click showLevelCompleteDialog", "show");
		Assert.Contains ("GS:1\nsound Sounds plays Sound1\nanalytics: Level Completed:Level:1:Stage:1\nad 2 (none shown)\n", output);
		Assert.Equal (1, Count (output, "GS:"));
		Assert.Contains ("  LevelComplete\n    LevelStatus [MissionSuccess0]\n      LevelStatusText \"You recovered the treasure!\"\n", output);
		Assert.DoesNotContain ("  HUD\n", output);
		Assert.DoesNotContain ("SkipPanel", output);
		// The prefs file exists because the host saves on exit. A Temple success stores mode 2.
		Assert.Contains ("currentGameMode=2", File.ReadAllText (Path.Combine (folder, "PlayerPrefs.txt")));
	}

	// Scene, status, level and unlocked level; then the mode, level and unlocked level that follow.
	[Theory]
	[InlineData ("Temple", 1, 1, 1, 2, 1, 1)]
	[InlineData ("Run", 1, 2, 2, 1, 3, 3)]
	[InlineData ("Run", 1, 1, 2, 1, 1, 2)]
	[InlineData ("Prison", 1, 1, 1, 1, 1, 1)]
	[InlineData ("Temple", 0, 1, 1, 3, 1, 1)]
	[InlineData ("Prison", 0, 1, 1, 4, 1, 1)]
	[InlineData ("Dungeon", 0, 2, 2, 1, 2, 2)]
	public void ResultAdvancesStageAndLevel (string scene, int status, int level, int unlocked, int mode, int nextLevel, int nextUnlocked) {
		// For example, the row ("Run", 1, 2, 2, 1, 3, 3) is a success in Run on level 2: it goes
		// back to mode 1 on level 3 and unlocks 3. The row ("Run", 1, 1, 2, …) replays level 1 and
		// leaves the unlock at 2.
		string output = Play (scene, "set currentLevel " + level, "set unlockLevel " + unlocked, "set GameStatus " + status, "click showLevelCompleteDialog", "show");
		Assert.Contains ("GameStatus=" + status + " currentGameMode=" + mode + " unlockGameMode=" + mode + " currentLevel=" + nextLevel + " unlockLevel=" + nextUnlocked + " ", output);
		// The sprite's number is the scene's index in Scenes.Levels, which is mode - 1.
		Assert.Contains ("[Mission" + (status == 1 ? "Success" : "Failed") + Array.IndexOf (Scenes.Levels, scene) + "]", output);
	}

	[Fact]
	public void ContinueLoadsTheNextStage () {
		// The first Continue goes from Temple to Run. The second, after Run, goes to the main menu
		// with level 2 and level selection on.
		string output = Play ("Temple", "set GameStatus 1", "click showLevelCompleteDialog", "click ContinueButton",
			"set GameStatus 1", "click showLevelCompleteDialog", "click ContinueButton", "show");
		Assert.Contains ("scene Run\n", output);
		Assert.Contains ("scene MainMenu\n", output);
		Assert.Contains (" currentLevel=2 unlockLevel=2 isLevelSelection=True\n", output);
	}

	[Fact]
	public void RestartAndHome () {
		string[] s = Shows ("Prison", "click GotHit", "click RestartButton", "show", "click HomeButton", "show");
		// The scene is loaded once at start and once by Restart. The rebuilt scene has a new
		// PlayerController, so health is back to 100.
		Assert.Equal (2, Count (s[0], "scene Prison\n"));
		Assert.Contains ("Ninja: PlayerHealth=100 ", s[1]);
		Assert.Contains ("scene MainMenu\n", s[1]);
	}

	[Fact]
	public void SkipStopsTheLevel () {
		string output = Play ("Temple", "click Skip", "wait 11", "show");
		// Skip mutes the voice-over a second time (the first is at scene build), and over the next
		// 11 s nothing unmutes it.
		Assert.Equal (2, Count (output, "sound VoiceOver muted\n"));
		Assert.Contains ("  LevelComplete\n", output);
		Assert.DoesNotContain ("SkipPanel", output);
		Assert.DoesNotContain ("unmuted", output);
	}

	[Fact]
	public void VoiceOverUnmutedAfterTenSeconds () {
		// Scripts start at 0.2 s of game time. "wait 9.5" runs 96 frames and the show one more,
		// about 9.9 s; "wait 0.5" runs 6 more, about 10.5 s.
		string[] s = Shows ("Run", "wait 9.5", "show", "wait 0.5");
		Assert.DoesNotContain ("unmuted", s[0]);
		Assert.Contains ("sound VoiceOver unmuted\n", s[1]);
	}

	[Fact]
	public void HealthBarFollowsThePlayer () {
		// Two hits at 10 damage each leave 80 of 100.
		Assert.Contains ("    HealthBar 80/100\n", Play ("Temple", "click GotHit", "click GotHit", "show"));
		// A player that is not there in the first frames is found later, and nothing fails before.
		var ui = (UIController)Scenes.Build ("Temple");
		GameObject player = GameObject.Find ("Ninja");
		// An inactive Ninja is skipped by GameObject.Find and by the frame loop, so the first
		// frame runs with no player found.
		player.SetActive (false);
		Engine.Frame (Program.FrameTime);
		player.SetActive (true);
		Engine.Frame (Program.FrameTime);
		// The bar takes its maximum from the player's health once the player is found.
		Assert.Equal (100, ui.PlayerHealthBar.maxValue);
	}

	[Fact]
	public void MenuStart () {
		string output = Play ("MainMenu", "show");
		Assert.Contains ("sound Music plays MainMenuMusic0\n", output);
		// The anchored y of -400 is minus the 400 height that Scenes gives ContentPanel.
		Assert.Contains ("MainMenuCanvas\n  ContentPanel anchored at y -400\n    MusicBtn [MusicOn]\n    SoundBtn [SoundOn]\n", output);
		Assert.Contains ("StoreCanvas at y 10000\n", output);
		foreach (string hidden in new[] { "NotEnoughCoins", "AlreadyPurchased", "PowerUps", "MoreCoins", "Horses", "Costumes" }) {
			// Print skips inactive objects and everything under them, so hidden store parts never
			// appear.
			Assert.DoesNotContain (hidden, output);
		}
	}

	[Fact]
	public void ToggleMenu () {
		// The stub Animator logs only changes, so each line is one flip.
		Assert.Contains ("ContentPanel isSliding True\nGear isHidden True\nContentPanel isSliding False\nGear isHidden False\n",
			Play ("MainMenu", "click ToggleMenu", "click ToggleMenu"));
	}

	[Fact]
	public void MusicAndSoundKeptOverARestart () {
		string folder = Folder ();
		// The first run turns music and sound off. The host saves the prefs on exit, and the
		// second run reads them from the same folder.
		Assert.EndsWith ("sound Sounds plays ButtonTap0\nsound Music stops\nclicking sound button\nsound Sounds plays ButtonTap0\nsound Sounds stops\n",
			PlayIn (folder, "MainMenu", "click MusicBtnClicked", "click SoundBtnClicked"));
		string[] s = PlayIn (folder, "MainMenu", "show", "click MusicBtnClicked", "click SoundBtnClicked", "show").Split ("timeScale=");
		// With both muted by the saved prefs, nothing plays at start.
		Assert.DoesNotContain ("plays", s[0]);
		Assert.Contains ("    MusicBtn [MusicOff]\n    SoundBtn [SoundOff]\n", s[0]);
		Assert.Contains ("sound Music plays MainMenuMusic0\nclicking sound button\n", s[1]);
		Assert.Contains ("    MusicBtn [MusicOn]\n    SoundBtn [SoundOn]\n", s[1]);
	}

	[Fact]
	public void OpenTheStore () {
		string[] s = Shows ("MainMenu", "click storeClicked", "show", "click backClicked", "click storeCalledFromGame", "show");
		Assert.Contains ("sound Sounds plays ButtonTap0\n", s[0]);
		Assert.Contains ("MainMenuCanvas at y 10000\n", s[0]);
		Assert.Contains ("\nStoreCanvas\n  CoinsText \"0\"\n  Buttons\n", s[0]);
		// s[2] starts with the last show's fields: timeScale 0 after the store is opened from the
		// game.
		Assert.StartsWith ("0 ", s[2]);
		Assert.Contains ("\nStoreCanvas\n  CoinsText \"0\"\n  PowerUps\n", s[1]);
	}

	[Fact]
	public void StoreSubMenus () {
		string folder = Folder ();
		// The prefs file holds one key=value line per pref, which Load splits at the last "=".
		File.WriteAllText (Path.Combine (folder, "PlayerPrefs.txt"), "Speed=3\n");
		string[] menus = { "PowerUps", "MoreCoins", "Horses", "Costumes" };
		// Four commands and two shows per menu, so s[2i] is the screen with menu i open and s[2i +
		// 1] the screen after going back.
		string[] s = PlayIn (folder, "MainMenu", menus.SelectMany (m => new[] { "click showMenu " + m, "show", "click backClicked", "show" }).ToArray ()).Split ("timeScale=");
		Assert.Contains ("  PowerUps\n    Magnetism \"0\"\n    Speed \"3\"\n", s[0]);
		for (int i = 0; i < menus.Length; i++) {
			Assert.Contains ("  " + menus[i] + "\n", s[2 * i]);
			Assert.DoesNotContain ("Buttons", s[2 * i]);
			Assert.Contains ("  Buttons\n", s[2 * i + 1]);
			Assert.DoesNotContain ("  " + menus[i] + "\n", s[2 * i + 1]);
		}
	}

	[Fact]
	public void NotEnoughCoins () {
		string[] s = Shows ("MainMenu", "click showMenu Horses", "click showNotEnoughCoins Horses", "show",
			"click showMoreCoins", "show", "click backClicked", "show",
			"click showNotEnoughCoins Horses", "click notNow", "click backClicked", "show");
		Assert.Contains ("  TransparentBg\n  NotEnoughCoins\n", s[0]);
		Assert.Contains ("  MoreCoins\n", s[1]);
		Assert.DoesNotContain ("Horses", s[1]);
		Assert.DoesNotContain ("NotEnoughCoins", s[1]);
		Assert.Contains ("  Horses\n", s[2]);
		Assert.DoesNotContain ("MoreCoins", s[2]);
		Assert.Contains ("  Buttons\n", s[3]);
		Assert.DoesNotContain ("Horses", s[3]);
		Assert.DoesNotContain ("NotEnoughCoins", s[3]);
	}

	[Fact]
	public void AlreadyPurchased () {
		string output = Play ("MainMenu", "click showAlreadyPurchased", "show");
		Assert.Contains ("AlreadyPurchased animation plays\n", output);
		Assert.Contains ("  AlreadyPurchased\n", output);
	}

	[Fact]
	public void CoinsFromRewardAndVideo () {
		string output = Play ("MainMenu", "click incentivizeUsers", "click watchVideo", "show");
		Assert.Contains ("rewarded video (none shown)\n", output);
		Assert.Contains ("  CoinsText \"400\"\n", output);
	}

	[Fact]
	public void Links () {
		// Count looks for a newline before each URL line, so exactly three OpenURL calls must be
		// logged.
		Assert.Equal (3, Count (Play ("MainMenu", "click rateClicked", "click fbClicked", "click moreappsCLicked"), "\nOpenURL https://"));
	}

	[Fact]
	public void AchievementsAndLeaderboard () {
		string output = Play ("MainMenu", "click onSignInSucceededEventListener", "click showAchievementsClickListener", "click showLeaderboardClickListener");
		// A successful sign-in is expected to show achievements too, so they appear twice.
		Assert.Equal (2, Count (output, "achievements shown\n"));
		Assert.Contains ("leaderboard shown\n", output);
	}

	[Fact]
	public void ProgressKeptOverARestart () {
		string folder = Folder ();
		// Each run saves on exit, and the next run in the same folder loads those prefs before
		// GameConstants first reads them.
		PlayIn (folder, "Run", "set GameStatus 1", "click showLevelCompleteDialog");
		PlayIn (folder, "Temple", "set GameStatus 1", "click showLevelCompleteDialog");
		Assert.Contains (" currentGameMode=2 unlockGameMode=2 currentLevel=2 unlockLevel=2 ", PlayIn (folder, "MainMenu", "show"));
	}

	// From the game, More Coins goes back to Power Ups before a remembered menu, then the store
	// closes to the resurrect prompt. From the menu, a remembered menu comes before leaving the store.
	[Fact]
	public void BackFollowsItsOrder () {
		string[] s = Shows ("MainMenu", "click storeCalledFromGame", "click showMoreCoins", "click showNotEnoughCoins Horses", "click backClicked", "show",
			"click backClicked", "show");
		Assert.Contains ("  PowerUps\n", s[0]);
		Assert.DoesNotContain ("MoreCoins", s[0]);
		Assert.Contains ("  RessurectMenu\n", s[1]);
		Assert.Contains ("StoreCanvas at y 10000\n", s[1]);
		// s[2] starts with the second show's fields: timeScale back to 1 once the store closes to
		// the resurrect prompt.
		Assert.StartsWith ("1 ", s[2]);
		s = Shows ("MainMenu", "click storeClicked", "click showNotEnoughCoins Costumes", "click backClicked", "show", "click backClicked", "show", "click backClicked", "show");
		Assert.Contains ("  Costumes\n", s[0]);
		Assert.Contains ("  Buttons\n", s[1]);
		Assert.DoesNotContain ("Costumes", s[1]);
		Assert.Contains ("\nMainMenuCanvas\n", s[2]);
		Assert.Contains ("StoreCanvas at y 10000\n", s[2]);
	}
}
