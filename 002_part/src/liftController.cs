using UnityEngine;

/// <summary>
/// Moves the lift it sits on down while enabled; GuidelinesArrowsHandlinglv5 enables it for the
/// ride and disables it on arrival.
/// </summary>
public class liftController : MonoBehaviour {

	public float speed = 0.25f;

	void Update () {
		transform.position = transform.position + Vector3.down * speed * Time.deltaTime;
	}
}
