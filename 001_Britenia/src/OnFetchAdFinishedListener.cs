/*
 * Receives the native fetch result for one placement, wraps each returned Java object in an Ad on
 * the game thread, and passes the array with the placement ID to the caller's callback.
 */
using System;
using UnityEngine;
using Britenia.AdObjects;

namespace Britenia
{
    internal class OnFetchAdFinishedListener : AndroidJavaProxy
    {
        Action<Ad[], string> _callback;
        string _placementID;

        public OnFetchAdFinishedListener(Action<Ad[], string> callback, string placementID) : base("co/britenia/ads/IOnFetchAdsCompleteListener")
        {
            _callback = callback;
            _placementID = placementID;
        }

        public void OnFetchAdsComplete(AndroidJavaObject arrayObject)
        {
            BriteniaSDK.GetGameThread().Enqueue(() =>
            {
                InternalOnFetchAdComplete(arrayObject);
            });
            
        }

        void InternalOnFetchAdComplete(AndroidJavaObject arrayObject)
        {
            if (arrayObject.GetRawObject() == IntPtr.Zero)
            {
                // A null Java reference yields an empty array; this path already runs on the game
                // thread, so the callback is called directly.
                if (_callback != null)
                    _callback(new Ad[] { }, _placementID);
                return;
            }
            var size = arrayObject.Call<int>("size");
            Debug.Log("Got responses:" + size);
            var result = new Ad[size];
            for (int i = 0; i < size; i++)
            {
                result[i] = new Ad(arrayObject.Call<AndroidJavaObject>("get", i));
            }
            if (_callback != null)
                BriteniaSDK.GetGameThread().Enqueue(() =>
                {
                    _callback(result, _placementID);
                });
        }
    }
}
