/*
 * Java proxy for the native callback interface; the constructor registers it with the native side,
 * and each callback method raises the matching C# event.
 */
using System;
using UnityEngine;

namespace Britenia
{
    public sealed class BriteniaAdEventListener : AndroidJavaProxy
    {
        public event Action AdReady;
        public event Action AdFinished;
        public event Action<string> AdError;

        public BriteniaAdEventListener() : base("co/britenia/sdk/IUnityCallbacks")
        {
            var unityInterfaceClass = new AndroidJavaClass("co/britenia/sdk/UnityInterface");
            unityInterfaceClass.CallStatic("SetUnityCallbacks", this);
        }

        /// <summary>
        /// Handlers run on whatever thread invokes the proxy; Ads re-queues them onto GameThread.
        /// </summary>
        public void OnAdReady()
        {
            if (AdReady != null)
                AdReady();
        }

        public void OnAdFinished()
        {
            if (AdFinished != null)
                AdFinished();
        }

        public void OnAdError(string error)
        {
            if (AdError != null)
                AdError(error);
        }
    }
}
