/* This script handles all the major start & menu events.
 * Here, we will control the events related to level selection and menu based action.
 */

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;


[System.Serializable]
public class MenuGUIEvents : MonoBehaviour {
    /// <summary>
    /// Paired on/off images for background music and sound effects; SoundButtons shows exactly one
    /// of each pair from the MyAudioSettings values.
    /// </summary>
    public GameObject BMGon, BGMoff;
    public GameObject SFXon, SFXoff;
    public GameObject level;
    public GameObject soundDialog;
    public GameObject gamepadRecommendedDialog;
	public GameObject gamepadRecommendedDialog2;
    public Text levelCash;
    public GameObject menu;
    public GameObject quit;
    public GameObject objectiveDialog;
    public GameObject levelSliderObj;
    public GameObject backButton, levelScrollbar, levelScrollRect;
    public GameObject leveltitle, levelselectiontitle;
    public Slider levelSlider;
    /// <summary>
    /// Set by levelStartButton_Click; Update copies its progress into levelSlider while
    /// levelSliderObj is shown.
    /// </summary>
    AsyncOperation levelLoading;
    /// <summary>
    /// Cleared-level count from the LevelsCleared pref; a level is selectable when its build index
    /// is at most levelCount + 2.
    /// </summary>
    int levelCount;
    public GameObject[] levelLocks;
    public GameObject[] gamepadstatusText;
    public GameObject gamepadOffBtn, gamepadOnBtn, gamepadOnGyroBtn;
    bool gamepadbool;
    /// <summary>
    /// Joystick names read in Awake and replaced by Update whenever any are reported; GamePadOn
    /// reads its first entry.
    /// </summary>
    string[] namejoystick;
    bool boolgamepadstatus;
    LevelControl levelControl;
    public bool isRecommendedGamepad;
    public GameObject env;
    public Text objectiveTxt;
    /// <summary>
    /// Level number from the last accepted levelButton_Click; Update maps 1 to 6 to objective text,
    /// and any other value leaves the text as it is.
    /// </summary>
    int levelnum = 0;
    public GameObject gamepadDlg;
    public GameObject gamepadTick, gamepadGyroTick, automatictick;
    public static bool menuToNext;
    public static  bool wasAd = false;
    public GameObject loading;
    /// <summary>
    /// Build index chosen by levelButton_Click and loaded by levelStartButton_Click; -1 until a
    /// level button is pressed.
    /// </summary>
    private int LevelToBeLoaded = -1;

    void Awake(){

        boolgamepadstatus = false;
        namejoystick = Input.GetJoystickNames ();
        // The screen stays awake while the menu is open; quitYesButton_Click restores the system
        // setting before quitting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Any stored value other than exactly False, including a missing key, is rewritten as
        // True, so later reads see only one of the two values.
        if(PlayerPrefs.GetString("GamePadOn")=="False")
        {
            PlayerPrefs.SetString ("GamePadOn", "False");
            PlayerPrefs.Save ();
        }
        else{
            PlayerPrefs.SetString ("GamePadOn", "True");
            PlayerPrefs.Save ();
        }

        #region LevelCount Locks
        	if(PlayerPrefs.HasKey("LevelsCleared") == true)
				levelCount = PlayerPrefs.GetInt("LevelsCleared");
			else
				levelCount = 0;

        	// Cleared levels unlock in order: with 3 cleared, locks 0 to 2 are hidden. levelLocks
        	// needs at least levelCount entries.
        	for(int lvlLock = 0; lvlLock < levelCount; lvlLock++){
				//Open Lock If Level is filled
                levelLocks[lvlLock].SetActive(false);
			}
        #endregion

        #region ObjectiveCash Setup
			if(PlayerPrefs.HasKey("GameCash") == true)
				levelCash.text = "" + PlayerPrefs.GetInt("GameCash");
			else
				levelCash.text = "0";
        #endregion

            #region Window Loading
			// MenuWindow is a one-shot value: Level leaves the panels as they are, any other value
			// returns to the main menu, and the key is deleted either way so the next load starts
			// without it. Start later hides the level panel regardless.
			if(PlayerPrefs.HasKey("MenuWindow") == true){
				if(PlayerPrefs.GetString("MenuWindow") == "Level") {
				}
				else{
					//Return to the main menu
					backButton_Click();
				}
				PlayerPrefs.DeleteKey("MenuWindow");
			}
			#endregion
			
        //Sound Buttons are invoked if the Sound Toggle Buttons take time to load
        //Otherwise when the scene is just called the buttons might show off-image even if the sound is enable
        Invoke("SoundButtons",0.5f);
        print ("menu to next: " + menuToNext);
    }

