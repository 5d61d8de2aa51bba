using UnityEngine;
using System;

public class HeadShot : MonoBehaviour {

	//Headshot texture
	public GameObject headshotTex;
	//Headshot Sound
	public AudioClip headshotSound;


	//Object that receive the damage
	public CharacterDamage chrDmg;
	private PlayerWeapons pw;


	// Use this for initialization
	void Start () {
		
		if(!chrDmg) {
			// Assumes the CharacterDamage owner sits exactly six levels above this collider;
			// changing the rig depth breaks this.
			chrDmg = transform.parent.parent.parent.parent.parent.parent.GetComponent<CharacterDamage>();
		}
		pw = GameObject.Find ("FPS Weapons").GetComponent<PlayerWeapons>();
	}
	
	void ApplyDamage(float damage)
	{
		//return if player is reloading
		if( pw.childNum == 1) {
			return;
		}
		//return if zombie is dead/dissolving
		if(chrDmg.IsDissolving()) {
			return;
		}

		Vector3 v = transform.parent.parent.parent.parent.parent.parent.position; 

		// Headshot texture
		GameObject tex = Instantiate(headshotTex, new Vector3(v.x, v.y + 1.5f,v.z), transform.parent.parent.parent.parent.parent.parent.rotation) as GameObject;
		tex.transform.LookAt(GameObject.FindGameObjectWithTag("TargetCamera").transform);
		// LookAt points forward at the camera; the 180 degree turn points it away.
		tex.transform.Rotate(new Vector3(0,180,0));
		Destroy(tex,1.2f);

		// Sound
		PlaySound.PlayClipAtPoint(headshotSound, transform.position, 1.0f);
		
		if(chrDmg)
		{
			chrDmg.HeadShot(101.0f);
		}
	}
}
