/*
 * Keeps this object under zombiePosition at its own height and, when shadowRotation is set, turns
 * it smoothly toward a flattened direction to that transform with the z part mirrored.
 */
using UnityEngine;

public class pointTheTargetForShadow : MonoBehaviour {

    public Transform shadowRotation;
    public Transform zombiePosition;
	
	// Update is called once per frame
	void Update () {

        transform.position = new Vector3(zombiePosition.position.x, transform.position.y, zombiePosition.position.z);

		if ( shadowRotation != null)
        {
	        Vector3 rotation = shadowRotation.position - transform.position;
	        rotation.y = 0;
	        rotation.z *= -1;
	        transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation(rotation), Time.deltaTime*30);
	      
		}
	}
}
