/*
 * Scripts a lift ride on collision with checkpoint objects of set names. Start finds objects by
 * name, opens the corridor doors, closes the lift doors, turns off liftController and shows only
 * the second-floor elevator object. The corridor checkpoint shows the arrows and closes the
 * corridor doors. The lift collider opens the lift doors with a bell. The entrance collider closes
 * the doors and, 3 s later, calls liftStart. Timed Invoke calls then swap the floor objects,
 * reopen the doors, ring the bell and activate zombiesLayer2.
 */
using UnityEngine;

public class GuidelinesArrowsHandlinglv5 : MonoBehaviour {

	public GameObject RoomEnteranceIndicationArrows;
	public GameObject CorridorEnteranceIndicationArrows;
	public GameObject CorridorToNextCorridorIndicationArrows;
	public GameObject CorridorToHallIndicationArrows;
	public GameObject HallToLiftEnteranceIndicationArrows;
	public GameObject zombiesLayer2;
	public AudioClip liftbell;
	GameObject liftDoorA; 
	GameObject liftDoorB;
	GameObject lift;
	GameObject elevator1st;
	GameObject elevator2nd;
	GameObject elevatorG;
	GameObject corridorDoor1;
	GameObject corridorDoor2;
	// Use this for initialization
	void Start () {
		liftDoorA=GameObject.Find("elevatorDoors_wing_A1");
		liftDoorB=GameObject.Find("elevatorDoors_wing_B1");
		lift=GameObject.Find("LiftAnim");
		elevator1st=GameObject.Find("elevator1stfloor");
		elevator2nd=GameObject.Find("elevator2ndfloor");
		elevatorG=GameObject.Find("elevatorGfloor");
		corridorDoor1=GameObject.Find("doors_C_wing_L1");
		corridorDoor2=GameObject.Find("doors_C_wing_R1");
		lift.GetComponent<Animator>().enabled=true;
		elevator2nd.SetActive(true);
		elevator1st.SetActive(false);
		elevatorG.SetActive(false);
		// The "isDoorClose" Animator bool sets door state: false opens, true closes.
		corridorDoor1.GetComponent<Animator>().SetBool("isDoorClose",false);
		corridorDoor2.GetComponent<Animator>().SetBool("isDoorClose",false);
		liftDoorA.GetComponent<Animator>().SetBool("isDoorClose",true);
		liftDoorB.GetComponent<Animator>().SetBool("isDoorClose",true);
		// liftController stays off until liftStart enables it.
		lift.GetComponent<liftController>().enabled=false;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.collider.gameObject.name == "CorridorToRoomcheckpoint") {
			RoomEnteranceIndicationArrows.SetActive (false);
			CorridorEnteranceIndicationArrows.SetActive (true);
			CorridorToNextCorridorIndicationArrows.SetActive (true);
			CorridorToHallIndicationArrows.SetActive (true);
			HallToLiftEnteranceIndicationArrows.SetActive (true);
			Destroy (col.collider.gameObject);
			corridorDoor1.GetComponent<Animator>().SetBool("isDoorClose",true);
			corridorDoor2.GetComponent<Animator>().SetBool("isDoorClose",true);
		} 
		else if (col.collider.gameObject.name == "liftCollider") {
			// The door Animators are enabled before their bool is set. The bell plays only when
			// MyAudioSettings.soundEffects is 1, at volume scale 2.
			liftDoorA.GetComponent<Animator>().enabled=true;
			liftDoorB.GetComponent<Animator>().enabled=true;
			liftDoorA.GetComponent<Animator>().SetBool("isDoorClose",false);
			liftDoorB.GetComponent<Animator>().SetBool("isDoorClose",false);
			Destroy (col.collider.gameObject);
			if (MyAudioSettings.soundEffects == 1) {
				GetComponent<AudioSource> ().PlayOneShot (liftbell, 2f);
			}
		}
		else if (col.collider.gameObject.name == "liftEnterenceCollider") {
			liftDoorA.GetComponent<Animator>().SetBool("isDoorClose",true);
			liftDoorB.GetComponent<Animator>().SetBool("isDoorClose",true);
			// Invoke looks up liftStart by name.
			Invoke("liftStart",3f);
			Destroy (col.collider.gameObject);
		}
	}
	void liftStart(){
		lift.GetComponent<Animator>().enabled=false;
		lift.GetComponent<liftController>().enabled=true;
		elevator2nd.SetActive(true);
		// Delays count from liftStart. Entering the lift at t = 0 gives liftStart at 3 s, the
		// floor swap at 17 s, and the doors and bell at 31 s.
		Invoke("frstfloor",14f);
		Invoke("dooropen",28f);
		Invoke("liftmovingSndStop",28f);
	}

	void frstfloor(){
		elevator2nd.SetActive(false);
		elevator1st.SetActive(true);
	}
	/// <summary>
	/// Plays the arrival bell. It stops no sound itself.
	/// </summary>
	void liftmovingSndStop(){
		if (MyAudioSettings.soundEffects == 1) {
			GetComponent<AudioSource>().PlayOneShot(liftbell, 2f);
		}
	}
	void dooropen(){
		liftDoorA.GetComponent<Animator>().SetBool("isDoorClose",false);
		liftDoorB.GetComponent<Animator>().SetBool("isDoorClose",false);
		// Turning liftController off ends the ride. The ground-floor elevator object replaces the
		// first-floor one.
		lift.GetComponent<liftController>().enabled=false;
		zombiesLayer2.SetActive(true);
		elevator1st.SetActive(false);
		elevatorG.SetActive(true);
	}
}
