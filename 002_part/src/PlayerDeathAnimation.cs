/*
 * Ended freezes the Animator, raises the MotionBlur on the first child, and reports Failed to the
 * LevelControl found by the GameControls tag unless the level is already Clear.
 */
using UnityEngine;

public class PlayerDeathAnimation : MonoBehaviour {
	MotionBlur blurEffect;//MotionEffect

	LevelControl levelControls;//Level status has the game over variables.
	
	void Start () {
		blurEffect = this.transform.GetChild(0).gameObject.GetComponent<MotionBlur>();
		levelControls = GameObject.FindGameObjectWithTag("GameControls").GetComponent<LevelControl>();
	}

	void Ended (){
		GetComponent<Animator>().enabled = false;

		blurEffect.extraBlur = true;
		blurEffect.blurAmount = 0.92f;
		if(levelControls.gameStatus != GameStatus.Clear)
			levelControls.GameStatusChange(GameStatus.Failed);
	}
}
