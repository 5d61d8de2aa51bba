/*
 * Keeps one persistent instance that loads an interstitial ad and shows it when both the load has
 * finished and a show was requested, in either order. LoadAdmobIntertitialAd must run before
 * ShowInterstitial. A show request made before the ad is ready sets showAdmobInterstitial, so the
 * OnAdLoaded handler shows the ad as soon as it arrives.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobCustom : MonoBehaviour {
	private string admobInterstitialIDs = "ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN";//Interterial
	private InterstitialAd admobInterstitial;
	[HideInInspector]
	public bool showAdmobInterstitial;
	private bool loadAndShowAdmobInsterstitial = false;

	private bool admobInterstitialLoaded = false;
	private bool admobInterstitialLoading = false;

	public static AdMobCustom instance;

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {

	}

	public void LoadAdmobIntertitialAd (){
		// A load already in flight is not restarted. This flag is cleared only when the ad is
		// shown, so a loaded but unshown ad also blocks reloading.
		if (admobInterstitialLoading) {
			return;
		}

		admobInterstitialLoading = true;

		admobInterstitial = new InterstitialAd(admobInterstitialIDs);

		AdRequest request = new AdRequest.Builder()
			.Build();
		// Load the interstitial with the request.
		admobInterstitial.LoadAd(request);

		admobInterstitial.OnAdLoaded += (sender, args) => {
			if(showAdmobInterstitial){
				showAdmobInterstitial = false;
				admobInterstitialLoaded = false;
				admobInterstitialLoading = false;
				admobInterstitial.Show();
			}else{
				admobInterstitialLoaded = true;
			}
		};
	}


	public void ShowInterstitial(){
		if (admobInterstitialLoaded) {
			showAdmobInterstitial = false;
			admobInterstitialLoaded = false;
			admobInterstitialLoading = false;
			admobInterstitial.Show();
		} else {
			// The ad is not ready yet, so the request is remembered for the OnAdLoaded handler.
			// HideInterstitial cancels it.
			showAdmobInterstitial = true;
		}
	}

	public void HideInterstitial (){
		showAdmobInterstitial = false;
	}
}
