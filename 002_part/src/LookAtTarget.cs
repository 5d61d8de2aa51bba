using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform target;
	// Update is called once per frame
	void Update () {
		
		// Faces the target, then zeroes the rotation's z component to reduce roll.
		transform.LookAt(target);
		Quaternion rotation = transform.rotation;
		rotation.z = 0;
		transform.rotation = rotation;

		
	}
}
