using UnityEngine;

public class jerk : MonoBehaviour {

	private float angle = 0f;
	private float maxRot = 2.5f;
	private bool right = false;
	public bool isCamera = true;

	private bool jerkNow = false;
	private float jerkcount = 0f;

	// Update is called once per frame
	void Update () {

		// Each bounce off ±2.5 adds 0.5 to jerkcount, so the shake ends after 6 bounces, when the
		// count passes 2.5.
		if(jerkNow && jerkcount <= 2.5f) {

			if(angle <= -maxRot)
            {
				right = true;
				angle = -maxRot;
				jerkcount += 0.5f;
			}
			else if(angle >= maxRot)
            {
				right = false;
				angle = maxRot;
				jerkcount += 0.5f;
			}

			if(right)
            {
				angle += 1.3f;
			}
			else
            {
				angle -= 1.3f;
			}
			
			angle = Mathf.Clamp(angle, -maxRot, maxRot);
			// Rotate applies the angle incrementally on every frame rather than setting it, and
			// the rotation is snapped back to identity when the shake ends, ready for the next one.
			transform.Rotate(new Vector3(0,0,angle));
		}
		else if(jerkNow) {
			transform.rotation = Quaternion.identity;
			jerkNow = false;
			jerkcount = 0f;
		}
	}

	public void AddJerk()
    {

		if (isCamera) 
        {
			jerkNow = true;
		} 
        else
        {
			// A non-camera object shakes both itself and the object tagged TargetCamera.
			GameObject.FindGameObjectWithTag ("TargetCamera").GetComponent<jerk> ().AddJerk ();
			jerkNow = true;
		}
	}
}
