using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Gamplay : MonoBehaviour {
	public float time;
	public Text timetxt;

	// Use this for initialization
	void Start () {
		time = 60f;
	}
	
	// Update is called once per frame
	void Update () {
		time = time - Time.deltaTime;
		timetxt.text = time.ToString ();
		// This runs every frame once time reaches one second, so isGameOver is written again each
		// frame.
		if ( time <= 1.0f ) {
			StartCoroutine (Wait ());
			PlayerPrefs.SetInt ("isGameOver", 1);
		}
	}
	IEnumerator Wait(){
		yield return new WaitForSeconds (3.50f);
	}
}
