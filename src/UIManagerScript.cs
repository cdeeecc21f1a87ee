/*
 * Controls the main menu and the store. The two canvases are moved 10000 units up or down instead
 * of being deactivated, so opening and closing must alternate to bring each canvas back to its
 * place. Store panels (PowerUps, Horses, Costumes, MoreCoins) take turns with the Buttons panel.
 * backClicked undoes the topmost step using currentMenu, the "CallFromGame" flag and which panel
 * is active. The "music" and "sound" flags in PlayerPrefsX mean muted when true, and coins are
 * kept under "TotalCoins" in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using SimpleJSON;

public class UIManagerScript : MonoBehaviour {
	public Animator contentPanel;
	public Animator gearImage;
	public SoundManagerCS hSoundManagerScriptCS;
	public RectTransform storeCanvas, mainMenuCanvas;
	public GameObject musicBtn, soundBtn;
	public Sprite MusicOnImage,MusicOffImage,SoundOnImage,SoundOffImage;
	InGameScriptCS hInGameScriptCS;
	public GameObject buttons,powerUps, horses, costumes, moreCoins;
	GameObject notEnoughCoins, alreadyPurchased;
	ShopPowerupScriptCS shopObject;
	public GameObject transparentBgInStore;

	//Temp Code
	public GameObject Magnetism, Speed, Shield, Ressurect, Multiplier;
	/// <summary>
	/// Store panel to reopen after the more-coins detour, set by showNotEnoughCoins and cleared by
	/// backClicked or notNow.
	/// </summary>
	string currentMenu;
	
	void Awake()
	{
	}
	
	public void ToggleMenu ()
	{
		contentPanel.enabled = true;
		// The gear's "isHidden" gets the same value as the new "isSliding", so the two animations
		// stay in step.
		bool slide = contentPanel.GetBool ("isSliding");
		contentPanel.SetBool ("isSliding", !slide);

		gearImage.enabled = true;
		gearImage.SetBool ("isHidden", !slide);
	}

	public void MusicBtnClicked()
	{
		// A false flag means music is playing, so this branch mutes it.
		if(!PlayerPrefsX.GetBool("music"))
		{
			hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
			musicBtn.GetComponent<Image>().sprite = MusicOffImage;
			musicBtn.GetComponent<Image>().SetNativeSize();
			PlayerPrefsX.SetBool("music", true);
			hSoundManagerScriptCS.stopMusic(SoundManagerCS.MusicPlay.MainMenu);
		}
		else {
			
			musicBtn.GetComponent<Image>().sprite = MusicOnImage;
			musicBtn.GetComponent<Image>().SetNativeSize();
			PlayerPrefsX.SetBool("music", false);
			hSoundManagerScriptCS.playMusic(SoundManagerCS.MusicPlay.MainMenu);
			
			
		}
	}
	public void SoundBtnClicked()
	{
		print ("clicking sound button");
		// Turning sound off stops every sound. Turning it back on plays no tap.
		if(!PlayerPrefsX.GetBool("sound"))
		{
			hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
			soundBtn.GetComponent<Image>().sprite = SoundOffImage;
			soundBtn.GetComponent<Image>().SetNativeSize();
			PlayerPrefsX.SetBool("sound", true);
			hSoundManagerScriptCS.stopAllSounds();
		}
		else {
			
			soundBtn.GetComponent<Image>().sprite = SoundOnImage;
			soundBtn.GetComponent<Image>().SetNativeSize();
			PlayerPrefsX.SetBool("sound", false);
		}
	}
	// Use this for initialization
	void Start () {
		// GameObject.Find does not return inactive objects, so each object is looked up before it
		// is deactivated.
		notEnoughCoins=GameObject.Find("NotEnoughCoins");
		notEnoughCoins.SetActive(false);
		
		alreadyPurchased=GameObject.Find("AlreadyPurchased");
		alreadyPurchased.SetActive(false);
		
		hInGameScriptCS = (InGameScriptCS)GameObject.Find("Player").GetComponent(typeof(InGameScriptCS));
		shopObject = (ShopPowerupScriptCS)GameObject.Find("Ressurect").GetComponent(typeof(ShopPowerupScriptCS));
		storeCanvas = (RectTransform)GameObject.Find("StoreCanvas").GetComponent(typeof(RectTransform));
		// The store starts 10000 units up, off-screen, until storeClicked lowers it.
		storeCanvas.localPosition = new Vector3(storeCanvas.localPosition.x, storeCanvas.localPosition.y+10000, storeCanvas.localPosition.z);
		mainMenuCanvas = (RectTransform)GameObject.Find("MainMenuCanvas").GetComponent(typeof(RectTransform));
		powerUps = GameObject.Find("PowerUps");
		powerUps.SetActive(false);
		moreCoins = GameObject.Find("MoreCoins");
		moreCoins.SetActive(false);
		horses = GameObject.Find("Horses");
		horses.SetActive(false);
		costumes = GameObject.Find("Costumes");
		costumes.SetActive(false);
		buttons = GameObject.Find ("Buttons");
		hSoundManagerScriptCS = (SoundManagerCS)GameObject.Find("SoundManager").GetComponent(typeof(SoundManagerCS));
		hSoundManagerScriptCS.playMusic(SoundManagerCS.MusicPlay.MainMenu);


		RectTransform rr = contentPanel.gameObject.transform as RectTransform;
		Vector2 p = rr.anchoredPosition;
		
		// Moves the sliding panel down by its own height, so it starts out of view.
		p.y -= rr.rect.height;
		rr.anchoredPosition = p;

		// Only the off sprites are set here. When a flag is false the buttons keep the sprite they
		// already have.
		if (PlayerPrefsX.GetBool("music") == true) {
			musicBtn.GetComponent<Image>().sprite = MusicOffImage;
		}

		if (PlayerPrefsX.GetBool("sound") == true) {
			soundBtn.GetComponent<Image>().sprite = SoundOffImage;
		}
	}

	public void onSignInSucceededEventListener(){
		GooglePlayCenterWrapper.showAcievements();
	}

	public void watchVideo()
	{
		EvnotorGSSUtills.showRewardedVideo(incentivizeUsers);
	}
    //incentivizes the user by giving 200 coins
	public void incentivizeUsers(){
		// For example, 350 coins become 550. A missing key reads as 0.
		int TotalCoins = PlayerPrefs.GetInt ("TotalCoins") + 200;
		PlayerPrefs.SetInt ("TotalCoins", TotalCoins);
		updateCurrencyOnHeader ();
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void showAchievementsClickListener()
	{
		GooglePlayCenterWrapper.showAcievements();
	}
	
	public void showLeaderboardClickListener()
	{
		GooglePlayCenterWrapper.showLeaderboard();
	}

	public void storeClicked(){
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		// Records that the store was opened from the menu, so backClicked closes it by moving the
		// canvases back.
		PlayerPrefsX.SetBool ("CallFromGame", false);
		mainMenuCanvas.localPosition = new Vector3(mainMenuCanvas.localPosition.x, mainMenuCanvas.localPosition.y+10000, mainMenuCanvas.localPosition.z);
		storeCanvas.localPosition = new Vector3(storeCanvas.localPosition.x, storeCanvas.localPosition.y-10000, storeCanvas.localPosition.z);
		updateCurrencyOnHeader ();
	}
	public void storeCalledFromGame(){
		// Only the store canvas moves here. Time stays stopped until backClicked restores it and
		// calls showRessurect.
		PlayerPrefsX.SetBool ("CallFromGame", true);
		// Time stays stopped while the store is open; backClicked restores it.
		Time.timeScale = 0;
		storeCanvas.localPosition = new Vector3(storeCanvas.localPosition.x, storeCanvas.localPosition.y-10000, storeCanvas.localPosition.z);
		showMenu ("PowerUps");
	}
	public void updateCurrencyOnHeader(){
		// Finds the text object by name on each call, and shows 0 when no coins are stored.
		GameObject.Find ("CoinsText").GetComponent<Text> ().text = PlayerPrefs.GetInt ("TotalCoins", 0).ToString ();
	}
	public void backClicked(){
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		// Checks run from top to bottom: first leave more-coins, then go back to the panel
		// recorded in currentMenu, then return to the game, then close an open panel, and finally
		// leave the store.
		if (PlayerPrefsX.GetBool ("CallFromGame") && moreCoins.activeInHierarchy) {
			moreCoins.SetActive (false);
			powerUps.SetActive (true);
			currentMenu = null;
		} else if (currentMenu == "Horses") {
			currentMenu = null;
			moreCoins.SetActive(false);
			horses.SetActive(true);
		} else if (currentMenu == "Costumes") {
			currentMenu = null;
			moreCoins.SetActive(false);
			costumes.SetActive(true);
		} else if (currentMenu == "PowerUps") {
			currentMenu = null;
			moreCoins.SetActive(false);
			powerUps.SetActive(true);
		}else if(PlayerPrefsX.GetBool ("CallFromGame")){
			storeCanvas.localPosition = new Vector3(storeCanvas.localPosition.x, storeCanvas.localPosition.y+10000, storeCanvas.localPosition.z);
			Time.timeScale =1;
			hInGameScriptCS.showRessurect();
		}else if (powerUps.activeInHierarchy){
			powerUps.SetActive(false);

			buttons.SetActive(true);
		}else if(horses.activeInHierarchy){
			horses.SetActive(false);
			buttons.SetActive(true);
		}else if(moreCoins.activeInHierarchy){
			moreCoins.SetActive(false);
			buttons.SetActive(true);
		}else if(costumes.activeInHierarchy){
			costumes.SetActive(false);
			buttons.SetActive(true);
		}
		else{
			mainMenuCanvas.localPosition = new Vector3(mainMenuCanvas.localPosition.x, mainMenuCanvas.localPosition.y-10000, mainMenuCanvas.localPosition.z);
			storeCanvas.localPosition = new Vector3(storeCanvas.localPosition.x, storeCanvas.localPosition.y+10000, storeCanvas.localPosition.z);
		}
		
	}
	
	public void showMenu(string menuName){
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		if(menuName=="PowerUps"){
			powerUps.SetActive(true);
			buttons.SetActive(false);
			// Each of the five power-up entries refreshes itself before the panel is shown.
			Magnetism.GetComponent<ShopPowerupScriptCS>().upDatePowerUps();
			Speed.GetComponent<ShopPowerupScriptCS>().upDatePowerUps();
			Shield.GetComponent<ShopPowerupScriptCS>().upDatePowerUps();
			Ressurect.GetComponent<ShopPowerupScriptCS>().upDatePowerUps();
			Multiplier.GetComponent<ShopPowerupScriptCS>().upDatePowerUps();
		}else if(menuName=="MoreCoins"){
			showMoreCoins();
		}else if(menuName=="Horses"){
			horses.SetActive(true);
			buttons.SetActive(false);
		}else if(menuName=="Costumes"){
			costumes.SetActive(true);
			buttons.SetActive(false);
		}
	}
	/// <summary>
	/// Hides every other store panel and the not-enough-coins overlay, so more-coins is the only
	/// one showing.
	/// </summary>
	public void showMoreCoins(){
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		notEnoughCoins.SetActive(false);
		transparentBgInStore.SetActive(false);
		costumes.SetActive(false);
		powerUps.SetActive(false);
		horses.SetActive(false);
		moreCoins.SetActive(true);
		buttons.SetActive(false);
	}
	public void showNotEnoughCoins(string currentMenuName){
		transparentBgInStore.SetActive(true);
		// Records the panel to go back to, so backClicked from more-coins returns there and not to
		// the store buttons.
		currentMenu = currentMenuName;
		notEnoughCoins.SetActive(true);
		
	}
	public void notNow(){
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		currentMenu = null;
		notEnoughCoins.SetActive(false);
		transparentBgInStore.SetActive(false);
	}
	public void showAlreadyPurchased()
	{
		alreadyPurchased.SetActive(true);
		// Plays the legacy Animation component on the notice, which must be attached to that
		// object.
		alreadyPurchased.animation.Play();
	}
	public void rateClicked()
	{
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		// Opens the given address with the platform's default handler, after the tap sound.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.temple.horse.run");
	}
	public void fbClicked()
	{
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		Application.OpenURL ("https://www.facebook.com/examplestudio");
	}
	public void moreappsCLicked()
	{
		hSoundManagerScriptCS.playSound(SoundManagerCS.MenuSounds.ButtonTap);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
}
