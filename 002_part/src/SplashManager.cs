using UnityEngine;
using System.Collections;
using AirpushAPI;
using UnityEngine.Advertisements;
/// <summary>
/// Loads scene levelIndex asynchronously 2 s after the splash screen starts.
/// </summary>
public class SplashManager : MonoBehaviour {
	AsyncOperation loading;
    public int levelIndex = 1;
	// Use this for initialization
	  void Start () {
		
		StartCoroutine("LoadNextLevel");
		Invoke("showAdmob",3);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	 void showAdmob()
	{
	}

	IEnumerator LoadNextLevel (){
		yield return new WaitForSeconds (2f);
		loading = Application.LoadLevelAsync (levelIndex);
	}

	
}
