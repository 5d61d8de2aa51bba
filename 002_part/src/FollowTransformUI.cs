/*
 * Makes this object trail a target. Each frame it eases toward the target's position on the axes
 * enabled in positionCopyVector. It also turns toward the target's yaw only, keeping its own pitch
 * and roll, and turns faster the larger the angle, scaled by rotationSpeedFactor.
 */
using UnityEngine;

public class FollowTransformUI : MonoBehaviour {
	
	public Transform targetTransform;
	[Range(-1,1)]
	public float rotationSpeedFactor = 0.03f;
	public Vector3 positionCopyVector = new Vector3(1,1,1);
	private float currentAngle;

	void OnEnable(){
		// Quaternion.Lerp clamps t to 1, so a t of 100 snaps the object straight to the target yaw
		// on enable.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(transform.eulerAngles.x, targetTransform.eulerAngles.y, transform.eulerAngles.z)), 100);
	}

	// Use this for initialization
	void Start () {
		transform.position = targetTransform.position;
		// Each axis becomes 0 or 1; for example, (0.5, 0, -2) becomes (1, 0, 0).
		positionCopyVector = ClampTo01 (positionCopyVector);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.Lerp (transform.position,
		                                  patternizedPosition (targetTransform.position, transform.position, positionCopyVector), // change 1 to change postion
		                                  Time.deltaTime * 10);
		
		currentAngle = Quaternion.Angle (transform.rotation, targetTransform.rotation);
		
		// Example: 90 degrees off with a factor of 0.03 at 60 fps gives t of about 0.045 for that
		// frame.
		transform.rotation = Quaternion.Lerp (transform.rotation, 
		                                      Quaternion.Euler (new Vector3(transform.eulerAngles.x, targetTransform.eulerAngles.y, transform.eulerAngles.z)), 
		                                      Time.deltaTime * currentAngle * rotationSpeedFactor);
	}

	private Vector3 ClampTo01 (Vector3 vec3) {
		vec3.x = (vec3.x > 0) ? 1 : 0;
		vec3.y = (vec3.y > 0) ? 1 : 0;
		vec3.z = (vec3.z > 0) ? 1 : 0;
		return vec3;
	}

	/// <summary>
	/// Takes vec1's component where pattern is 1 and vec2's where it is 0, so disabled axes keep
	/// the current position.
	/// </summary>
	private Vector3 patternizedPosition (Vector3 vec1, Vector3 vec2, Vector3 pattern) {
		Vector3 vec = new Vector3(vec1.x*pattern.x, vec1.y*pattern.y, vec1.z*pattern.z);
		Vector3 invOne = new Vector3 (1.0f - pattern.x, 1.0f - pattern.y, 1.0f - pattern.z);
		Vector3 inverse = new Vector3(vec2.x*invOne.x, vec2.y*invOne.y, vec2.z*invOne.z);
		return vec + inverse;
	}
}
