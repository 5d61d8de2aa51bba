/*
 * Counts steps from the accelerometer magnitude in FixedUpdate and shows the count, detector state
 * and filter difference in a UI Text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class gsensordetection : MonoBehaviour {

	private int steps = 0;
	private bool stateH = false;

	public Text text;

	private float loLim = 0.005f;
	private float hiLim = 0.3f;

	private float fHigh = 8f;
	private float fLow = 0.2f;

	private float curAcc = 0f;
	private float avgAcc = 0f;

	private float delta = 0;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update ()
	{
		print(string.Empty + steps);
		print(string.Empty + stateH);
		print(string.Empty + delta);
		text.text = "steps: " + steps + " / " + "stateH: " + stateH + " / " + "delta: " + delta;
	}

	void FixedUpdate()
	{
		stepDetector ();
	}

	public int stepDetector()
	{
		// Two low-pass filters: with a 0.02 s fixed step curAcc moves 16% toward each reading and
		// avgAcc 0.4%; a step counts when their difference rises above 0.3, and the next only
		// after it drops below 0.005.
		curAcc = Mathf.Lerp( curAcc, Input.acceleration.magnitude, Time.deltaTime * fHigh);
		avgAcc = Mathf.Lerp( avgAcc,Input.acceleration.magnitude, Time.deltaTime * fLow);

		delta = curAcc - avgAcc;

		if ( !stateH ){
			// hi limit
			if ( delta > hiLim ){
				stateH = true;
				steps++;
			}
		} else {
			// lo limit
			if ( delta < loLim )
				stateH = false;
		}
		return steps;
	}
}
