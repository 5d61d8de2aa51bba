/*
 * Pans this object sideways from its starting local position while the static canScroll is true,
 * reversing direction at minimumX and maximumX. MenuGUIEvents clears the flag on the level screens
 * and sets it again on returning to the menu, and Start resets it on each load.
 */
using UnityEngine;
 
using UnityEngine.UI;

public class MenuLook : MonoBehaviour {
	private float positionX, newPos;
	public float sensitivityX = 1F;
	public float minimumX = -360F, maximumX = 360F;
	bool autoLookForward = true;
	public static   bool canScroll = true;
	void Update () {
		if (canScroll) {
			positionX = ClampAngle (positionX, minimumX, maximumX);
			newPos = newPos + Mathf.Lerp (0, positionX, 1);
			Vector3 savedPosition = originalposition;
			originalposition.x = originalposition.x + newPos;

			transform.localPosition = (originalposition);
			originalposition = savedPosition;
			if (autoLookForward) {
				// The step changes by 0.1 × sensitivityX × deltaTime / 50 per frame, e.g. 0.00004
				// at sensitivity 1 and 0.02 s frames. Lerp with t = 1 returns positionX, so newPos
				// adds the whole step each frame and speeds up until it passes a limit.
				positionX -= (0.1f * sensitivityX * Time.deltaTime) / 50;
			} else {
				positionX += (0.1f * sensitivityX * Time.deltaTime) / 50;
			}
			if (newPos > maximumX) {
				positionX = 0;
				autoLookForward = true;
				newPos = maximumX;
			}
			if (newPos < minimumX) {
				positionX = 0;
				autoLookForward = false;
				newPos = minimumX;
			}
			
		}
	}
	Vector3 originalposition;
	void Start () {
		canScroll = true;
		originalposition = transform.localPosition;
	}
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360F)
		{
			angle += 20F;
		}
		if (angle > 20F)
		{
			angle -= 20F;
		}
		return Mathf.Clamp (angle, min, max);
	}
}
