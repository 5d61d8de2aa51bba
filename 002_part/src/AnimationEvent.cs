/*
 * Runs from animation events on a UI Text. Each WellDoneStart call moves the message one step
 * through a win or loss sequence and hides the crosshair. addJerkToParent triggers the parent's
 * jerk component and plays the stamp sound at the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEvent : MonoBehaviour {

	private Text message;
	private LevelControl levelControl;

	private GameObject crossHair;

	public AudioClip stamp;

	// Use this for initialization
	void Start () {
		levelControl = GameObject.FindGameObjectWithTag("GameControls").GetComponent<LevelControl>();
		message = GetComponent<Text>();
		// Looked up by its clone name once at start, so this is null if no crosshair exists yet;
		// the check before SetActive handles that.
		crossHair = GameObject.Find("Crosshair(Clone)");
	}

	private void WellDoneScaled (){

	}

	private void WellDoneStart () {

		// On a clear, any other text becomes "Well Done!", the next call gives "Mission
		// Complete!", and the third call empties it.
		if (levelControl.gameStatus == GameStatus.Clear) {
			if (message.text == "Well Done!") {
				message.text = "Mission Complete!";
			} else if (message.text == "Mission Complete!") {
				message.text = string.Empty;
			} else {
				message.text = "Well Done!";
			}
		} else if (levelControl.gameStatus == GameStatus.Failed) {
			if (message.text == "You Died!") {
				message.text = "Mission Failed!";
			} else if (message.text == "Mission Failed!") {
				message.text = string.Empty;
			} else {
				message.text = "You Died!";
			}
		}

		if (crossHair) {
			crossHair.SetActive(false);
		}

	}

	public void addJerkToParent(){
		transform.parent.GetComponent<jerk> ().AddJerk ();
		PlaySound.PlayClipAtPoint(stamp,Camera.main.transform.position,1.0f);
	}
}
