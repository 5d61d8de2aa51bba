using UnityEngine;

/* This script handles all Saving & loading for music and sound
 * We will call a object with these scripts for saving & loading the settings
 * from game
 */

public class MyAudioSettings : MonoBehaviour {
	public static int background = 1;
	public static int soundEffects = 1;

	void Awake () {
		
		if(PlayerPrefs.HasKey("SFX") == true){
			soundEffects = PlayerPrefs.GetInt("SFX");
		}
		else
			soundEffects = 1;

		
		if(PlayerPrefs.HasKey("BackgroundSound") == true)
			background = PlayerPrefs.GetInt("BackgroundSound");
		else
			background = 1;
	}

	/// <summary>
	/// Flips between 0 and 1, saves the new value and returns it.
	/// </summary>
	public static int ToggleSaveSoundEffectsSettings(){
		PlayerPrefs.SetInt ("SFX", (1 - soundEffects));
		soundEffects = 1 - soundEffects;
		PlayerPrefs.Save();

		return PlayerPrefs.GetInt("SFX");
	}

	public static int ToggleSaveBackgroundSoundSettings(){
		PlayerPrefs.SetInt ("BackgroundSound", (1 - background));
		background = 1 - background;
		PlayerPrefs.Save();
		
		return PlayerPrefs.GetInt("BackgroundSound");
	}
}
