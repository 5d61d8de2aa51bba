using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform target;
	// Update is called once per frame
	void Update () {
		
		// Faces the target, then zeroes the roll angle.
		transform.LookAt(target);
		Quaternion rotation = transform.rotation;
		rotation = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, 0);
		transform.rotation = rotation;

		
	}
}
