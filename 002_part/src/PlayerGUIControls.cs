using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the player's health sliders; LevelControl empties the first one and disables this when
/// the player dies.
/// </summary>
public class PlayerGUIControls : MonoBehaviour {

	public Slider[] health;
}
