// Stand-ins for the outside ad code: Google Mobile Ads' InterstitialAd and AdRequest, the ad
// manager the game calls (AdsManager, recording what is shown and hidden), and the namespaces
// UnityEngine.Advertisements and AirpushAPI that two scripts import and use nothing from.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>How many interstitials were shown in this run.</summary>
        public static int Shows { get; private set; }
        internal static void Reset() => Shows = 0;

        public InterstitialAd(string adUnitId) { }

        /// <summary>Loads on a later frame, as the real one loads asynchronously.</summary>
        public void LoadAd(AdRequest request) => EngineHost.OnNextFrame(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));

        public void Show() => Shows++;
    }
}

/// <summary>Records each call as shown or hidden; nothing is displayed.</summary>
public class AdsManager
{
    static AdsManager _instance;
    public static AdsManager Instance => _instance ?? (_instance = new AdsManager());
    internal static void Reset() => _instance = null;

    public bool BannerShown { get; private set; }
    public bool LargeNativeShown { get; private set; }
    public readonly List<string> Calls = new List<string>();

    public void showBanner() { BannerShown = true; Calls.Add("showBanner"); }
    public void hideBanner() { BannerShown = false; Calls.Add("hideBanner"); }
    public void showNativeAds(string size) { LargeNativeShown |= size == "large"; Calls.Add("showNativeAds " + size); }
    public void hideLargeNativeAd() { LargeNativeShown = false; Calls.Add("hideLargeNativeAd"); }
    public void showHeyzapUnity() => Calls.Add("showHeyzapUnity");
    public void showUnityHeyzap() => Calls.Add("showUnityHeyzap");
    public void ShowInterstitail() => Calls.Add("ShowInterstitail");
}

namespace UnityEngine.Advertisements
{
    internal class Placeholder { }
}

namespace AirpushAPI
{
    internal class Placeholder { }
}
