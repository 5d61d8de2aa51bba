/*
 * Static entry point a game calls to start the native SDK on Android. Init creates the GameThread
 * object, hands the app ID, a callback proxy and the Unity activity to native Init, and starts the
 * quit and frame-time trackers. The native side reports back through SDKInitCallbackListener,
 * which queues the result onto GameThread. On success Ads and Analytics are created and
 * OnInitSuccess fires, so both stay null until then. Off Android the static constructor skips
 * setup, IsInit is false and Init does nothing.
 */
using Britenia.Utilities;
using System;

using Britenia.Analytics;
using UnityEngine;

namespace Britenia
{
    public static class BriteniaSDK
    {
        public static event Action OnInitSuccess;
        public static event Action<string> OnInitFailure;

        internal static AndroidJavaClass UnityInterfaceClass { get; private set; }

        public static bool IsInit
        {
            get
            {
                if (Application.platform != RuntimePlatform.Android)
                    return false;
                // Asked of the native class every time rather than tracked here.
                return _sdkClass.CallStatic<bool>("GetIsInit");
            }
        }

        public static Ads Ads { get; private set; }

        private static GameThread _gameThread;
        private static AndroidJavaClass _sdkClass;
        private static SDKInitCallbackListener _initCallbackListener;

        private static HMDRemoval _hmdTracker;
        private static PerformanceTracker _performanceTracker;

        static BriteniaSDK()
        {
            if (Application.platform != RuntimePlatform.Android)
                return;

            _sdkClass = new AndroidJavaClass("co/britenia/sdk/BriteniaSDK");
            UnityInterfaceClass = new AndroidJavaClass("co/britenia/sdk/UnityInterface");
            _initCallbackListener = new SDKInitCallbackListener();
        }

        public static GameThread GetGameThread()
        {
            return _gameThread;
        }

        #region Analytics
        public static AnalyticsComponent Analytics { get; private set; }
        #endregion

        public static void Init(string appID)
        {
            if (Application.platform != RuntimePlatform.Android)
                return;

            if (IsInit)
            {
                Debug.LogWarning("SDK already initilized");
                return;
            }
            // Created before native Init is called, because the init callbacks queue their work on
            // it.
            _gameThread = GameObjectUtilties.CreateObjectWithBehaviour<Utilities.GameThread>("BriteniaSDK");

            // Lower-cases the app ID; a null appID throws here.
            _sdkClass.CallStatic("Init", appID.ToLowerInvariant(), _initCallbackListener, GetUnityActivity());
            _hmdTracker = new HMDRemoval(_gameThread);
            _performanceTracker = new PerformanceTracker(_gameThread);
        }

        private static void OnInitOK()
        {
            // Guarded so a repeated success callback does not replace the Ads instance or its
            // listener.
            if (Ads == null)
                Ads = new Ads(_gameThread);
            if (Analytics == null)
                Analytics = new AnalyticsComponent();
            
             if(OnInitSuccess != null)
                OnInitSuccess();
        }

        private static void OnInitError(string error)
        {
            if (OnInitFailure != null)
                OnInitFailure(error);
        }

        private sealed class SDKInitCallbackListener : AndroidJavaProxy
        {
            public SDKInitCallbackListener() : base("co/britenia/sdk/ISDKInitCallbacks") {
            }

            public void OnSuccess()
            {
                _gameThread.Enqueue(OnInitOK);
            }

            public void OnFailure(string error)
            {
                _gameThread.Enqueue(()=>{ OnInitError(error); });
            }
        }

        /// <summary>
        /// Reads UnityPlayer.currentActivity, the Activity the Unity player runs in.
        /// </summary>
        internal static AndroidJavaObject GetUnityActivity()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com/unity3d/player/UnityPlayer");
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
