// Stand-in for the native Britenia Android SDK (the ad service) and the Android player classes
// it is handed: co/britenia/sdk/BriteniaSDK, co/britenia/sdk/UnityInterface,
// co/britenia/ads/AdComponent, com/unity3d/player/UnityPlayer and a Java list. The engine's Java
// bridge resolves these by name. Callbacks go through the registered proxies by method name.
using System.Collections.Generic;
using UnityEngine;

namespace co.britenia.sdk
{
    public static class BriteniaSDK
    {
        static bool _isInit;
        public static co.britenia.ads.AdComponent Ads;
        /// <summary>The app ID the last successful init was given.</summary>
        public static string AppId { get; private set; }

        internal static void Reset()
        {
            _isInit = false;
            Ads = null;
            AppId = null;
            UnityInterface.Reset();
            co.britenia.ads.AdComponent.Reset();
        }

        /// <summary>Succeeds for a non-empty app ID and fails otherwise.</summary>
        public static void Init(string appId, AndroidJavaProxy callbacks, object activity)
        {
            if (string.IsNullOrEmpty(appId))
            {
                callbacks.Invoke("OnFailure", new object[] { "Invalid app ID" });
                return;
            }
            _isInit = true;
            AppId = appId;
            Ads = new co.britenia.ads.AdComponent();
            callbacks.Invoke("OnSuccess", new object[0]);
        }

        public static bool GetIsInit() => _isInit;
    }

    public static class UnityInterface
    {
        static AndroidJavaProxy _callbacks;
        public static readonly List<int> ShownModes = new List<int>();
        public static readonly List<float[]> PerformanceData = new List<float[]>();
        public static int QuitReports { get; private set; }

        internal static void Reset()
        {
            _callbacks = null;
            ShownModes.Clear();
            PerformanceData.Clear();
            QuitReports = 0;
        }

        internal static void Callback(string method, params object[] args) => _callbacks?.Invoke(method, args);

        public static void SetUnityCallbacks(AndroidJavaProxy callbacks) => _callbacks = callbacks;

        /// <summary>Plays the ready ad: the application is paused while it shows, then resumed.</summary>
        public static void ShowAd(int mode, object activity)
        {
            ShownModes.Add(mode);
            BriteniaSDK.Ads.Show();
            EngineHost.PauseApplication(true);
            EngineHost.PauseApplication(false);
        }

        public static void OnQuit() => QuitReports++;

        public static void SubmitPerformanceData(float[] frameTimes, int count) => PerformanceData.Add(frameTimes);
    }
}

namespace co.britenia.ads
{
    /// <summary>A native ad made for a placement.</summary>
    public class Ad
    {
        public readonly string placementID;
        public Ad(string placementID) { this.placementID = placementID; }
    }

    public class AdComponent
    {
        static readonly Dictionary<string, List<Ad>> _adsByPlacement = new Dictionary<string, List<Ad>>();
        Ad _readyAd;
        byte[] _lastViewResult;

        internal static void Reset() => _adsByPlacement.Clear();

        /// <summary>Makes an ad ready for a non-empty placement, or reports an error.</summary>
        public void LoadAd(string placementID)
        {
            if (string.IsNullOrEmpty(placementID))
            {
                sdk.UnityInterface.Callback("OnAdError", "No placement ID");
                return;
            }
            _readyAd = new Ad(placementID);
            if (!_adsByPlacement.ContainsKey(placementID))
                _adsByPlacement[placementID] = new List<Ad>();
            _adsByPlacement[placementID].Add(_readyAd);
            sdk.UnityInterface.Callback("OnAdReady");
        }

        public bool GetIsAdReady() => _readyAd != null;

        internal void Show()
        {
            _lastViewResult = new byte[] { (byte)(_readyAd != null ? 1 : 0) };
            _readyAd = null;
        }

        /// <summary>One byte, 1 when the view is billable; handed over once, then null.</summary>
        public byte[] ConsumeLastAdViewResultAsBinary()
        {
            var result = _lastViewResult;
            _lastViewResult = null;
            return result;
        }

        /// <summary>Answers with the placement's ads, or a null list when it has none.</summary>
        public static void FetchAds(string placementID, AndroidJavaProxy listener)
        {
            _adsByPlacement.TryGetValue(placementID ?? "", out var ads);
            listener.Invoke("OnFetchAdsComplete", new object[] { ads == null ? null : new java.util.ArrayList(ads) });
        }
    }
}

namespace java.util
{
    public class ArrayList
    {
        readonly List<object> _items;
        public ArrayList(IEnumerable<object> items) { _items = new List<object>(items); }
        public int size() => _items.Count;
        public object get(int index) => _items[index];
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly object currentActivity = new UnityPlayer();
    }
}