    // Use this for initialization
	void Start () {
        // timeScale persists across scene loads, and both Invoke and WaitForSeconds below run on
        // scaled time, so a zero value would stall the loading delay and the ad call.
        Time.timeScale = 1;
        level.SetActive(false);
        
        if(PlayerPrefs.GetString("GamePadOn")=="False")
        {
            PlayerPrefs.SetString ("GamePadOn", "False");
            PlayerPrefs.Save ();
        }
        else{
            PlayerPrefs.SetString ("GamePadOn", "True");
            PlayerPrefs.Save ();
        }

          // frsttyminstall reads 0 until this block runs once, so the first launch picks defaults
          // from whether any joystick is reported: gamepad tick with GamePadOn True if so,
          // automatic tick with False if not.
          if(PlayerPrefs.GetInt("frsttyminstall")==0){
              if(Input.GetJoystickNames().Length>0){
                      gamepadGyroTick.SetActive(true);
                      automatictick.SetActive(false);
                      PlayerPrefs.SetInt("playwithgamepad",1);
                      PlayerPrefs.SetString ("GamePadOn", "True");
                     PlayerPrefs.SetInt("GamePadActive",1);
                     PlayerPrefs.Save();

                      gamepadstatusText[0].GetComponent<Text>().color=Color.green;
                      gamepadstatusText[0].GetComponent<Text>().text="GamePad Connected";
                      gamepadstatusText[1].GetComponent<Text>().color=Color.green;
                      gamepadstatusText[1].GetComponent<Text>().text="GamePad Connected";
              }
              else{
                      gamepadGyroTick.SetActive(false);
                      automatictick.SetActive(true);
                      PlayerPrefs.SetInt("playwithgamepad",0);
                      gamepadstatusText[0].SetActive(true);
                      gamepadstatusText[1].SetActive(true);
                     PlayerPrefs.SetInt("GamePadActive",0);
                      PlayerPrefs.SetString ("GamePadOn", "False");
                       gamepadstatusText[0].GetComponent<Text>().color=Color.red;
                      gamepadstatusText[0].GetComponent<Text>().text="GamePad Disconnected";
                      gamepadstatusText[1].GetComponent<Text>().color=Color.red;
                      gamepadstatusText[1].GetComponent<Text>().text="GamePad Disconnected";
              }
              PlayerPrefs.SetInt("frsttyminstall",1);
          }
          // On every launch the ticks follow the saved playwithgamepad choice; Update may still
          // force the automatic tick when no usable gamepad is found.
          if(PlayerPrefs.GetInt("playwithgamepad")==1)
          {
              gamepadGyroTick.SetActive(true);
              automatictick.SetActive(false);
          }
          else{
              gamepadGyroTick.SetActive(false);
              automatictick.SetActive(true);

          }
	}
		
