/*
 * Starts an interstitial ad load when the menu starts. On any button press, it requests that ad
 * two seconds later through the object named Admob.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameObject.Find ("Admob").GetComponent<AdMobCustom>().LoadAdmobIntertitialAd ();
	}
	// Update is called once per frame
	void Update () {
	}
	public void BtnController(string btnName){
		if (btnName == "Play") {
		}
		StartCoroutine (LoadScene ());
	}
	IEnumerator LoadScene (){
		yield return new WaitForSeconds (2.0f);
		GameObject.Find ("Admob").GetComponent<AdMobCustom>().ShowInterstitial ();
		yield return new WaitForSeconds (0.50F);
	}
}
