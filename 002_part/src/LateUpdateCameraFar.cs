using UnityEngine;
using System.Collections;

public class LateUpdateCameraFar : MonoBehaviour {

	private Camera cam;
	// Use this for initialization
	void Start () {
		
		cam = GetComponent<Camera> (); //Get camera component
		
	}
	
	// Update is called once per frame
	void Update () {
		cam.farClipPlane = 755;
		// Sets the value again at end of frame, overriding changes made after Update; one
		// coroutine per frame.
		StartCoroutine(LateUpdater());
	}

	System.Collections.IEnumerator LateUpdater (){
		yield return new WaitForEndOfFrame();
		cam.farClipPlane = 755;
		
	}

}
