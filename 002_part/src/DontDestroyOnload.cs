using UnityEngine;

public class DontDestroyOnload : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Survives scene loads; nothing here removes a second copy if its scene loads again.
		DontDestroyOnLoad (gameObject);
	}
	
}
