/*
 * Drives this level's guide arrows, doors and civilian rescue sequence as this object collides
 * with named checkpoint objects. Each checkpoint hit switches which arrow sets are shown, may
 * start the corridor door or the zombie layer, and then destroys the checkpoint. Update waits
 * until the zombie layer is active and the shared CharacterDamage.civilianzombiescounter reaches
 * 3. It then opens both room doors and chains timed Invokes that show civilians, play a thank-you
 * sound and restore player movement. A help sound loops between enableHelpSnd and disableHelpSnd
 * until civilians appear or the counter reaches 3.
 */
using UnityEngine;

//A complete handling of GUIDELINES ARROWS with sounds

public class GuidelinesArrowsHandlinglvl3 : MonoBehaviour {
	
	public GameObject LiftToCorridorSideEntranceArrows;						//CollisionLiftInCorridorNearSideWall
	public GameObject CorridorToToiletsEnteranceIndicationArrows;			//CollisionCorridotToToiletsEnterance
	public GameObject ToiletsToCorridorIndicationArrows;					//CollisionToiletsToCorridorExit
	public GameObject CorridorToNextCorridorIndicationArrows;				//CollisionGoingtow/ardsNextCorridor
	public GameObject CorridorToRoom1EnteranceIndicationArrows;				//CollisionGoingtowards_Room1_Entrance
	public GameObject Room1ToCorridorEnteranceIndicationArrows;				//CollisionGoingFromRoom1_TowardsCorridor
	public GameObject CorridorToRoom2EnteranceIndicationArrows;				//CollisionGoingtow/ards_Room2_Entrance
	public GameObject CorridorDoor;											//CorridorDoorAnim
	GameObject Room1Door;													//doors_open2
	GameObject Room2Door;													//doors_open3
	public GameObject zombieLayer2;
	public GameObject civilians;											//civilians
	public GameObject civiliansAttackZombies;								//CollisionCivilianvsZombiesCheckPoint
	public GameObject helpSndObject;										//enable help snd
	public GameObject tySndObject;											//enable thank you snd

	GameObject liftDoorA;													//lift doors a
	GameObject liftDoorB;													//lift doors b

	/// <summary>
	/// GameObject.Find only returns active objects, so these doors and lift doors must be active in
	/// the scene at start or the lines below fail.
	/// </summary>
	void Start () {
	
		Room1Door = GameObject.Find ("doors_open2");
		Room2Door = GameObject.Find ("doors_open3");
		liftDoorA = GameObject.Find ("elevatorDoors_wing_A1");
		liftDoorB = GameObject.Find ("elevatorDoors_wing_B1");

		liftDoorA.GetComponent<Animator> ().enabled = true;
		liftDoorB.GetComponent<Animator> ().enabled = true;
		// Resets the shared counter so the Update condition starts false for this level.
		CharacterDamage.civilianzombiescounter = 0;
		Room1Door.GetComponent<Animator> ().SetBool ("isdooropen", false);
		Room2Door.GetComponent<Animator> ().SetBool ("isDoor3Open", false);
	}

	void Update () {
	
		// Requiring the Room2 arrows to be inactive makes this body run once, since it activates
		// them. Without that check, activeCivilians would be scheduled again every frame.
		if (zombieLayer2.activeInHierarchy && CharacterDamage.civilianzombiescounter >= 3 && !CorridorToRoom2EnteranceIndicationArrows.activeInHierarchy) {
			
			Room1Door.GetComponent<Animator> ().SetBool ("isdooropen", true);
			Room2Door.GetComponent<Animator> ().SetBool ("isDoor3Open", true);
			CorridorToRoom2EnteranceIndicationArrows.SetActive (true);
			Room1ToCorridorEnteranceIndicationArrows.SetActive (false);
			helpSndObject.SetActive (false);
			Invoke ("activeCivilians", 1.25f);
		}
	}

	void OnCollisionEnter (Collision col) {
	
			   if (col.collider.gameObject.name == "corridortotoiletscheckpoint") {

			LiftToCorridorSideEntranceArrows.SetActive (false);
			// Destroying the checkpoint keeps the branch from running again on a later collision.
			Destroy (col.collider.gameObject);


		} else if (col.collider.gameObject.name == "toiletsescapecheckpoint") {

			CorridorToToiletsEnteranceIndicationArrows.SetActive (false);
			ToiletsToCorridorIndicationArrows.SetActive (true);
			CorridorToNextCorridorIndicationArrows.SetActive (true);
			CorridorToRoom1EnteranceIndicationArrows.SetActive (true);
			CorridorDoor.isStatic = false;
			CorridorDoor.GetComponent<Animator> ().enabled = true;
			CorridorDoor.GetComponent<Animator> ().speed = 1f;
			zombieLayer2.SetActive (true);
			Destroy (col.collider.gameObject);


		} else if (col.collider.gameObject.name == "corridorenterancecheckpoint") {

			ToiletsToCorridorIndicationArrows.SetActive (false);
			CorridorToNextCorridorIndicationArrows.SetActive (false);
			// Sets the close flag, then plays the door state directly so the animation starts at
			// once.
			CorridorDoor.GetComponent<Animator> ().SetBool ("isDoorClose", true);
			CorridorDoor.GetComponent<Animator> ().Play ("corridorDoorAnimation");
			Destroy (col.collider.gameObject);


		} else if (col.collider.gameObject.name == "room1enterancecheckpoint") {

			CorridorToRoom1EnteranceIndicationArrows.SetActive (false);
			Room1ToCorridorEnteranceIndicationArrows.SetActive (true);
			civiliansAttackZombies.SetActive (true);
			if (MyAudioSettings.soundEffects == 1) {
				// Starts the help loop, which runs only while sound effects are set to 1.
				Invoke ("enableHelpSnd", 0f);
			}
			Destroy (col.collider.gameObject);
			
		}
	}

	void enableHelpSnd () {

		helpSndObject.SetActive (true); 
		Invoke ("disableHelpSnd", 0.65f);
	}
	void disableHelpSnd () {

		helpSndObject.SetActive (false);
		// Repeats with 0.65 s on and 1.75 s off, a 2.4 s cycle, until civilians are shown or three
		// civilian zombies are counted.
		if (!civilians.activeInHierarchy && CharacterDamage.civilianzombiescounter < 3) {
			Invoke ("enableHelpSnd", 1.75f);
		}
	}
	void activeCivilians () {
	
		// A pending enableHelpSnd may have turned the sound back on during the 1.25 s delay, so it
		// is switched off again. The next disableHelpSnd then ends the loop because civilians are
		// active.
		helpSndObject.SetActive (false);
		civilians.SetActive (true);
		// Counting from the Update trigger, the thank-you sound comes at 2.25 s and movement
		// returns at 4.25 s.
		Invoke ("tysondplay", 1f);
		Invoke ("playermovementactive", 3f);
	}
	void tysondplay () {
		if (MyAudioSettings.soundEffects == 1) {
			tySndObject.SetActive (true);
		}
	}
	void playermovementactive () {
		// Clears the shared flag that makes JoystickControlsNew force movement input to zero.
		ZombieAI.iscivilianzombieAttackStart = false;
		joystickControls.instance.startWalk ();
	}
}
