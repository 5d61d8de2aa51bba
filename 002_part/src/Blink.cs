using UnityEngine;

public class Blink : MonoBehaviour {
	private Vector3 scale;
	public bool isTouch;
	public float speed=1f;

	// Use this for initialization
	void Start () {
		scale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		float factor = Mathf.Sin (Time.time * speed);
		if (factor < 0)
			factor *= -1;
		if(isTouch)
			factor = Mathf.Clamp (factor, 0.2f,0.5f);
		// Scale runs 0.5 to 1.5, or 0.7 to 1.0 when touched; only z keeps the start value.
		transform.localScale = new Vector3 (factor + 0.5f, factor + 0.5f, scale.z);
	}
}
