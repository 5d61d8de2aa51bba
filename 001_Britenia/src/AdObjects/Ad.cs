using UnityEngine;

namespace Britenia.AdObjects
{
    /// <summary>
    /// One ad from a fetch, built from the native ad object that the fetch listener hands over.
    /// </summary>
    public sealed class Ad
    {
        private AndroidJavaObject _adObject;

        internal Ad(AndroidJavaObject adObject)
        {
            _adObject = adObject;
        }
    }
}
