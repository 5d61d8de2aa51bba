/*
 * Handles pause and game-flow input for the level. Escape toggles between pause and resume. The
 * button handlers forward status changes to the LevelControl on the same object and show or hide
 * ads. Each frame, the player's gamepad setting is reconciled with the connected joysticks to
 * decide whether the on-screen walk button appears.
 */
using UnityEngine;

public class GUIButtonEvents : MonoBehaviour {
	
	private LevelControl levelControl;
	public GUISkin skingui;
	public Rect[] pauseRect;
	public GameObject gazeInputStatus;
	public GameObject playerUIwalkBtn;
	private string[] namejoystick;
	private bool istextstatus;

	// Use this for initialization
	void Start () {
		levelControl = GetComponent <LevelControl>();
		// The pauseRect values are fractions of the screen and are turned into pixels once at
		// start; for example, x of 0.9 on a 1920-wide screen gives 1728. The array needs at least
		// two entries.
		pauseRect[0] = new Rect(pauseRect[0].x * Screen.width, pauseRect[0].y * Screen.height, pauseRect[0].width * Screen.width, pauseRect[0].height * Screen.height);
		pauseRect[1] = new Rect(pauseRect[1].x * Screen.width, pauseRect[1].y * Screen.height, pauseRect[1].width * Screen.width, pauseRect[1].height * Screen.height);

	
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape) && levelControl.gameStatus == GameStatus.Pause) {
			ResumeButtonPressed();
		} else if (Input.GetKeyDown(KeyCode.Escape) && levelControl.gameStatus != GameStatus.Pause && levelControl.gameStatus != GameStatus.Failed && levelControl.gameStatus != GameStatus.Clear && levelControl.gameStatus != GameStatus.Objective) {
			PauseButtonPressed();
		}

		namejoystick = Input.GetJoystickNames ();
		// When the player has turned gamepad play off, the gamepad counts as inactive whatever
		// devices are connected.
		if (PlayerPrefs.GetInt ("playwithgamepad") == 0) {
			PlayerPrefs.SetInt("GamePadActive", 0);
		} else if (Input.GetJoystickNames ().Length > 0) {
			// An empty first joystick name counts as no real controller, so gamepad play is
			// switched off and touch control is switched on.
			if (namejoystick [0] == string.Empty) {
				PlayerPrefs.SetInt ("GamePadActive", 0);
				PlayerPrefs.SetInt ("touchControl", 1);
				PlayerPrefs.SetInt ("playwithgamepad", 0);
			} else {
				PlayerPrefs.SetInt ("GamePadActive", 1);
			}
		} else {
			PlayerPrefs.SetInt ("GamePadActive", 0);
		}
	
		// A gamepad hides the walk button. Otherwise the button shows only while the game is not
		// paused, cleared or failed.
		if (PlayerPrefs.GetInt ("GamePadActive") == 1) {
				playerUIwalkBtn.SetActive (false);
		} else if (levelControl.gameStatus != GameStatus.Pause && levelControl.gameStatus != GameStatus.Clear && levelControl.gameStatus != GameStatus.Failed) {
				playerUIwalkBtn.SetActive(true);
		} else {
				playerUIwalkBtn.SetActive(false);
		}
	}
	
	//draw the Pause Buttons
	private void OnGUIS () {
		GUI.skin = skingui;
		if (levelControl.gameStatus != GameStatus.Pause && levelControl.gameStatus != GameStatus.Clear && levelControl.gameStatus != GameStatus.Failed) {
			if (GUI.Button(pauseRect[0], string.Empty, skingui.customStyles[7])) {
				levelControl.GameStatusChange(GameStatus.Pause);
			}
            if (GUI.Button(pauseRect[1], string.Empty, skingui.customStyles[7]))
            {

                levelControl.GameStatusChange(GameStatus.Pause);
            }
		}
	}

	public void PauseButtonPressed () {
		levelControl.GameStatusChange (GameStatus.Pause);
		// Pausing also shows the banner, the Heyzap ad and a large native ad; resume and restart
		// hide the banner and the large native ad again.
		AdsManager.Instance.showBanner ();
		AdsManager.Instance.showHeyzapUnity ();
		AdsManager.Instance.showNativeAds("large");
	}

	public void PlayButtonPressed () {
		levelControl.GameStatusChange (GameStatus.Playing);
	}

	public void ResumeButtonPressed () {
		levelControl.GameStatusChange (GameStatus.Resume);
		AdsManager.Instance.hideBanner ();
		AdsManager.Instance.hideLargeNativeAd();
	}

	public void RestartButtonPressed () {
		levelControl.GameStatusChange (GameStatus.Restart);
		AdsManager.Instance.hideBanner ();
		AdsManager.Instance.hideLargeNativeAd();
	}

	public void NextLevelButtonPressed () {
		levelControl.GameStatusChange (GameStatus.Clear);
	}
}
