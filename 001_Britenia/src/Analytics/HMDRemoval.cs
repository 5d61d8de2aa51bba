/*
 * Reports an app quit to the native side whenever the game pauses, except when the pause comes
 * from leaving for an ad.
 */
using System;
using UnityEngine;
using Britenia;
using Britenia.Utilities;

namespace Britenia.Analytics
{
    public class HMDRemoval
    {
        private bool _isMounted;

        private Action OnHeadsetMounted;
        private Action OnHeadsetUnmounted;

        public HMDRemoval(GameThread thread)
        {
            thread.OnUpdate += Update;
            thread.OnPause += OnApplicationPause;
        }

        private void Update() { }

        private void OnApplicationPause(bool pauseState)
        {
            if (pauseState == true)
            {
                // Until init succeeds Ads is null, so no quit is reported.
                if (BriteniaSDK.Ads == null)
                    return;
                if (!BriteniaSDK.Ads.IsLeavingForAd)
                    BriteniaSDK.UnityInterfaceClass.CallStatic("OnQuit");
            }
        }
    }
}
