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
		// Once, in the frame the countdown reaches one second.
		if ( time <= 1.0f && time + Time.deltaTime > 1.0f ) {
			StartCoroutine (Wait ());
		}
	}
	IEnumerator Wait(){
		yield return new WaitForSeconds (3.50f);
		PlayerPrefs.SetInt ("isGameOver", 1);
	}
}