	void Update () {

        #region Objectives List
        // Runs every frame, so the text follows levelnum as soon as levelButton_Click changes it.
        if(levelnum==1)
            objectiveTxt.text="SURVIVE UNTIL YOU FIND AK-47 GUN...";
        else if(levelnum==2)
            objectiveTxt.text="GO AND FIND AMMO BOX TO RELOAD YOUR GUN...";
        else if(levelnum==3)
            objectiveTxt.text="SURVIVE UNTIL YOU FIND FLASH LIGHT...";
        else if(levelnum==4)
            objectiveTxt.text="GO AND FIND MEDI KIT TO GIVE FIRST AID TO PATIENTS...";
        else if(levelnum==5)
            objectiveTxt.text="ZOMBIE BOSS... \nTOUGH TIME.. TOUGH TO KILL..";
        else if(levelnum==6)
            objectiveTxt.text="TIME FOR SOME SNIPER ACTION...";    
         #endregion
         
            #region Level Slider
			if(levelLoading != null && levelSliderObj.activeSelf == true)
				levelSlider.value = levelLoading.progress;
        #endregion

        #region Recomended Gamepad
		// Recomputed each frame for the Escape handling below; it is public, so other scripts can
		// read it.
		isRecommendedGamepad = ((gamepadRecommendedDialog.activeInHierarchy == true)
			|| (gamepadRecommendedDialog2.activeInHierarchy == true));
		#endregion
		


		// The dialog states are read once before any branch acts, and each branch needs a
		// different combination, so at most one branch runs per press; combinations not listed do
		// nothing.
		if(Input.GetKeyDown(KeyCode.Escape)){
            
            bool isSound = soundDialog.activeInHierarchy;
			bool isLevel = level.activeInHierarchy;
			bool isObjectiveDialog = objectiveDialog.activeInHierarchy;
            bool isGamepadDlg=gamepadDlg.activeInHierarchy;
			if(isSound == false && isLevel == false && isObjectiveDialog == false && gamepadRecommendedDialog.activeInHierarchy == false && gamepadRecommendedDialog2.activeInHierarchy==false && isGamepadDlg==false)
            {
                
                // Toggles the quit panel: opens it when hidden and closes it when shown.
                quitButton_Click(!quit.activeInHierarchy);
            }
			if(isSound == false && isLevel == true && isObjectiveDialog == false && isRecommendedGamepad == false && isGamepadDlg==false) {
				backButton_Click();
			}
			// Closing the objective dialog restores the level list and back button that
			// levelButton_Click hid.
			if(isSound == false && isLevel == true && isObjectiveDialog == true && isRecommendedGamepad == false && isGamepadDlg==false) {
				objectiveDialog.SetActive(false);
                UpdateLevelScrollStatus(true);
                backButton.SetActive(true);
			}
			if(isSound == true && isLevel == false && isObjectiveDialog == false && isRecommendedGamepad == false && isGamepadDlg==false) {
				soundDialog.SetActive(false);
				backButton_Click();
				AdsManager.Instance.hideLargeNativeAd();
			}
            if(isSound == false && isLevel == false && isObjectiveDialog == false && isRecommendedGamepad == false && isGamepadDlg==true) {
				backButton_Click();
                gamepadDlg.SetActive(false);
            }
		}
        #region Auto Gamepad detecting
         // Checked every frame: only the first reported name decides, so a second pad is not
         // considered, and the status is written to PlayerPrefs on each frame.
         if(Input.GetJoystickNames().Length>0){
                namejoystick = Input.GetJoystickNames ();
                
                if(namejoystick[0]!=string.Empty){
                    gamepadstatusText[0].GetComponent<Text>().color=Color.green;
                    gamepadstatusText[0].GetComponent<Text>().text="GamePad Connected";
                    gamepadstatusText[1].GetComponent<Text>().color=Color.green;
                    gamepadstatusText[1].GetComponent<Text>().text="GamePad Connected";
                     PlayerPrefs.SetInt("GamePadActive",1);
                     PlayerPrefs.SetString ("GamePadOn", "True");
                    // The gamepad buttons are usable only while a named pad is present.
                    gamepadOnBtn.GetComponent<Button>().interactable=true;
                    gamepadOnGyroBtn.GetComponent<Button>().interactable=true;
                    }
                else{

                        gamepadbool = true;
                        PlayerPrefs.SetString ("GamePadOn", "False");
                        PlayerPrefs.Save ();
                        PlayerPrefs.SetInt("GamePadActive",0);
                        // Without a usable pad the automatic tick is forced back on, so a choice
                        // made through GamePadOn or GamePadGyroOn does not stay shown.
                        gamepadGyroTick.SetActive(false);
                        automatictick.SetActive(true);
                        gamepadOnBtn.GetComponent<Button>().interactable=false;
                        gamepadOnGyroBtn.GetComponent<Button>().interactable=false;

                        if(boolgamepadstatus==false){
                             gamepadstatusText[0].GetComponent<Text>().color=Color.red;
                            gamepadstatusText[0].GetComponent<Text>().text="GamePad Disconnected";
                             gamepadstatusText[1].GetComponent<Text>().color=Color.red;
                            gamepadstatusText[1].GetComponent<Text>().text="GamePad Disconnected";
                        }
			}

        }
        else{
            
            gamepadOnBtn.GetComponent<Button>().interactable=false;
            gamepadOnGyroBtn.GetComponent<Button>().interactable=false;

            // Skipped while frsttyminstall is still 0, which leaves the pref values untouched in
            // that case.
            if(PlayerPrefs.GetInt("frsttyminstall")!=0){
            gamepadbool=true;
            PlayerPrefs.SetString ("GamePadOn", "False");
            PlayerPrefs.Save ();
            PlayerPrefs.SetInt("GamePadActive",0);
           }
            if(boolgamepadstatus==false){
                gamepadstatusText[0].GetComponent<Text>().color=Color.red;
                gamepadstatusText[0].GetComponent<Text>().text="GamePad Disconnected";
                gamepadstatusText[1].GetComponent<Text>().color=Color.red;
                gamepadstatusText[1].GetComponent<Text>().text="GamePad Disconnected";
            }
            gamepadGyroTick.SetActive(false);
            automatictick.SetActive(true);
            
        }
        #endregion
	}//Update

