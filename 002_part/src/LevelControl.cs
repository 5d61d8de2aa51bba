/*
 * Runs one level's session: a countdown timer, a status machine that pauses, resumes, restarts,
 * fails or clears the level, a one-time coin payout, and the scene loads that follow.
 * GameStatusChange is the entry point for status changes. It sets Time.timeScale, shows dialogs
 * through ChangeDialogStatus and ends by calling UpdateScoreOnGUI, which pays out only for Clear
 * or Failed. Update advances the timer, forces Clear when time runs out, and copies async load
 * progress onto the sliders. The end screens are chains of Invoke delays that end by loading
 * AdScene with a static result flag set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelControl : MonoBehaviour {
	
	public GameObject vrEvent;
	public GameObject simpleEvent;

	public GvrPointerInputModule GVRInputScript;
	public GvrHead GVRHeadScript;

	public GameObject timerSliderObj;
	public GameObject timerSliderObj1;
	private Slider timerSlider;
	private Slider timerSlider1;
	/// <summary>
	/// Length of the countdown in seconds. Restart sets it to 180, and ChangeDialogStatus then sets
	/// it back to 120 for the Restart status.
	/// </summary>
	public float LevelTime = 120.0f;
	/// <summary>
	/// Seconds elapsed so far. It only grows while the game runs at near-normal speed, and it stops
	/// at LevelTime.
	/// </summary>
	private float LevelTimer;
	public float LevelStartTime;
	private Text LevelTimerDisplay;
	private Text LevelTimerDisplay1;
	public bool timeLimit = true;
	
	public GameObject levelSliderObj;
	public GameObject levelSliderObj1;
	public GameObject levelSliderObjPause;
	private Slider levelSlider;
	private Slider levelSlider1;
	private Slider levelSliderPause;
	/// <summary>
	/// Non-null once an async scene load has started. From then on GameStatusChange returns at
	/// once, and Update shows this operation's progress.
	/// </summary>
	private AsyncOperation level;

	public GameStatus gameStatus = GameStatus.Playing;
	private int weapon;
	
	public GameObject playDialog;
	public GameObject pauseDialog;
	public GameObject failedDialog;
	public GameObject clearDialog;
	public GameObject joystick;

	public PlayerWeapons playerWeapons;
	
	private RectTransform reloadRect;
	private float reloadTexTime=-2;
	private Vector2 reloadRectSize;
	private bool doneSavingScores=false;

	public AudioClip missionComplete;
	public AudioClip missionFail;
	public GameObject fadingObject;
	public GameObject MissionResponse;

	public GameObject[] LoadingNextLevelText;
	public GameObject[] restartingLevelTxt;

	public int levelCount = 1;

	/// <summary>
	/// Set in Start, so it refers to the LevelControl of the most recently started level.
	/// </summary>
	public static LevelControl instance = null;

	public CameraKick mainCam;

	bool canSwitch = false;
	public GameObject MissionObjective;

	PlayerWeapons PlayerWeaponsComponent;

	public FPSPlayer fpsp;

	public GameObject zombiesObject;

	void Start() {
		isgamemissioncompleted = false;
		isgamemissionfailed = false;
		isstartguibar = false;
		// The static result flags are cleared here because they outlive the scene and are set just
		// before AdScene is loaded.
		instance = this;
		env = GameObject.FindGameObjectWithTag ("hospitalEnv");
		delayPickup = false;
		completed = false;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		gameStatus = GameStatus.Playing;
		PlayerWeaponsComponent = Camera.main.transform.parent.parent.GetComponentInChildren<PlayerWeapons> ();
		levelSlider = levelSliderObj.transform.GetChild(0).GetComponent<Slider> ();
		levelSlider1 = levelSliderObj1.transform.GetChild(1).GetComponent<Slider> ();
		levelSliderPause = levelSliderObjPause.transform.GetChild (0).GetComponent<Slider> ();
		timerSlider = timerSliderObj.GetComponent<Slider> ();
		LevelTimerDisplay = timerSlider.transform.GetChild(0).GetComponent<Text>();
		timerSlider1 = timerSliderObj1.GetComponent<Slider> ();
		LevelTimerDisplay1 = timerSlider1.transform.GetChild(0).GetComponent<Text>();
		weapon = playerWeapons.childNum;
		doneSavingScores = false;
		canSwitch = false;
		
		// Forces the Playing branch to run even though the status is already Playing. Playing (1)
		// is stepped to Objective (2), then Playing (2 - 1) is passed in, so the equality guard in
		// GameStatusChange does not return early. This depends on the enum order.
		gameStatus++;
		GameStatusChange (gameStatus - 1);
		// Counts owned weapons once a second from the start of the level.
		InvokeRepeating ("CanSwitchCheck", 0, 1);
		Invoke ("showMissionObjective", 0f);
		// After 2.75 seconds the GUI bar appears and isstartguibar is set. Only after that does a
		// later Playing transition re-show canvasGUIbar.
		Invoke ("showguibar", 2.75f);

		// Records which level is loaded under a numeric key, based on the exact scene name. Any
		// other scene name leaves the stored value unchanged.
		if (Application.loadedLevelName.Equals ("level1New")) {
			PlayerPrefs.SetInt ("Levelnum", 1);
		} else if (Application.loadedLevelName.Equals ("level2new")) {
			PlayerPrefs.SetInt ("Levelnum", 2);
		} else if (Application.loadedLevelName.Equals ("level3new")) {
			PlayerPrefs.SetInt ("Levelnum", 3);
		} else if (Application.loadedLevelName.Equals ("level4new")) {
			PlayerPrefs.SetInt ("Levelnum", 4);
		} else if (Application.loadedLevelName.Equals ("level5new")) {
			PlayerPrefs.SetInt ("Levelnum", 5);
		}


		// The gyro controller is enabled only when gamepad play is on and the gamepad-with-gyro
		// option is not 1. In every other combination it is disabled.
		if (PlayerPrefs.GetInt ("playwithgamepad") == 1) {
			if (PlayerPrefs.GetInt ("playwithgamepadandgyro") == 1) {
				camObject.GetComponent<GyroController> ().enabled = false;
			} else {
				camObject.GetComponent<GyroController> ().enabled = true;
			}
		} else {
			camObject.GetComponent<GyroController> ().enabled = false;
		}

		AdsManager.Instance.hideBanner ();
	}

	private void showguibar() {
		guiBar.SetActive(true);
		isstartguibar = true;
	}

	void Update () {
		// Copies the async load progress to all three loading sliders, including whichever ones
		// are hidden.
		if (level != null) {
			levelSlider.value = level.progress;
			levelSlider1.value = level.progress;
			levelSliderPause.value = level.progress;
		}
		// Both Pause (1e-13) and Objective (0.01) set timeScale below 0.1, which freezes the
		// countdown. The sliders drain from 1 to 0. For example, LevelTime 120 and LevelTimer 30
		// give a value of 0.75 and the text "01:30".
		if (Time.timeScale > 0.1f && LevelTimer < LevelTime) {
			LevelTimer += Time.deltaTime;
			timerSlider.value = 1f - LevelTimer/LevelTime;
			LevelTimerDisplay.text = GetTimeString (LevelTime - LevelTimer);
			timerSlider1.value = 1f - LevelTimer/LevelTime;
			LevelTimerDisplay1.text = GetTimeString (LevelTime - LevelTimer);
		}
		
		// Once time is up, this runs every frame until the status becomes Clear. On the delayed
		// Clear path the status stays unchanged for about 3 seconds, so the call repeats. The
		// delayPickup flag keeps that repetition from scheduling anything twice.
		if (LevelTime <= LevelTimer && timeLimit && gameStatus != GameStatus.Failed) {
			GameStatusChange (GameStatus.Clear);
			joystickControls.isWalkStatus = false;
		}
	}

	public GameObject[] missionObjectives;
	/// <summary>
	/// Shows both objective objects at once and hides them 2 seconds later. Each array needs at
	/// least two entries.
	/// </summary>
	void showMissionObjective() {
		missionObjectives [0].SetActive (true);
		missionObjectives [1].SetActive (true);
		Invoke ("hideMissionObjective", 2f);
	}
	
	void hideMissionObjective() 
	{
		missionObjectives [0].SetActive (false);
		missionObjectives [1].SetActive (false);
	}

	public GameObject camObject;
	/// <summary>
	/// canSwitch becomes true only when more than one entry in weaponOrder has haveWeapon set.
	/// Every entry must carry a WeaponBehavior.
	/// </summary>
	public void CanSwitchCheck() {
		int wepsHave = 0;
		for (int i = 0; i < playerWeapons.weaponOrder.Length; i++) {
			if (playerWeapons.weaponOrder [i].GetComponent<WeaponBehavior> ().haveWeapon) {
				wepsHave++;
			}
		}
		if (wepsHave > 1) {
			canSwitch = true;
		} else {
			canSwitch = false;
		}
	}
	
	public GameObject canvasGUIbar;
	
	private GameObject env;
	
	public GameObject guiBar;
	
	private bool isstartguibar;
	public static bool isgamemissioncompleted;
	public static bool isgamemissionfailed;

	/// <summary>
	/// Floors minutes and seconds separately and pads each to two digits. For example, 75.4 gives
	/// "01:15", and zero or less gives "00:00". Past 99 minutes the minutes field grows beyond two
	/// digits.
	/// </summary>
	string GetTimeString(float levelTimer) {
		if (levelTimer <= 0) {
			return "00:00";
		}
		float mins = Mathf.Floor (levelTimer/60);
		float secs = Mathf.Floor (levelTimer%60);
		string output = "" +
						(mins < 10 ? "0" : "") + mins +
						":" +
						(secs < 10 ? "0" : "") + secs;
		return output;
	}

	public void GameStatusChange(GameStatus gs) {
		// Returns without any side effects when the status would not change. The same applies when
		// a scene load is already under way.
		if (gs == gameStatus) {
			return;
		}
		if (level != null) {
			return;
		}
		print ("GameStatusChanged to " + gs + " and time scale is " + Time.timeScale);
		// Records the selected weapon index so that a later SwitchGun can reselect it after the
		// time scale is restored.
		weapon = playerWeapons.childNum;
		switch (gs) {
		
		case GameStatus.Objective:
			gameStatus = GameStatus.Objective;
			PlaySound.BgMusicCheck ();
			Time.timeScale= 0.01f;
			// The physics step is scaled along with timeScale so that fixed updates keep pace with
			// game time. At 0.01 the step becomes 0.0002.
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
			break;
			
		case GameStatus.Resume:
			gameStatus = GameStatus.Resume;
			
			simpleEvent.SetActive(false);
			vrEvent.SetActive (true);

			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
			canvasGUIbar.SetActive (true);
			ChangeDialogStatus ();
			PlaySound.BgMusicCheck ();

			AdsManager.Instance.hideBanner ();
			break;
		
		case GameStatus.Playing:
			gameStatus = GameStatus.Playing;

			if (isstartguibar) {
				canvasGUIbar.SetActive(true);
			}

			// The weapon is reselected only when time was actually slowed. This happens one second
			// later, by game time.
			if (Time.timeScale != 1f) {
				Time.timeScale = 1f;
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
				Invoke ("SwitchGun", 1f);
			}
			ChangeDialogStatus ();
			if (MyAudioSettings.background == 1) {
				PlaySound.BgMusicCheck ();
			}
			break;
		
		case GameStatus.Pause:
			gameStatus = GameStatus.Pause;

			vrEvent.SetActive (false);
			simpleEvent.SetActive(true);

			PlaySound.PauseBgMusic ();
			pauseDialog.SetActive (true);
			// Time is set to a tiny positive value rather than zero, and the physics step shrinks
			// to match.
			Time.timeScale = 0.0000000000001f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
			ChangeDialogStatus();
			break;
		
		case GameStatus.Restart:
			LevelTime = 180;
			LevelTimer = 0;
			gameStatus = GameStatus.Restart;
			PlaySound.PauseBgMusic ();
			// Starting the async reload sets level, which blocks every further status change in
			// this scene.
			LevelLoader (Application.loadedLevel);
			Time.timeScale= 1f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
			Invoke ("SwitchGun", 1f);
			ChangeDialogStatus();
			break;
		
		case GameStatus.Failed:
			gameStatus = GameStatus.Failed;
			PlaySound.PauseBgMusic();
			playDialog.SetActive(false);
			MissionResponse.SetActive (true);
			// The response object is destroyed after 3 seconds. The failed dialog appears 0.1
			// seconds after that.
			GameObject.Destroy (MissionResponse, 3f);
			Invoke("ChangeDialogStatus",3.1f);	
			break;
		
		case GameStatus.Clear:

			// Build indices 2, 4, 5 and 6 clear at once. Any other scene takes a two-step path:
			// the first call schedules showdialogcomplete in 3 seconds, and that method calls back
			// in with completed set, which finally sets the Clear status.
			if (Application.loadedLevel == 2 || Application.loadedLevel == 4 || Application.loadedLevel == 5 || Application.loadedLevel == 6) {
				zombiesObject.SetActive (false);
				Invoke ("gunhide", 3f);
				fpsp.GetComponent<HorizontalBob> ().enabled = false;
				fpsp.GetComponent<VerticalBob> ().enabled = false;
				gameStatus = GameStatus.Clear;
				PlaySound.PauseBgMusic ();
				playDialog.SetActive (false);
				MissionResponse.SetActive (true);
				GameObject.Destroy (MissionResponse, 3f);
				Invoke ("ChangeDialogStatus", 3.1f);
			} else {
				// The delayPickup flag keeps the repeated calls from Update from scheduling the
				// delayed completion more than once.
				if (!delayPickup) {
					Invoke ("showdialogcomplete", 3f);
					delayPickup = true;
					fpsp.GetComponent<HorizontalBob> ().enabled = false;
					fpsp.GetComponent<VerticalBob> ().enabled = false;
					zombiesObject.SetActive (false);
				}
				
				if (completed) {
					Invoke ("gunhide", 3f);
					gameStatus = GameStatus.Clear;
					PlaySound.PauseBgMusic ();
					playDialog.SetActive (false);
					MissionResponse.SetActive (true);
					GameObject.Destroy (MissionResponse, 3f);
					Invoke ("completemission", 3.1f);
				}
			}

			break;
		
		default:
			print ("Nothing Changed in GameStatus");
			break;
		}
		// Runs after every status change that gets past the guards. Scores are only written when
		// the status ended up as Clear or Failed.
		UpdateScoreOnGUI ();
	}
	
	private bool delayPickup;
	private bool completed;

	void showdialogcomplete() {
		completed = true;
		GameStatusChange (GameStatus.Clear);
	}

	void gunhide() {
		playerWeapons.gameObject.SetActive (false);
	}


	/// <summary>
	/// Pays out coins at most once per level, because doneSavingScores stays set afterwards. On the
	/// delayed Clear path, the first call finds the status not yet Clear and does nothing.
	/// </summary>
	void UpdateScoreOnGUI() {
		
		if (doneSavingScores) {
			return;
		}
		int kills = GetComponent<GameScores> ().kills;
		int headshots = GetComponent<GameScores> ().headshots;
		int reward = GetComponent<GameScores> ().reward;
		
		int coins=0;
		int totalCoins = 0;
		
		if (PlayerPrefs.HasKey ("GameCash")) {
			totalCoins = PlayerPrefs.GetInt("GameCash");
		}
		
		switch (gameStatus) {
			
		case GameStatus.Clear:
			fadingObject.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black,7,false,false);
			StartCoroutine (playerWeapons.SelectWeapon (0));
			PlaySound.PlayClipAtPoint (missionComplete, Camera.main.transform.position, 1f);
			// The cleared-level count only ever rises. Replaying an earlier level leaves a higher
			// stored value unchanged.
			if (PlayerPrefs.HasKey ("LevelsCleared")) {
				if (levelCount > PlayerPrefs.GetInt ("LevelsCleared")) {
					PlayerPrefs.SetInt ("LevelsCleared", levelCount);
					PlayerPrefs.Save ();
				}
			} else {
				PlayerPrefs.SetInt ("LevelsCleared", levelCount);
			}
			// For example, a reward of 100, 3 headshots and 12 kills give 100 + 90 + 120 = 310
			// coins, which are added to the stored GameCash.
			coins = reward + headshots * 30 + kills * 10;
			// Both child groups of the dialog get the same three texts: kills, headshots and coins
			// earned.
			clearDialog.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = "x\t" + kills;
			clearDialog.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = "x\t" + headshots;
			clearDialog.transform.GetChild (0).GetChild (2).GetComponent<Text> ().text = "$" + coins;
			
			clearDialog.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "x\t" + kills;
			clearDialog.transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = "x\t" + headshots;
			clearDialog.transform.GetChild (1).GetChild (2).GetComponent<Text> ().text = "$" + coins;
			
			PlayerPrefs.SetInt ("GameCash", coins + totalCoins);
			PlayerPrefs.Save ();
			doneSavingScores = true;
			break;
		
		case GameStatus.Failed:
			fadingObject.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black,7,false,false);
			StartCoroutine (playerWeapons.SelectWeapon (0));
			PlaySound.PlayClipAtPoint (missionFail, Camera.main.transform.position, 1f);
			// On failure the level reward is left out, so only headshots and kills pay.
			coins = headshots * 30 + kills * 10;
			failedDialog.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = "x\t" + kills;
			failedDialog.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = "x\t" + headshots;
			failedDialog.transform.GetChild (0).GetChild (2).GetComponent<Text> ().text = "$" + coins;
			
			failedDialog.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "x\t" + kills;
			failedDialog.transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = "x\t" + headshots;
			failedDialog.transform.GetChild (1).GetChild (2).GetComponent<Text> ().text = "$" + coins;
			
			PlayerPrefs.SetInt ("GameCash", coins + totalCoins);
			PlayerPrefs.Save ();
			doneSavingScores = true;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Destroys the environment found in Start and restores normal time. It stores whether the menu
	/// should open on its level screen or its home screen, then loads build index 1 with the
	/// pause-screen slider.
	/// </summary>
	public void MenuButton_Click(bool level) {
		DestroyImmediate (env);
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		
		if (level) {
			PlayerPrefs.SetString ("MenuWindow", "Level");
		} else {
			PlayerPrefs.SetString ("MenuWindow", "Home");
		}
		LevelLoaderPause (1);
		AdsManager.Instance.hideBanner();
		AdsManager.Instance.hideLargeNativeAd();
	}
	
	/// <summary>
	/// Hides the pause dialog, shows both loading sliders and starts the load. Setting level locks
	/// GameStatusChange and drives the slider updates in Update.
	/// </summary>
	void LevelLoader(int levelIndex) {
		pauseDialog.SetActive (false);
		levelSliderObj.SetActive (true);
		levelSliderObj1.SetActive (true);
		level = Application.LoadLevelAsync (levelIndex);
		if (Time.timeScale < 1f) {
			Time.timeScale = 1f;
		}
	}

	void LevelLoaderPause(int levelIndex) {
		pauseDialog.SetActive (false);
		levelSliderObjPause.SetActive (true);
		level = Application.LoadLevelAsync (levelIndex);
		if (Time.timeScale < 1f) {
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Turns on the camera Animator and motion blur, moves to Failed, empties the first health
	/// slider and disables the GUI controls.
	/// </summary>
	void PlayerIsDead () {
		camObject.GetComponent<Animator>().enabled =true;
		
		Camera.main.GetComponent<MotionBlur>().enabled = true;
		GameStatusChange(GameStatus.Failed);
		print ("Player Is Dead");
		GetComponent<PlayerGUIControls>().health[0].value= 0;
		GetComponent<PlayerGUIControls>().enabled = false;
	}
	
	void UpdateAdsStatus () {
		switch (gameStatus) {
		
		case GameStatus.Playing:
			break;
		
		case GameStatus.Objective:
			break;
		
		case GameStatus.Resume:
			break;
		
		case GameStatus.Clear:
			break;
		
		case GameStatus.Failed:
			break;
		
		case GameStatus.Pause:
			break;
		
		default:
			break;
		 }
	}
	
	/// <summary>
	/// Shows the dialog for the current status and hides the others. The Playing case leaves
	/// playDialog unchanged.
	/// </summary>
	void ChangeDialogStatus () {
		switch (gameStatus) {
		
		case GameStatus.Playing:
			pauseDialog.SetActive (false);
			clearDialog.SetActive (false);
			failedDialog.SetActive (false);
			break;
		
		case GameStatus.Objective:
			clearDialog.SetActive(false);
			playDialog.SetActive(false);
			pauseDialog.SetActive(false);
			failedDialog.SetActive(false);
			break;
		
		case GameStatus.Pause:
			pauseDialog.SetActive(true);
			clearDialog.SetActive(false);
			failedDialog.SetActive(false);
			playDialog.SetActive(false);
			break;
		
		case GameStatus.Resume:
			playDialog.SetActive(true);
			pauseDialog.SetActive(false);
			clearDialog.SetActive(false);
			failedDialog.SetActive(false);
			break;
		
		case GameStatus.Restart:
			LevelTime = 120;
			pauseDialog.SetActive(false);
			clearDialog.SetActive(false);
			failedDialog.SetActive(false);
			playDialog.SetActive(false);
			break;
		
		case GameStatus.Clear:
			clearDialog.SetActive(true);
			pauseDialog.SetActive(false);
			failedDialog.SetActive(false);
			playDialog.SetActive(false);
			
			// Shows the loading text after 3.5 seconds and leaves the scene after 5.5 seconds.
			// Mouse look and the gyro are disabled so the view stays still on the clear screen.
			Invoke ("LoadingNextLeveltxt", 3.5f);
			Invoke ("loadingnextlevel", 5.5f);
	
			camObject.GetComponent<SmoothMouseLook>().enabled = false;
			camObject.GetComponent<GyroController> ().enabled = false;

			break;

		case GameStatus.Failed:
			failedDialog.SetActive(true);
			pauseDialog.SetActive(false);
			clearDialog.SetActive(false);
			playDialog.SetActive(false);
			// The failure screen follows the same 3.5 and 5.5 second timing, ending in
			// restartinglevel.
			Invoke ("restartingleveltext", 3.5f);
			Invoke ("restartinglevel", 5.5f);
			break;

		default:
			break;
		}
	}

	void loadLevel() {
		if (isgamemissioncompleted) {
			if (PlayerPrefs.GetInt ("Levelnum") == 1) {
				Application.LoadLevel (3);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 2) {
				Application.LoadLevel (4);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 3) {
				Application.LoadLevel (5);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 4) {
				Application.LoadLevel (6);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 5) {
				Application.LoadLevel (1);
			}
		}
		if (isgamemissionfailed) {
			if (PlayerPrefs.GetInt ("Levelnum") == 1) {
				Application.LoadLevel (2);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 2) {
				Application.LoadLevel (3);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 3) {
				Application.LoadLevel (4);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 4) {
				Application.LoadLevel (5);
			} else if (PlayerPrefs.GetInt ("Levelnum") == 5) {
				Application.LoadLevel (6);
			}
		}
	}
	
	/// <summary>
	/// The end of the delayed Clear path. It shows the clear dialog and schedules the same
	/// next-level text and scene load as the direct Clear path.
	/// </summary>
	void completemission ()
	{
		clearDialog.SetActive (true);
		Invoke ("LoadingNextLeveltxt", 3.5f);
		Invoke ("loadingnextlevel", 5.5f);
	}
	void LoadingNextLeveltxt ()
	{
		LoadingNextLevelText [0].SetActive (true);
		LoadingNextLevelText [1].SetActive (true);
	}
	void restartingleveltext ()
	{
		restartingLevelTxt [0].SetActive (true);
		restartingLevelTxt [1].SetActive (true);
	}
	
	/// <summary>
	/// Sets the completed flag before leaving for AdScene, because the flag is static and so
	/// survives the scene change. The time scale is reset so the next scene starts at normal speed.
	/// </summary>
	public void loadingnextlevel (){
		isgamemissioncompleted = true;
		Time.timeScale = 1f;
		Application.LoadLevel ("AdScene");
	}
	
	void restartinglevel ()
	{
		isgamemissionfailed = true;
		Time.timeScale = 1f;
		Application.LoadLevel ("AdScene");
	}
	
	/// <summary>
	/// Reselects the weapon recorded at the last status change. It does nothing when that index is
	/// 0 or the weapon is already selected.
	/// </summary>
	void SwitchGun() {
		if (playerWeapons.childNum != weapon && weapon != 0) {
			StartCoroutine (playerWeapons.SelectWeapon (weapon));
		}
	}
	
}

/// <summary>
/// Values run from 0 for Intro to 7 for Clear. Start relies on Objective coming directly after
/// Playing.
/// </summary>
public enum  GameStatus {
	Intro, Playing, Objective, Resume, Pause, Restart, Failed, Clear
}
