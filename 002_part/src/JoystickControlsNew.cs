/*
 * Writes movement input into FPSRigidBodyWalker every frame, from either an on-screen joystick or
 * a gamepad. While ZombieAI.iscivilianzombieAttackStart is set, movement is forced to zero. Input
 * is not read while LevelControl's status is Clear, Failed or Pause. The gamepad path is used when
 * PlayerPrefs "GamePadActive" is 1 or scene 7 is loaded. LateUpdate shows the two child sprites
 * only when touch controls are on.
 */
using UnityEngine;

public class JoystickControlsNew : MonoBehaviour {

	public CNAbstractController MovementJoystick;
	bool invertJoystick;
	public FPSRigidBodyWalker player;
	private PlayerWeapons pw;
	private int level7index = 8;
	public FPSPlayer fpsPlayerScript;

	// Use this for initialization
	void Start () {
		
		pw = Camera.main.transform.parent.parent.GetComponentInChildren<PlayerWeapons>();
		// The flag is static, so it keeps its value across scene loads; clearing it here keeps
		// input from being blocked from the start.
		ZombieAI.iscivilianzombieAttackStart = false;

	}
	
	// Update is called once per frame
	void Update () {
	
		if (ZombieAI.iscivilianzombieAttackStart) {
			player.inputY = 0f;
			player.inputX = 0f;


		}
		
		
		if (PlayerPrefs.GetInt ("GamePadActive") == 1 || Application.loadedLevel == 7) {


			if (!ZombieAI.iscivilianzombieAttackStart && LevelControl.instance.gameStatus != GameStatus.Clear && LevelControl.instance.gameStatus != GameStatus.Failed && LevelControl.instance.gameStatus != GameStatus.Pause) {
			
				// GamePadControls adds to the inputs with +=, so they are zeroed first; otherwise
				// values would pile up over frames.
				ResetControlValues ();
				GamePadControls ();
			}

		} else {
			if (!ZombieAI.iscivilianzombieAttackStart) {


				if (LevelControl.instance.gameStatus != GameStatus.Clear && LevelControl.instance.gameStatus != GameStatus.Failed && LevelControl.instance.gameStatus != GameStatus.Pause) {

					// Horizontal stick input is inverted in scene 2 only.
					if (Application.loadedLevel == 2) {
						player.inputX = -MovementJoystick.GetAxis ("Horizontal");
					} else {
						player.inputX = MovementJoystick.GetAxis ("Horizontal");
					}
					player.inputY = MovementJoystick.GetAxis ("Vertical");

				}


			} else {
				player.inputX = 0f;
				player.inputY = 0f;
			}
		}

	}

	public void ResetControlValues()
	{
		player.inputX = 0f;
		player.inputY = 0f;
		pw.switchGun = false;
		fpsPlayerScript.zoomButton = false;
	}

	void GamePadControls() {
		float horizontalAxis = Input.GetAxisRaw ("X axis");
		float verticalAxis = Input.GetAxisRaw ("Y axis");
		float xRotAxis = Input.GetAxisRaw ("3rd axis");
		float yRotAxis = Input.GetAxisRaw ("4th axis");
		float fireAxis = Input.GetAxisRaw ("5th axis"); 
		float jumpAxis = Input.GetAxisRaw ("6th axis"); 
		// Axes inside 0.3 are ignored. Starting from zero, inputX becomes -(0 + -h) = h, so 0.5
		// gives 0.5.
		if (horizontalAxis > 0.3f || horizontalAxis < -0.3f) {
			player.inputX += -horizontalAxis;
			player.inputX = player.inputX * -1;
		}
		// Vertical is negated: 0.8 on the stick gives inputY = -(0 + 0.8) = -0.8.
		if (verticalAxis > 0.3f || verticalAxis < -0.3f) {
			player.inputY += verticalAxis;
			player.inputY = player.inputY * -1;
		}

		//Right joy stick
		if (xRotAxis > 0.1f || xRotAxis < -0.1f) {// 3rd axis xRot
			// In gyro mode the right stick drives the look directly, scaled by 10, so 0.5 gives
			// xRot 5.
			if(PlayerPrefs.GetInt ("playwithgamepadandgyro") == 1){
				SmoothMouseLook.instance.xRot = xRotAxis * 10;
			} else {
				// Without gyro the right stick adds to the left stick's share.
				player.inputX += xRotAxis;
			}
		} else {
			// Inside the 0.1 dead zone the look rotation is zeroed so the view stops turning.
			if(PlayerPrefs.GetInt ("playwithgamepadandgyro") == 1){
			SmoothMouseLook.instance.xRot = 0;
			}
		}


		if (yRotAxis > 0.1f || yRotAxis < -0.1f) { // 4th axis yRot
			if(PlayerPrefs.GetInt ("playwithgamepadandgyro") == 1){
				SmoothMouseLook.instance.yRot = yRotAxis * 10;
			} else {
				player.inputY += -yRotAxis;
			}
		} else {
			if(PlayerPrefs.GetInt ("playwithgamepadandgyro") == 1){
			SmoothMouseLook.instance.yRot = 0;
			}
		}

	}

	void LateUpdate () {
		// Children 0 and 1 must carry a SpriteRenderer.
		transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = PlayerControlsSwitch.instance.isTouchControls;
		transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = PlayerControlsSwitch.instance.isTouchControls;
	}
}
