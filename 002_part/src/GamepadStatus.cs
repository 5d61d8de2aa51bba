/*
 * On the first launch, the "isgamepadstatus" PlayerPrefs flag is 0. The main menu is hidden, and
 * after 0.5 s a dialog is shown depending on whether any joystick is connected. Later launches
 * show the menu at once.
 */
using UnityEngine;

public class GamepadStatus : MonoBehaviour {
	public GameObject gamepadrecommendeddlgConnected;
	public GameObject gamepadrecommendeddlgDisConnected;
	public GameObject mainMenu;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("isgamepadstatus") == 0) {
			mainMenu.SetActive (false);
			Invoke ("gamepadDialougeActive", 0.5f);
			PlayerPrefs.SetInt ("isgamepadstatus", 1);
		} else {
			mainMenu.SetActive (true);
		}
	}
	
	void gamepadDialougeActive () {
		if (Input.GetJoystickNames ().Length > 0) {
			gamepadrecommendeddlgConnected.SetActive (true);
		} else {
			gamepadrecommendeddlgDisConnected.SetActive (true);
		}
	}
}
