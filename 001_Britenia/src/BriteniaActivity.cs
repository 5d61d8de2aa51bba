/*
 * Keeps one hidden GameObject alive while an ad is shown. StartActivity reuses or creates it and
 * asks the native side to show the ad; when the app resumes with Ads.IsLeavingForAd set, it
 * removes itself and tells Ads the ad is over.
 */
using Britenia.Utilities;
using UnityEngine;

namespace Britenia
{
    internal sealed class BriteniaActivity : MonoBehaviour
    {
        private static BriteniaActivity _currentActivity = null;

        internal static BriteniaActivity StartActivity(EAdDisplayMode mode)
        {
            if (_currentActivity != null)
            {
                _currentActivity.Launch(mode);
                return _currentActivity;
            }
            
            _currentActivity = GameObjectUtilties.CreateObjectWithBehaviour<BriteniaActivity>("BriteniaActivity");
            _currentActivity.Launch(mode);
            
            return _currentActivity;
        }

        private void Launch(EAdDisplayMode mode)
        {
            AndroidJNI.AttachCurrentThread();
            // The enum is passed as its int value: 0 for VR and 1 for Monoscopic.
            BriteniaSDK.UnityInterfaceClass.CallStatic("ShowAd", (int)mode, BriteniaSDK.GetUnityActivity());
        }

        private void OnApplicationPause(bool pauseState)
        {
            if (pauseState == true)
            {

            }
            else
            {
                if (BriteniaSDK.Ads.IsLeavingForAd)
                {
                    Destroy(gameObject);
                    _currentActivity = null;
                    BriteniaSDK.Ads.OnAdSceneFinished();
                }
            }
        }
    }
}
