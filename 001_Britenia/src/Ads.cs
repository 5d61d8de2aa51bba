/*
 * Drives ads from a Unity game on Android: it loads ads, reports readiness and errors, and shows
 * an ad by fading every enabled camera out before launching the ad activity. Native callbacks
 * arrive through BriteniaAdEventListener and are re-queued on GameThread, so the public events
 * fire during Update. StartAd keeps the faded cameras in _lastEyes. OnAdSceneFinished, called when
 * the game resumes, fades the same cameras back in and raises OnAdComplete with the result read
 * from the native side. LoadAd, StartAd and IsAdReady do nothing off Android.
 */
using Britenia.AdObjects;
using Britenia.Utilities;
using System;
using System.Linq;
using UnityEngine;

namespace Britenia
{
    public sealed class Ads
    {
        public event Action OnAdReady;
        public event Action<string> OnAdError;
        public event Action<AdViewResult> OnAdComplete;

        /// <summary>
        /// Set when the last camera finishes fading out and cleared in OnAdSceneFinished;
        /// HMDRemoval and BriteniaActivity read it to tell an ad pause from other pauses.
        /// </summary>
        public bool IsLeavingForAd { get; private set; }
        public bool IsAdReady
        {
            get
            {
                if (Application.platform != RuntimePlatform.Android)
                    return false;
                return _adsObject.Call<bool>("GetIsAdReady");
            }
        }

        private BriteniaAdEventListener _eventListener;
        private Camera _currentGameCamera;
        private GameThread _gameThread;
        private AndroidJavaClass _sdkClass;
        private AndroidJavaClass _adsClass;
        private AndroidJavaObject _adsObject;

        /// <summary>
        /// Cameras faded by the last StartAd; OnAdSceneFinished relies on this being set.
        /// </summary>
        private Camera[] _lastEyes;

        /// <summary>
        /// The listener registers itself with the native side in its constructor; its ready and
        /// error events are routed to the handlers below.
        /// </summary>
        internal Ads(GameThread thread)
        {
            _gameThread = thread;
            _sdkClass = new AndroidJavaClass("co/britenia/sdk/BriteniaSDK");
            _adsClass = new AndroidJavaClass("co/britenia/ads/AdComponent");
            _adsObject = _sdkClass.GetStatic<AndroidJavaObject>("Ads");

            _eventListener = new BriteniaAdEventListener();
            _eventListener.AdReady += OnSceneLoaded;
            _eventListener.AdError += AdError;
        }

        public void LoadAd(string placementID)
        {
            if (Application.platform != RuntimePlatform.Android)
                return;

            if (!BriteniaSDK.IsInit)
            {
                Debug.LogWarning("You must call init first");
                return;
            }

            // An ad that is already ready is kept, and no new load starts.
            if (IsAdReady)
            {
                Debug.LogWarning("Ad is already ready");
                return;
            }

            _adsObject.Call("LoadAd", placementID);
        }

        /// <summary>
        /// The callback gets the placement's ads, through OnFetchAdFinishedListener, on the game
        /// thread.
        /// </summary>
        public void FetchAds(string placementID, Action<Ad[], string> callback)
        {
            _adsClass.CallStatic("FetchAds", placementID, new OnFetchAdFinishedListener(callback, placementID));
        }

        public void StartAd()
        {
            StartAd(EAdDisplayMode.VR);
        }