    public void GamePadOff()
    {
        // Falls back to touch controls: clears the gamepad choice, sets touchControl to 1 and
        // shows the automatic tick.
        PlayerPrefs.SetInt("playwithgamepad",0);
            gamepadbool=true;
        PlayerPrefs.SetString ("GamePadOn", "False");
        PlayerPrefs.Save ();
        PlayerPrefs.SetInt("GamePadActive",0);
        gamepadGyroTick.SetActive(false);
        automatictick.SetActive(true);
        PlayerPrefs.SetInt("touchControl",1);
    }
    /// <summary>
    /// Records the gamepad choice and touchControl 0 without touching GamePadOn or GamePadActive,
    /// which keep whatever Update's detection last wrote.
    /// </summary>
    public void GamePadGyroOn()
    {
        gamepadGyroTick.SetActive(true);
        automatictick.SetActive(false);
        PlayerPrefs.SetInt("touchControl",0);
        PlayerPrefs.SetInt("playwithgamepad",1);
    }
    public void GamePadOn()
    {
        PlayerPrefs.SetInt("playwithgamepad",1);

        PlayerPrefs.SetInt("touchControl",0);

        gamepadbool=false;

        gamepadGyroTick.SetActive(true);
        automatictick.SetActive(false);
      
        // The count comes from a fresh query, while the name comes from namejoystick as last set
        // in Awake or Update. With no named pad only the choice and the tick change, and the
        // status is left to Update.
        if((Input.GetJoystickNames().Length>0)&&(namejoystick[0]!=string.Empty)){
          
            PlayerPrefs.SetString ("GamePadOn", "True");
            PlayerPrefs.Save ();
            PlayerPrefs.SetInt("GamePadActive",1);
            gamepadstatusText[0].GetComponent<Text>().color=Color.green;
       	    gamepadstatusText[0].GetComponent<Text>().text="GamePad Connected";
            gamepadstatusText[1].GetComponent<Text>().color=Color.green;
            gamepadstatusText[1].GetComponent<Text>().text="GamePad Connected";
        }
       
    }
    public void openSettings(){
		AdsManager.Instance.showNativeAds("large");
	}

	public void closeSettings(){
		AdsManager.Instance.hideLargeNativeAd();
	}

	// --------------------------------------------------------------- GUI Button Control
	
	public void levelButton_Click(int LoadLevel) {
		// The button index is the level's number, from 1, and the build index is one higher. A
		// level is playable up to two beyond the cleared count, e.g. 3 cleared allows build index
		// 5 (button 4).
		LevelToBeLoaded = LoadLevel + 1;
		// Clicks on levels beyond the unlock limit do nothing.
		if(LevelToBeLoaded <= levelCount + 2){

			// The reward shown is 800 plus 200 per level, e.g. button 3 gives $1400. The dialog's
			// third child must carry a Text.
			objectiveDialog.transform.GetChild(2).GetComponent<Text>().text = "$" + (800 + (LoadLevel*200));

			objectiveDialog.SetActive(true);
            // Hides the level list and back button while the objective dialog is open; the Escape
            // branch restores them.
            UpdateLevelScrollStatus(false);
				levelnum=LoadLevel;
		
		}
	}

