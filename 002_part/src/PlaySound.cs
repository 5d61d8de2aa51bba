/*
 * Keeps this object's AudioSource in a static field on Start, so MenuGUIEvents' static calls can
 * play or pause it by MyAudioSettings.background. The effect helpers play a clip only when
 * soundEffects is 1; any other value stays silent.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public static AudioSource audioEffect;
	public AudioClip buttonClickSound;
	
	void Start(){
		audioEffect = GetComponent<AudioSource>();
		BgMusicCheck();
	}
	public static void PlayEffect(AudioSource audioSrc, AudioClip clip, float volume = 1){
		if(MyAudioSettings.soundEffects == 1) //Sound Effect ON
			audioSrc.PlayOneShot (clip, volume);
	}
	
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1){
		if(MyAudioSettings.soundEffects == 1) //Sound Effect ON
			AudioSource.PlayClipAtPoint(clip, position, volume);
	}

	public static void BgMusicCheck () {
		if(MyAudioSettings.background == 1){
			if(audioEffect){
				audioEffect.Play();
			}
		}
		else{
			audioEffect.Pause();
		}
	}
	
	public static void PauseBgMusic(){
		audioEffect.Pause();
	}


	/// <summary>
	/// The volume passed is soundEffects, which is always 1 inside the check.
	/// </summary>
	public void PlayButtonSound (){
		//Plays the Click button effect only useful for non-gui game.
		if(MyAudioSettings.soundEffects == 1) //Sound Effect ON
			AudioSource.PlayClipAtPoint(buttonClickSound, transform.position, MyAudioSettings.soundEffects);
	}
}