        public void StartAd(EAdDisplayMode adDisplayMode)
        {
            if (Application.platform != RuntimePlatform.Android)
                return;

            if (IsLeavingForAd)
                return;

            if (!BriteniaSDK.IsInit)
            {
                Debug.LogWarning("You must call init first");
                return;
            }

            if (!IsAdReady)
            {
                Debug.LogWarning("Ad is not ready for playback");
                return;
            }

            // Only enabled cameras are captured, so cameras the game turned off are neither faded
            // out nor faded back in.
            _lastEyes = GameObject.FindObjectsOfType<Camera>().Where(c => c.enabled == true).ToArray();

            for (int i = 0; i < _lastEyes.Length; i++)
            {
                var eyeCamera = _lastEyes[i];
                if (eyeCamera == null)
                    continue;
                // With two eye cameras, index 0 only fades and index 1 carries the launch
                // callback.
                if (i == (_lastEyes.Length - 1))
                {
                    FadeSceneOut(eyeCamera, () =>
                    {
                        // A second StartAd during the fade adds another handler to the same
                        // camera; this check lets only the first handler launch the activity.
                        if (!IsLeavingForAd)
                        {
                            IsLeavingForAd = true;
                            BriteniaActivity.StartActivity(adDisplayMode);
                        }
                    });
                }
                else
                {
                    FadeSceneOut(eyeCamera);
                }
            }
        }

        /// <summary>
        /// Handles the listener's AdReady event by queuing OnAdReady onto the game thread.
        /// </summary>
        private void OnSceneLoaded()
        {
            _gameThread.Enqueue(() =>
            {
                if (OnAdReady != null)
                    OnAdReady();
            });
        }

        /// <summary>
        /// Called by BriteniaActivity on resume; the flag is cleared before the fades start.
        /// </summary>
        internal void OnAdSceneFinished()
        {
            IsLeavingForAd = false;
            var result = GetLastAdViewResult();

            for (int i = 0; i < _lastEyes.Length; i++)
            {
                var eyeCamera = _lastEyes[i];
                if (eyeCamera == null)
                    continue;
                // As in StartAd, only the last camera's fade-in raises OnAdComplete, with the
                // result read above.
                if (i == (_lastEyes.Length - 1))
                {
                    FadeSceneIn(eyeCamera, () =>
                        {
                            if (OnAdComplete != null)
                                OnAdComplete(result);
                        });
                }
                else
                {
                    FadeSceneIn(eyeCamera);
                }
            }
        }

        /// <summary>
        /// A null Java reference or any exception gives false; otherwise the first byte decides, so
        /// [1] gives true and [0] gives false.
        /// </summary>
        private AdViewResult GetLastAdViewResult()
        {
            try
            {
                AndroidJavaObject resultObject = _adsObject.Call<AndroidJavaObject>("ConsumeLastAdViewResultAsBinary");

                if (resultObject.GetRawObject() == IntPtr.Zero)
                {
                    return new AdViewResult(false);
                }

                var result = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(resultObject.GetRawObject());
                AdViewResult resultObj = new AdViewResult(result[0] == 1);
                resultObject.Dispose();

                return resultObj;
            }
            catch (Exception e)
            {
                Debug.Log("Exception in GetLastAdViewResult(): " + e.Message);
                return new AdViewResult(false);
            }
        }

        /// <summary>
        /// Queues OnAdError with the captured message, like OnSceneLoaded.
        /// </summary>
        private void AdError(string error)
        {
            _gameThread.Enqueue(() =>
            {
                if (OnAdError != null)
                    OnAdError(error);
            });
        }

        /// <summary>
        /// ScreenFade drops its handlers after they fire once, so each call subscribes afresh.
        /// </summary>
        private void FadeSceneOut(Camera camera, Action callback = null)
        {
            var fade = ScreenFade.GetCameraFadeObjects(camera);
            if (callback != null)
            {
                fade.OnFadeOutFinished += callback;
            }
            fade.FadeOut();
        }

        private void FadeSceneIn(Camera camera, Action callback = null)
        {
            var fade = ScreenFade.GetCameraFadeObjects(camera);
            if (callback != null)
            {
                fade.OnFadeInFinished += callback;
            }
            fade.FadeIn();
        }
    }

    public sealed class AdViewResult
    {
        public readonly bool BillableCriteriaMet;

        internal AdViewResult(bool billableCriteriaMet)
        {
            BillableCriteriaMet = billableCriteriaMet;
        }
    }
}