	public void quitYesButton_Click() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Application.Quit();
	}

	public void quitNoButton_Click() {
		PlaySound.BgMusicCheck();
		AdsManager.Instance.hideLargeNativeAd();
	}

	public void levelStartButton_Click() {
		if(LevelToBeLoaded <= levelCount + 2){
			// The returned operation is kept so Update can drive levelSlider from its progress.
			levelLoading = Application.LoadLevelAsync(LevelToBeLoaded);
			levelSliderObj.SetActive(true);
		}
	}
	
	public void playButton_Click() {
		// The loading overlay stays up for the 5 s wait in LoadNextLevel; the interstitial is
		// requested 3 s in, while the overlay is still shown.
		loading.SetActive(true);
		StartCoroutine("LoadNextLevel");
		Invoke("showAdmob", 3);
	}
	void showAdmob()
	{
		AdsManager.Instance.ShowInterstitail();
	}

	/// <summary>
	/// Started by name from playButton_Click, so the string there must match this method's name.
	/// </summary>
	IEnumerator LoadNextLevel(){
		yield return new WaitForSeconds(5);
		showLevelScreen();
	}

	public void showLevelScreen ()
	{
		// Stops the MenuLook background pan while the gamepad dialog and level list are up;
		// backButton_Click and quitButton_Click turn it back on.
		MenuLook.canScroll = false;
		loading.SetActive(false);
		menu.SetActive(false);
        // Opens the gamepad dialog first; playButton_ClickGpad then replaces it with the level
        // panel.
        gamepadDlg.SetActive(true);
		quit.SetActive(false);
        
        UpdateLevelScrollStatus(true);
		
		menuToNext = false;
		print("inside showlevel");
	}
	public void playButton_ClickGpad() {
        MenuLook.canScroll = false;
		
		gamepadDlg.SetActive(false);
		level.SetActive(true);
		quit.SetActive(false);
		menu.SetActive(false);

        UpdateLevelScrollStatus(true);
		AdsManager.Instance.hideBanner();
	}

	public void backButton_Click() {
        // Turns the background pan back on and shows the banner that playButton_ClickGpad hid.
        MenuLook.canScroll = true;

		menu.SetActive(true);
		level.SetActive(false);
		quit.SetActive(false);
		backButton.SetActive(false);
				print("inside back butto");
		
		AdsManager.Instance.showBanner();
	}

	public void quitButton_Click(bool show) {
		MenuLook.canScroll = true;

		// Opening pauses the music outright; closing calls BgMusicCheck, so the music resumes only
		// if background sound is on.
		if(show == true){
			PlaySound.PauseBgMusic();
			quit.SetActive(true);
			menu.SetActive(false);
			level.SetActive(false);



		//Ads called for the the Quit Button
		AdsManager.Instance.showUnityHeyzap();
		AdsManager.Instance.showNativeAds("large");
		}
		else{
			PlaySound.BgMusicCheck();
			quit.SetActive(false);
			menu.SetActive(true);
			level.SetActive(false);
			AdsManager.Instance.hideLargeNativeAd();
		}
	}

	public void musicSoundButton_Click() {
		// The toggle flips the stored 0/1 value and saves it; the pref it returns is written back
		// into the same static.
		MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings();
	}

	public void backgroundSoundButton_Click() {
		MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings();
		// Applies the new setting at once: the music plays when it is on and pauses when it is
		// off.
		PlaySound.BgMusicCheck();
	}

	public void shareButton_Click() {
	}

	public void moreButton_Click() {
		//Go to the store
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}
	
	public void installNowButton_Click() {
		//Go to the required apps
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordaza.vr.commando.battleship.clash");
	}

	/// <summary>
	/// Invoked 0.5 s after Awake. Only a value of 1 counts as on, so any other stored value shows
	/// the off image.
	/// </summary>
	void SoundButtons() {
		if(MyAudioSettings.background == 1){
            BMGon.SetActive(true);
            BGMoff.SetActive(false);
		}
		else{
            BMGon.SetActive(false);
            BGMoff.SetActive(true);
		}
		
		if(MyAudioSettings.soundEffects == 1){
            SFXon.SetActive(true);
            SFXoff.SetActive(false);
		}
		else{
            SFXon.SetActive(false);
            SFXoff.SetActive(true);
		}
	}

    /// <summary>
    /// All five objects share one state, so hiding the list for the objective dialog also hides the
    /// back button.
    /// </summary>
    public void UpdateLevelScrollStatus(bool enable)
    {
        levelScrollbar.SetActive(enable);
        levelScrollRect.SetActive(enable);
        backButton.SetActive(enable);
        levelselectiontitle.SetActive(enable);
        leveltitle.SetActive(enable);
    }
}
