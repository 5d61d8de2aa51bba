using UnityEngine;

public class gyro : MonoBehaviour
{
	public int steps;

	public float curAcc;
	public float avgAcc;

	public float loLim;
	public float hiLim;

	public float fHigh;
	public float fLow;

	public gyro() {
		this.loLim = 0.005f;
		this.hiLim = 0.09f;
		this.fHigh = 8f;
		this.fLow = 0.2f;
	}

	public int stepDetector()
	{
		// Only the Y axis of acceleration is used, with a lower 0.09 rise threshold than
		// gsensordetection.
		curAcc = Mathf.Lerp( curAcc, Input.acceleration.y, Time.deltaTime * fHigh);
		avgAcc = Mathf.Lerp( avgAcc,Input.acceleration.y, Time.deltaTime * fLow);

		float delta = curAcc - avgAcc;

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
	
	// Use this for initialization
	void Start () {
		steps = 0;
	}
	
	void FixedUpdate()
	{
		stepDetector ();
	}

	// Update is called once per frame
	void Update () {
		// Steps are counted in FixedUpdate alone, so the filters advance once per fixed step.
	}

	#region Public fields

	/// <summary>
	/// Static, so every gyro instance shares one high/low state.
	/// </summary>
	public static bool stateH = false;

	#endregion
}
