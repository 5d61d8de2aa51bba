/*
 * Collects each frame's Time.deltaTime on the game thread and, every BUNDLE_SIZE frames, sends the
 * batch to the native SubmitPerformanceData method through raw JNI, then starts a new batch.
 */
using System.Collections.Generic;
using UnityEngine;
using Britenia;
using Britenia.Utilities;
using System.Runtime.CompilerServices;
using System;

namespace Britenia.Analytics
{
    internal class PerformanceTracker
    {
        /// <summary>
        /// At a steady 60 fps this sends about one batch per second.
        /// </summary>
        private const int BUNDLE_SIZE = 60;
        static PerformanceTracker Instance { set { _instance = value; } }
        static PerformanceTracker _instance;

        List<float> _frameTimes;
        int _currentFrame;

        IntPtr _submitDataMethodID;

        public PerformanceTracker(GameThread thread)
        {
            thread.OnUpdate += Update;
            _frameTimes = new List<float>();
            Instance = this;

            // Looked up once; the signature means a float array and an int in and nothing out, and
            // true marks it as a static method.
            _submitDataMethodID = AndroidJNIHelper.GetMethodID(BriteniaSDK.UnityInterfaceClass.GetRawClass(),
                "SubmitPerformanceData", "([FI)V", true);
        }

        private void Update()
        {
            var currentFrameTime = Time.deltaTime;
            _frameTimes.Add(currentFrameTime);

            if (_frameTimes.Count >= BUNDLE_SIZE)
            {
                _currentFrame = 0;
                CommitPerformaceData();
            }
        }

        void CommitPerformaceData()
        {
            var array = _frameTimes.ToArray();
            var jvalues = new jvalue[2];

            jvalue submitArray = new jvalue();
            // Copies the managed floats into a new Java float array.
            submitArray.l = AndroidJNI.ToFloatArray(array);

            jvalue arrayLength = new jvalue();
            arrayLength.i = array.Length;
            jvalues[0] = submitArray;
            jvalues[1] = arrayLength;

            AndroidJNI.CallStaticVoidMethod(BriteniaSDK.UnityInterfaceClass.GetRawClass(), _submitDataMethodID, jvalues);
            // The array is a local reference; nothing frees it on the game thread, so it is deleted here.
            AndroidJNI.DeleteLocalRef(submitArray.l);
            // Clearing restarts the count toward the next batch.
            _frameTimes.Clear();
        }
    }
}
