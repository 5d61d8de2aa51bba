using System;
using UnityEngine;

namespace Britenia.Analytics
{
    /// <summary>
    /// Created once by BriteniaSDK after native init succeeds. Games reach it through
    /// BriteniaSDK.Analytics.
    /// </summary>
    public sealed class AnalyticsComponent
    {
        private IntPtr _submitGameStateMethodID;

        internal AnalyticsComponent() { }
    }
}
