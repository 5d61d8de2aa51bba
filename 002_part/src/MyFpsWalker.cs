/*
 * Each frame while walk is true, holds the player's inputY at 1 and turns Cam to face target;
 * otherwise inputY is held at 0.
 */
using UnityEngine;

public class MyFpsWalker : MonoBehaviour
{
	public FPSRigidBodyWalker player;
	public Transform target;
	public Transform Cam;
	
	public bool walk=true;
	
	void Start()
	{
		
		// Find the player if not specified.
		if (!player)
		{
			player = GameObject.FindWithTag("Player").GetComponent<FPSRigidBodyWalker>();
		}
		
	}
	
	void Update()
	{
		if(walk==true)
		{
			player.inputY=1;
			Cam.LookAt (target);
			
		}
		else
		{
			player.inputY=0;
			
		}
	}
	
}
