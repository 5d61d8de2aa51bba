using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterDamage : MonoBehaviour {
	public float hitPoints=100.0f;// Initial declaration Point:
	private bool isdeathzombie = true; //To differentiate death and crawler zombies
	[HideInInspector] 
	public float dissolveAmount = 0.65f; //When your zombie will die this value will substract 
										 //and hide object after dissolving
	public GameObject bloodOnGround; //Blood Decal to underliying surface
	public GameObject ScorePlus; // zombie scores
	public AudioClip dieSound; //Dying sound of the zombie
	private Animator animator; //My Character animator
	private ZombieAI zombieAI; //Zombie behavior script
	/// <summary>
	/// Starts at -1 so the first kill reads 0; static, so shared by every zombie.
	/// </summary>
	public static int counterzombieDeath = -1; // Total number of zombies dead
	private bool dissolve; //dissolving booler
	private bool dissolving;// Flag for dissolving zombie
	private Vector3 lastPos; 
	private GameScores gameScores; //Get scores when your zombie died
	public FPSPlayer fpsp;
	public bool iscivilianZombies; //Civilian zombie weekly task counter
	public static int civilianzombiescounter;
	public GameObject zombieSnd;

	// Use this for initialization
	void Awake() {
		animator = GetComponent<Animator>();
		zombieAI = GetComponent<ZombieAI>();
		gameScores = GameObject.FindGameObjectWithTag("GameControls").GetComponent<GameScores>();
		lastPos = transform.position;
	}
	void Update(){
		//On game pause freeze all animations
		if (Time.timeScale > 0.1) {
			lastPos = transform.position;
			// while the hit reaction plays the zombie should not go anywhere
			if (animator.GetFloat ("Hit") > 0.2f) {
				transform.position = lastPos;
			}
			//when dissolve flag is set to true after the zombie's death
			if (dissolve) {
				// Colliders go off first so the corpse stops taking hits.
				transform.GetComponentInChildren<CapsuleCollider> ().enabled = false;
				transform.GetComponentInChildren<BoxCollider> ().enabled = false;
				// add blood
				if (bloodOnGround) {
					GameObject bloodObject = Instantiate (bloodOnGround, transform.position,
						transform.rotation) as GameObject;
					bloodObject.transform.Rotate (new Vector3 (0, 90, 0));
					Destroy (bloodObject, 15f);
				}

				// Starts after 1 s and repeats every 0.015 s; 0.65 down to below zero in 0.0015
				// steps is about 434 ticks, roughly 6.5 s at full rate.
				InvokeRepeating ("DissolveAndDestroy",1, 0.015f);// to dissolve the model into the black tint.
				dissolve = false; // dissolve is now false for no repeating events upon dissolveAmount
				dissolving = true; // since now body is dissovling the dissolving flag becomes true
			}
		}
	}

	// Hereis the method on dissolving after death 
	private void DissolveAndDestroy() {
		// if dissolve amount on material bigger than zero 
		if (dissolveAmount >= 0.0f) {
			// Starts at index 1, so the first child's renderer never fades.
			for (int i=1; i<transform.childCount; i++) {
				if (transform.GetChild(i).GetComponent<Renderer>()) {
					transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_DissolvePower", dissolveAmount);
				}
			}
			dissolveAmount -= 0.0015f;
		} else {
			//cancel dissloving state
			dissolving = false;
			// cancel invoking DissolveAndDestroy();
			CancelInvoke("DissolveAndDestroy");
			//Hide current zombie
			gameObject.SetActive(false);
		}
	}

	// the message is sent by *weapon* through SendMessageUpwards function
	public void ApplyDamage (float damage){

		// ignore damage when the zombie is already dead or dissolving
		if (hitPoints <= 0 || dissolve == true || dissolving == true) {
			return;
		}
		hitPoints -= damage; // Zombie has fewer hit points left
		// Any hit stops the AI; ResetZombieAtferHit brings it back a second later if the zombie
		// survives.
		zombieAI.Deactivate ();
		// check if no hit points left then invoke DEAD method
		if (hitPoints <= 0) { 
			if(zombieSnd.activeInHierarchy){
				zombieSnd.SetActive(false);
			}
			StartCoroutine("freetheconstraints");
			counterzombieDeath++;
			//Civilian Zombie WEekly task counter
			if(iscivilianZombies)
			{
				civilianzombiescounter++;
			}
			if (!zombieAI.isCrawler) { // check if not a crawler
				animator.SetFloat ("Death", 0.3f); // set death method on animator
			}
			// Drops the pending ResetZombieAtferHit so a dead zombie is not reactivated.
			CancelInvoke ();
			// A body kill shows +10, while HeadShot shows +30 on every hit, lethal or not.
			ShowScores (10.0f);
			Detonate ();
			GetComponent<CapsuleCollider>().enabled=false; //collider off
		} else { // the zombie is still alive
			if (!zombieAI.isCrawler) {
				animator.SetFloat ("Hit", 0.3f); // play the hit reaction
			}
			Invoke ("ResetZombieAtferHit", 1.0f); //set timer he has to rest for 1.0f seconds 
		}
	}

	/// <summary>
	/// Unlike ApplyDamage, a headshot that doesn't kill gives no hit reaction and no AI pause;
	/// gameScores.Headshot runs on every accepted headshot.
	/// </summary>
	public void HeadShot (float damage) { 
		// the same as in ApplyDamage with headshot scoring
		if (hitPoints <= 0 || dissolve == true || dissolving == true) {
			return;
		}
		ShowScores (30.0f);
		hitPoints -= damage;
		if (hitPoints <= 0) {
			GetComponent<CapsuleCollider>().enabled=false;
			if(zombieSnd.activeInHierarchy){
				zombieSnd.SetActive(false);
			}
			StartCoroutine("freetheconstraints");
			counterzombieDeath++;
			//Civilian Zombie WEekly task counter
			if(iscivilianZombies)
			{
				civilianzombiescounter++;
			}
			zombieAI.Deactivate ();
			if (!zombieAI.isCrawler) {
				animator.SetFloat ("HeadshotDeath", 0.3f);
			}
			// Drops the pending ResetZombieAtferHit so a dead zombie is not reactivated.
			CancelInvoke ();
			Detonate ();
		}
		gameScores.Headshot ();
	}

	/// <summary>
	/// Runs 0.8 s after a kill; fpsp must be assigned. Frees the player's rigidbody except rotation
	/// and turns the head bob back on.
	/// </summary>
	IEnumerator freetheconstraints(){
		yield return new WaitForSeconds(0.8f);
		fpsp.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
		fpsp.GetComponent<Rigidbody>().freezeRotation = true; //freeze rotation of rigidbody
		fpsp.GetComponent<VerticalBob>().enabled=true;
		fpsp.GetComponent<HorizontalBob>().enabled=true;
	}
	//Just Gerateting Scores when zombie died or HEADSHOT
	private void ShowScores(float scores){
		Vector3 zombiepos=transform.position;
		// Pop-up sits 0.5 left and 1.2 above the zombie origin, turned 180 degrees from its
		// facing, and lives 1.2 s.
		GameObject textAppearEffect = Instantiate(ScorePlus, new Vector3(zombiepos.x-0.5f,zombiepos.y+1.2f,zombiepos.z), transform.rotation) as GameObject;
			// The prefab's first child must hold the Text.
			textAppearEffect.transform.GetChild (0).GetComponent<Text> ().text = "+" + scores;
				textAppearEffect.transform.Rotate(new Vector3(0, 180, 0));
					Destroy (textAppearEffect, 1.2f);
	}

	private void Detonate () {
		zombieAI.Deactivate();
		// The next unpaused Update picks this up to drop colliders, add blood and start
		// dissolving.
		dissolve = true;
		gameScores.Kill();
		if (dieSound) {
			PlaySound.PlayClipAtPoint(dieSound,Camera.main.transform.position,10);
		}
	}

	/// <summary>
	/// Copies world pose onto dst, then recurses into children matched by name among src's direct
	/// children; unmatched ones keep their pose.
	/// </summary>
	private static void CopyTransformsRecurse (Transform src, Transform dst) {
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst) {
			// Match the transform with the same name
			Transform curSrc = src.Find(child.name);
			if (curSrc) {
				CopyTransformsRecurse(curSrc, child);
			}
		}
	}
	// Method for hitting the zombie 
	private void ResetZombieAtferHit () {
		zombieAI.Activate(); // Activate zombie 
		// 0.1 is under the 0.2 that Update checks, so the hit hold ends; activation distance 100
		// keeps the chase going.
		animator.SetFloat("Hit", 0.1f);
		zombieAI.Chase(); // Chase the player
		zombieAI.activationDistance = 100.0f;
	}
	// true while the zombie is dissolving
	public bool IsDissolving () {
		return dissolving;
	}
}
