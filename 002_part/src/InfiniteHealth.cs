/*
 * Keeps the player's hit points at 200 by resetting them every second, starting one second after
 * Awake.
 */
using UnityEngine;

public class InfiniteHealth : MonoBehaviour {

	public FPSPlayer fpsPlayer;

	void Awake()
	{
		
		if(fpsPlayer == null)
		{
			fpsPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>();
			
		}
		InvokeRepeating("UpdateHealth",1f,1f);
	}
	void UpdateHealth()
	{
		fpsPlayer.hitPoints = 200f;
	}
}
