using UnityEngine;

/// <summary>
/// Walks the player forward while isWalkStatus is on; startWalk turns it on and LevelControl turns
/// it off when the time runs out.
/// </summary>
public class joystickControls : MonoBehaviour {

	public static joystickControls instance;
	public static bool isWalkStatus;
	public FPSRigidBodyWalker player;

	void Awake () {
		instance = this;
	}

	void Start () {
		if (!player) {
			player = GameObject.FindWithTag ("Player").GetComponent<FPSRigidBodyWalker> ();
		}
	}

	void Update () {
		if (isWalkStatus) {
			player.inputY = 1;
		}
	}

	public void startWalk () {
		isWalkStatus = true;
	}
}
