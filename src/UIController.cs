/*
 * Runs the in-level interface: it turns button presses into flags on the player's controller,
 * shows the objective, pause and result panels, and switches the wall materials between
 * see-through and opaque shaders. Start sets GameConstants.GameStatus to -1, picks the panels for
 * GameConstants.currentGameMode, and schedules the opening objective panel. Update finds the
 * "Ninja" object on its own and copies its health into the slider. showLevelCompleteDialog reads
 * GameStatus (0 failed, 1 succeeded), then rewrites currentGameMode and possibly unlockLevel and
 * saves them in PlayerPrefs. ContinueButton picks the next scene from those rewritten values, so
 * it must run after the dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class UIController : MonoBehaviour {
	public Transform EnvironemtRoof;
	public Transform Ring;
	public GameObject loadingGO;
	/// <summary>
	/// Number of 0.2 s passes the loading overlay stays up. Start sets it with the int
	/// Random.Range(1,5), whose upper bound is exclusive, so it is 1 to 4.
	/// </summary>
	int random_loading_number;

	public Transform theftPanelGO,
					otherPanelGO,
					skipPanelGO,
					levelCompleteMenuGO,
					HUD_GO,
					pauseMenuGO,
					objectiveMenuGO,
					objectiveTxtGO,
					levelStatusImgGO,
					moveRightLeftGO;
	
	public Material[] walls;

	public Slider PlayerHealthBar;
	
	PlayerController mPlayerController;
	SoundManager mSoundManager;

	public Sprite[] missionFailedSprites,
					missionSuccessSprites;

	public int currentObjectiveIndex;
	public float SuperPowerDeactiveTime=5;

	bool isLeftRightDisplayed,isLevelChanged;
	/// <summary>
	/// Grey at about 43% alpha, applied to every wall material while the player is shown through
	/// the walls.
	/// </summary>
	Color mColor = new Color(0.3764706f, 0.3764706f, 0.3764706f, 0.43137255f);

	void Start () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		// -1 is also the value ResumeButton and ObjectiveButton restore, while PuaseButton sets 2.
		GameConstants.GameStatus = -1;

		EvnotorGSSUtills.logScreen("User started playing : " + Application.loadedLevelName);

		if(EnvironemtRoof){
			EnvironemtRoof.gameObject.SetActive (true);
		}

		if (GameConstants.currentGameMode == 1) {
			theftPanelGO.gameObject.SetActive (true);
			otherPanelGO.gameObject.SetActive (false);
		} else {
			theftPanelGO.gameObject.SetActive (false);
			otherPanelGO.gameObject.SetActive (true);
		}

		
		// FindGameObjectWithTag returns null when no object has the tag, so a scene without a
		// "SoundManager" object throws here.
		mSoundManager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();

		if (GameConstants.currentGameMode == 1 || GameConstants.currentGameMode == 4) {
			// Levels are numbered from 1, hence the -1. The value becomes the child index that
			// ShowObjectivMenu turns on under objectiveTxtGO. Mode 2 keeps whatever index the
			// Inspector set.
			currentObjectiveIndex = GameConstants.Treasures_In_Levels [GameConstants.currentLevel - 1];
		} else if (GameConstants.currentGameMode == 3) {
			currentObjectiveIndex = 0;
		}

		// Invoke by name reaches the private parameterless overload, which passes null so the text
		// is chosen by game mode.
		Invoke ("ShowObjectivMenu", 2.2f);

		HideBehindTheWall ();
		
		mSoundManager.PlayMusic (1);

		UnMuteVoiceOverSound();

		random_loading_number = UnityEngine.Random.Range(1,5);

		StartCoroutine(loadScreenDisplay(false));
	}

	/// <summary>
	/// Each pass flips child 1 of the overlay, waits 0.2 s and counts down, restarting itself until
	/// the count reaches zero. For example, a count of 3 flips it three times and hides the overlay
	/// after about 0.6 s. isLoadNextScene is only passed along.
	/// </summary>
	IEnumerator loadScreenDisplay(bool isLoadNextScene){
		loadingGO.SetActive(true);

		loadingGO.transform.GetChild(1).gameObject.SetActive(!loadingGO.transform.GetChild(1).gameObject.activeSelf);
		yield return new WaitForSeconds (0.2f);
		random_loading_number--;
		if(random_loading_number <= 0){
			loadingGO.SetActive(false);
		}else{
			StartCoroutine(loadScreenDisplay(isLoadNextScene));			
		}
	}

	void Update () {

		// Escape closes the pause menu if it is open, leaves for the main menu from the result
		// panel, and pauses otherwise.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (pauseMenuGO.gameObject.activeSelf) {
				ResumeButton();
			} else if(levelCompleteMenuGO.gameObject.activeSelf){
				HomeButton();
			}else{
				PuaseButton();
			}
		}

		// The player may appear after this script starts, so the name lookup repeats each frame
		// until it succeeds. The slider's maximum is taken once, from the health at that moment.
		if (mPlayerController == null) {
			GameObject playerObject = GameObject.Find ("Ninja");
			if (playerObject != null) {
				mPlayerController = playerObject.GetComponent<PlayerController> ();
				if (PlayerHealthBar) {
					PlayerHealthBar.maxValue = mPlayerController.PlayerHealth;
				}
			}
		}

		if (PlayerHealthBar && mPlayerController) {
			PlayerHealthBar.value = mPlayerController.PlayerHealth;
		}
		
	}
	
	/// <summary>
	/// This and the handlers below it dereference mPlayerController, so they need Update to have
	/// found the player first.
	/// </summary>
	public void WeaponHit ()
	{
		mPlayerController.isWeaponHit = true;
	}
	
	public void GotHit ()
	{
		mPlayerController.isGotHit = true;
	}
	
	/// <summary>
	/// The button stays disabled for SuperPowerDeactiveTime seconds (5 by default) before the
	/// coroutine enables it again.
	/// </summary>
	public void SuperPower(Button pBtn)
	{
		mPlayerController.isSuperPower = true;
		pBtn.interactable = false;
		StartCoroutine(ActivateSuperPowerBtn(pBtn));
	}
	
	public void Death() {
		mPlayerController.isDeath = true;
	}

	public void DeathRecovery() {
		mPlayerController.isDeathRecovery = true;
	}
	
	public void LegHit ()
	{
		mPlayerController.isKickking = true;
	}
	
	public void Walking() {
		mPlayerController.isStopWalking = false;
		mPlayerController.isWalking = true;
	}
	
	public void Running() {
		mPlayerController.isStopWalking = false;
		mPlayerController.isRunning = true;
	}

	public void StopWalkingAndRunning(){
		mPlayerController.isStopWalking = true;
	}
	
	private IEnumerator ActivateSuperPowerBtn(Button pBtn) {
		yield return new WaitForSeconds(SuperPowerDeactiveTime);
		pBtn.interactable = true;
	}

	//  Sets the player visible 
	public void showBehindTheWall() {
		mSoundManager.PlaySound (0);
		if (walls != null) {
			// These are shared material assets, so every renderer that uses them changes together.
			foreach(Material wall in walls){
				wall.shader = Shader.Find("Mobile/Transparent/Vertex Color");
				wall.color = mColor;
			}
		}
	}
	
	//  Hides the player when behind the wall 
	public void HideBehindTheWall(){
		
		if (walls != null) {
			foreach (Material wall in walls) {
				// Only the shader is switched back. The colour set by showBehindTheWall stays on
				// the material.
				wall.shader = Shader.Find("Mobile/Bumped Diffuse");
			}
		}
	}

	//  Show the Ring for exiting the level
	public void showRingForLevelComplete() {
		// Index 1 selects which child of objectiveTxtGO ShowObjectivMenu turns on.
		currentObjectiveIndex = 1;
		ShowObjectivMenu("Exit the temple and find your horse.");
		Ring.gameObject.SetActive (true);
	}

	//  Shown when the Enemy tracking the Player in Prision level(Stage 3)
	public void showEnemyLightTrackEffectDialog(){
		// Child 1 of the objective menu is hidden for these warnings; ObjectiveButton turns it
		// back on.
		objectiveMenuGO.transform.GetChild(1).gameObject.SetActive(false);
		currentObjectiveIndex = 5;
		ShowObjectivMenu("Warning!\nAvoid the sight of the guards otherwise they track to you.");
	}
	
	public void showEnemyLightCatchEffectDialog() {
		objectiveMenuGO.transform.GetChild(1).gameObject.SetActive(false);
		currentObjectiveIndex = 5;
		ShowObjectivMenu("Warning!\nAvoid the sight of the guards otherwise they catch to you.");
	}
	
	public void showEyeEffectDialog(){
		objectiveMenuGO.transform.GetChild(1).gameObject.SetActive(false);
		currentObjectiveIndex = 6;
		ShowObjectivMenu("Use Eye button to screen the area.");
	}

	public void showFollowFootStepDialog(){
		objectiveMenuGO.transform.GetChild(1).gameObject.SetActive(false);
		currentObjectiveIndex = 7;
		ShowObjectivMenu("Follow the footsteps to escape from jail.");
	}
	
	//  Shown when the Player reaches the Exit door in all levels.
	public void showLevelCompleteDialog(){
		// to not to call this method a two times
		if (levelCompleteMenuGO.gameObject.activeSelf) {
			// Without this guard, a second call would play the sound again and move the game mode
			// on a second time.
			return;
		}
		Debug.Log("GS:"+GameConstants.GameStatus);
		
		StopWalkingAndRunning ();

		// On failure, modes 1 and 2 go to 3, mode 3 goes to 4, and mode 4 goes to 1.
		if (GameConstants.GameStatus == 0) { // Game Over or mission Failed

			mSoundManager.PlaySound (2);

			EvnotorGSSUtills.logScreen ("Level Failed:Level:" + GameConstants.currentLevel + ":Stage:" + GameConstants.currentGameMode);

			// Both sprite arrays and both text arrays are indexed by mode minus 1, so they need an
			// entry for each mode from 1 to 4.
			levelStatusImgGO.GetComponent<Image> ().sprite = missionFailedSprites [GameConstants.currentGameMode - 1];
			levelStatusImgGO.GetChild (0).GetComponent<Text>().text = GameConstants.MissionFailedTxts [GameConstants.currentGameMode - 1];

			if (GameConstants.currentGameMode == 1 || GameConstants.currentGameMode == 2) {
				GameConstants.currentGameMode = GameConstants.unlockGameMode = 3;
				PlayerPrefs.SetInt ("currentGameMode", GameConstants.currentGameMode);
				PlayerPrefs.Save ();
			} else if (GameConstants.currentGameMode == 3) {
				GameConstants.currentGameMode = GameConstants.unlockGameMode = 4;
				PlayerPrefs.SetInt ("currentGameMode", GameConstants.currentGameMode);
				PlayerPrefs.Save ();
			} else if (GameConstants.currentGameMode == 4) {
				GameConstants.currentGameMode = GameConstants.unlockGameMode = 1;
				PlayerPrefs.SetInt ("currentGameMode", GameConstants.currentGameMode);
				PlayerPrefs.Save ();
			}
		} else if (GameConstants.GameStatus == 1) {  // Level complete or mission Successfull.
			
			mSoundManager.PlaySound (1);

			EvnotorGSSUtills.logScreen ("Level Completed:Level:" + GameConstants.currentLevel + ":Stage:" + GameConstants.currentGameMode);
			levelStatusImgGO.GetComponent<Image> ().sprite = missionSuccessSprites [GameConstants.currentGameMode - 1];
			levelStatusImgGO.GetChild (0).GetComponent<Text>().text = GameConstants.MissionSuccessedTxts [GameConstants.currentGameMode - 1];

			// On success, mode 1 goes to 2 and every other mode goes back to 1.
			if (GameConstants.currentGameMode == 1) {
				GameConstants.currentGameMode = GameConstants.unlockGameMode = 2;
				PlayerPrefs.SetInt ("currentGameMode", GameConstants.currentGameMode);
				PlayerPrefs.Save ();
			} else if (GameConstants.currentGameMode == 2 || GameConstants.currentGameMode == 4) {
				GameConstants.currentGameMode = GameConstants.unlockGameMode = 1;
				// A new level unlocks only when the player is on the newest one. For example, with
				// currentLevel 3 and unlockLevel 3, both become 4 and isLevelChanged makes
				// ContinueButton return to level selection.
				if (GameConstants.currentLevel >= GameConstants.unlockLevel) {
					GameConstants.currentLevel = GameConstants.unlockLevel = GameConstants.unlockLevel + 1;
					PlayerPrefs.SetInt ("unlockLevel", GameConstants.unlockLevel);
					isLevelChanged = true;
				}
				PlayerPrefs.SetInt ("currentGameMode", GameConstants.currentGameMode);
				PlayerPrefs.Save ();
			} else if (GameConstants.currentGameMode == 3) {
				GameConstants.currentGameMode = GameConstants.unlockGameMode = 1;
				PlayerPrefs.SetInt ("currentGameMode", GameConstants.currentGameMode);
				PlayerPrefs.Save ();
			}
		}

		
		skipPanelGO.gameObject.SetActive(false);

		HUD_GO.gameObject.SetActive (false);

		levelCompleteMenuGO.gameObject.SetActive (true);
		showAds();
	}
	
	//  Pause the Game when user clicks on pause button.
	public void PuaseButton() {
		EvnotorGSSUtills.showAd (3);

		EvnotorGSSUtills.logScreen ("Pause Game");
		
		// Status 2 marks the game as paused until ResumeButton sets it back to -1.
		GameConstants.GameStatus = 2;
		mSoundManager.PlaySound (0);
		
		HUD_GO.gameObject.SetActive (false);
		
		pauseMenuGO.gameObject.SetActive (true);

		// ShowObjectivMenu also clears this field before it plays sound 13.
		mSoundManager.mSoundPreviousID = -1;
		
		mSoundManager.PlaySound (13);

	}
	
	//  Restart the game when user clicks on restart button.
	public void RestartButton() {
		EvnotorGSSUtills.logScreen ("Restart Game");
		mSoundManager.PlaySound (0);

		// Reloads the current scene, which resets all of this object's state.
		Application.LoadLevel (Application.loadedLevelName);
	}
	
	// Resumes the game
	public void ResumeButton() {
		EvnotorGSSUtills.logScreen ("Resume Game");
		GameConstants.GameStatus = -1;

		mSoundManager.PlaySound (0);
		pauseMenuGO.gameObject.SetActive (false);
		
		HUD_GO.gameObject.SetActive (true);
	}
	
	//  When user click on Main menu button the Game will goes to Homescreen.
	public void HomeButton() {
		mSoundManager.PlaySound (0);
		Application.LoadLevel ("MainMenu");
	}
	

	//  Shows the Start up dialog in all the levels(Actually shows the Player Objective in the temple).
	public void ShowObjectivMenu(string pObjective) {
		
		// Shown over running play, so movement is stopped first.
		StopWalkingAndRunning ();
		
		mSoundManager.mSoundPreviousID = -1;
		mSoundManager.PlaySound (13);
		
		
		// The child at currentObjectiveIndex must exist, or GetChild throws.
		objectiveTxtGO.transform.GetChild (currentObjectiveIndex).gameObject.SetActive (true);
		
		if (pObjective != null) {
			objectiveTxtGO.GetComponent<Text>().text = pObjective;
		} else {
			// Modes other than 1 to 4 leave the text unchanged.
			if (GameConstants.currentGameMode == 1) {
				// chest(or) Temple Game
				objectiveTxtGO.GetComponent<Text>().text = "Locate & Recover the Treasure in the temple!";
				
			} else if (GameConstants.currentGameMode == 2) {
				// Run Game
				objectiveTxtGO.GetComponent<Text>().text = "Find Run";
				
			} else if (GameConstants.currentGameMode == 3) {
				// Stealth Game / Prision
				
				objectiveTxtGO.GetComponent<Text>().text = "You are in a jail. Escape here alive!";
				
			} else if (GameConstants.currentGameMode == 4) {
				// Survival Game / Dungeon
				objectiveTxtGO.GetComponent<Text>().text = "Survive in the dungeon to get the treasure.";
			}
		}
		
		HUD_GO.gameObject.SetActive (false);
		
		objectiveMenuGO.gameObject.SetActive (true);

	}

	/// <summary>
	/// Waits 0.5 s, then flips the hint six times, one second apart. An even number of flips leaves
	/// it as it started.
	/// </summary>
	private IEnumerator showMoveRightLeftImage(){
		yield return new WaitForSeconds(0.5f);
		for(int i=0;i<6;i++){
			yield return new WaitForSeconds(1);
			moveRightLeftGO.gameObject.SetActive(!moveRightLeftGO.gameObject.activeSelf);
		}
	}
	
	private void ShowObjectivMenu() {
		ShowObjectivMenu (null);
	}
	
	//  In objective view this method will be called to come back to the game.
	public void ObjectiveButton() {
		
		// Sets the time scale back to normal speed as the player leaves the objective view.
		Time.timeScale = 1;

		mSoundManager.PlaySound (0);
		
		HUD_GO.gameObject.SetActive (true);
		
		objectiveMenuGO.gameObject.SetActive (false);
		
		// Hides every objective child, including the one ShowObjectivMenu turned on.
		foreach (Transform pTransform in objectiveTxtGO.transform) {
			pTransform.gameObject.SetActive (false);
		}
		
		GameConstants.GameStatus = -1;

		objectiveMenuGO.transform.GetChild(1).gameObject.SetActive(true);

		// The left/right hint runs at most once per scene load, and only on level 1 of mode 1.
		if (GameConstants.currentGameMode == 1 && GameConstants.currentLevel == 1 && !isLeftRightDisplayed) {
			isLeftRightDisplayed = true;
			StartCoroutine(showMoveRightLeftImage());
		}
	}
	
	//  Method will be called when user clicks on Continue button(Or) Next button
	public void ContinueButton(){
		// currentGameMode has already been moved on by showLevelCompleteDialog, so this loads the
		// scene for the next mode, not the one just played.
		switch (GameConstants.currentGameMode) 
		{
		case 1:
			if(!isLevelChanged){
				Application.LoadLevel ("Temple");
			}else{
				GameConstants.isLevelSelection = true;
				Application.LoadLevel ("MainMenu");
			}
			EvnotorGSSUtills.logScreen ("Play:Level:" + GameConstants.currentLevel + ":Stage:" + GameConstants.currentGameMode);
			break;
		case 2:
			// Mode 2 follows only a mode 1 success. It loads "Run" if GameStatus is still 1 and
			// opens level selection otherwise.
			if(GameConstants.GameStatus == 1){
				Application.LoadLevel ("Run");
			}else{
				GameConstants.isLevelSelection = true;
				Application.LoadLevel("MainMenu");
			}
			EvnotorGSSUtills.logScreen ("Play:Level:" + GameConstants.currentLevel + ":Stage:" + GameConstants.currentGameMode);
			break;
		case 3:
			Application.LoadLevel ("Prison");
			EvnotorGSSUtills.logScreen ("Play:Level:" + GameConstants.currentLevel + ":Stage:" + GameConstants.currentGameMode);
			break;
		case 4:
			Application.LoadLevel ("Dungeon");
			EvnotorGSSUtills.logScreen ("Play:Level:" + GameConstants.currentLevel + ":Stage:" + GameConstants.currentGameMode);
			break;
		}
	}

	void showAds(){
		EvnotorGSSUtills.showAd(2);
	}

	
	public void Skip() {
		
		mSoundManager.VoiceOverAudioSource.mute = true;
		skipPanelGO.gameObject.SetActive (false);
		// Stops every coroutine on this behaviour, including the pending voice-over unmute and any
		// disabled super-power button's re-enable.
		StopAllCoroutines ();
		
		showLevelCompleteDialog ();
	}

	public void UnMuteVoiceOverSound() {
		StartCoroutine (UnMuteVoiceOver ());
	}

	IEnumerator UnMuteVoiceOver() {
		// The voice-over is unmuted ten seconds after UnMuteVoiceOverSound is called.
		yield return new WaitForSeconds (10);
		mSoundManager.VoiceOverAudioSource.mute = false;
	}
}
