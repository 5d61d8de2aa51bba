/*
 * Turns off the VerticalBob and HorizontalBob components while this object touches a collider
 * tagged "env", and turns them back on when that contact ends.
 */
using UnityEngine;

public class CheckHitWall : MonoBehaviour {

	void OnCollisionEnter(Collision c) {
		if(c.collider.tag == "env")
		{
			GetComponent<VerticalBob>().enabled=false;
			GetComponent<HorizontalBob>().enabled=false;
		}
	}
	void OnCollisionExit(Collision c) {
		if(c.collider.tag == "env")
		{			
			GetComponent<VerticalBob>().enabled=true;
			GetComponent<HorizontalBob>().enabled=true;
		}
	}
}
