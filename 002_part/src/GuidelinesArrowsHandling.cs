/*
 * Switches groups of guide arrows on and off as this object collides with checkpoint objects of
 * set names. The arrows follow the route from the room into the corridor, to the toilets, and back
 * toward the lift side. Each checkpoint is destroyed on contact, so its switch happens once. Start
 * enables the Animators of two lift door objects found by name.
 */
using UnityEngine;

public class GuidelinesArrowsHandling : MonoBehaviour {

	public GameObject RoomEnteranceIndicationArrows;
	public GameObject CorridorEnteranceIndicationArrows;
	public GameObject CorridorToToiletsIndicationArrows;
	public GameObject ToiletsToCorridorIndicationArrows;
	public GameObject ToiletsDoorToCorridorIndicationArrows;
	public GameObject CorridorToliftSideEntranceArrows;
	GameObject liftDoorA; 
	GameObject liftDoorB;
	// Use this for initialization
	void Start () {
		// GameObject.Find matches exact names among active objects, so both door objects must be
		// active at Start.
		liftDoorA=GameObject.Find("elevatorDoors_wing_A1");
		liftDoorB=GameObject.Find("elevatorDoors_wing_B1");
		liftDoorA.GetComponent<Animator>().enabled=true;
		liftDoorB.GetComponent<Animator>().enabled=true;
		}
	
	// Update is called once per frame
	void Update () {

	}
	void OnCollisionEnter(Collision col)
	{
		// Collisions with objects of any other name change nothing.
		if (col.collider.gameObject.name == "roomenterancecheckpoint") {
			RoomEnteranceIndicationArrows.SetActive (false);
			CorridorEnteranceIndicationArrows.SetActive (true);
			CorridorToToiletsIndicationArrows.SetActive(true);
			Destroy (col.collider.gameObject);
		} 
		else if (col.collider.gameObject.name == "toiletsenterancecheckpoint") {
			RoomEnteranceIndicationArrows.SetActive (false);
			CorridorEnteranceIndicationArrows.SetActive (false);
			CorridorToToiletsIndicationArrows.SetActive(true);
			Destroy (col.collider.gameObject);
		}
		else if (col.collider.gameObject.name == "toiletsescapecheckpoint") {
			CorridorToToiletsIndicationArrows.SetActive (false);
			ToiletsToCorridorIndicationArrows.SetActive(true);
			ToiletsDoorToCorridorIndicationArrows.SetActive(true);
			CorridorToliftSideEntranceArrows.SetActive(true);
			Destroy (col.collider.gameObject);
		}
		else if (col.collider.gameObject.name == "corridortoliftcheckpoint") {
			CorridorToToiletsIndicationArrows.SetActive (false);
			ToiletsToCorridorIndicationArrows.SetActive(false);
			ToiletsDoorToCorridorIndicationArrows.SetActive(false);
			CorridorToliftSideEntranceArrows.SetActive(true);
			Destroy (col.collider.gameObject);
		}	
	}
}
