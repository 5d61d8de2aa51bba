using UnityEngine;

/// <summary>
/// Attached as a component only; both Unity callbacks are empty.
/// </summary>
public class GUIuserScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
