// The host API. This is not part of the engine (Unity): it is how the host example and the tests
// play the engine's part here, resetting the world, registering the build list of scenes,
// setting the next frame's input, pausing the application and stepping frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Debug output as (level, message), in order.</summary>
        public static readonly List<(string level, string message)> Log = new List<(string, string)>();
        public static readonly List<AudioClip> ClipsPlayedAtPoint = new List<AudioClip>();
        public static readonly List<string> OpenedUrls = new List<string>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>JNI local references made on the device and not yet deleted.</summary>
        public static int JavaLocalReferences => JavaHandles.locals.Count;
        /// <summary>Whether Debug output is printed as well as kept.</summary>
        public static bool Echo = true;

        static string _prefsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "engine-standin");
        /// <summary>Where PlayerPrefs keeps its file; setting it reloads what is saved there.</summary>
        public static string PrefsFolder
        {
            get => _prefsFolder;
            set { _prefsFolder = value; PlayerPrefs.Reload(); }
        }

        /// <summary>Empties the world and restarts time, input and the device, as a new run would.</summary>
        public static void Reset(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
        {
            World.Clear();
            World.buildList.Clear();
            Assets.Clear();
            Log.Clear();
            ClipsPlayedAtPoint.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Application.platform = platform;
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Input.keysDown.Clear();
            Input.keysNextFrame.Clear();
            Input.axes.Clear();
            Input.joystickNames = new string[0];
            Input.acceleration = Vector3.zero;
            PlayerPrefs.Reload();
            co.britenia.sdk.BriteniaSDK.Reset();
            AdsManager.Reset();
            GoogleMobileAds.Api.InterstitialAd.Reset();
        }

        public static void AddScene(int index, string name, Action builder) => World.buildList[index] = (name, builder);

        /// <summary>Loads a scene at once, as the player does when the application starts.</summary>
        public static void LoadScene(int index) => World.LoadScene(index);

        /// <summary>Runs a builder as a scene load does: every Awake comes after all is built.</summary>
        public static void Build(Action builder) => World.Build(builder);

        /// <summary>A prefab: an object kept out of the scene, for Instantiate and Resources.</summary>
        public static GameObject Asset(string name, Action<GameObject> fill = null)
        {
            World.MakingAssets = true;
            try
            {
                var go = new GameObject(name);
                fill?.Invoke(go);
                return go;
            }
            finally
            {
                World.MakingAssets = false;
            }
        }

        public static void RegisterAsset(string path, Object asset) => Assets[path] = asset;

        public static void PressKey(KeyCode key) => Input.keysNextFrame.Add(key);
        public static void SetJoystickNames(params string[] names) => Input.joystickNames = names;
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetAcceleration(Vector3 value) => Input.acceleration = value;

        /// <summary>Pausing or resuming reaches every behaviour as OnApplicationPause; no frames run while paused.</summary>
        public static void PauseApplication(bool pause) => World.PauseAll(pause);

        /// <summary>Runs what a stand-in schedules for the next frame, at its start.</summary>
        internal static void OnNextFrame(Action action) => World.nextFrame.Add(action);

        public static void Step(float seconds = 1 / 60f) => World.Step(seconds);

        /// <summary>Steps frames of the given length until that much unscaled time has passed.</summary>
        public static void Run(float seconds, float frame = 1 / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame)
                Step(frame);
        }
    }
}
