/*
 * Shows its first child panel 2.5 seconds after start when a Tutorial key exists in PlayerPrefs,
 * or 2.5 seconds after InvokeHim is called. Clicking it hides the panel and sets the level status
 * to Resume.
 */
using UnityEngine;

public class ForceSearch : MonoBehaviour {
	public LevelControl levelConrtol;
	public GameObject gazeActive;
	private GameObject panel;

	// Use this for initialization
	void Start () {
		panel = transform.GetChild (0).gameObject;
		if (levelConrtol == null) {
			levelConrtol = GameObject.FindGameObjectWithTag ("GameControls").GetComponent<LevelControl> ();
		}
		if (PlayerPrefs.HasKey ("Tutorial")) {
			Invoke ("ShowWeaponSearch",2.5f);
		}
	}

	public void ShowWeaponSearch (){
		panel.SetActive (true);
	}

	public void ShowWeaponSearch_Clicked (){
		levelConrtol.GameStatusChange (GameStatus.Resume);
		panel.SetActive (false);
	}

	public void InvokeHim (){
		Invoke ("ShowWeaponSearch",2.5f);
	}
}
