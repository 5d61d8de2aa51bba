// Stand-in for the engine's (Unity's) services the scripts call: Time, Application, Screen,
// PlayerPrefs (kept in a file), Input (set by the host), Debug and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1;
        static float _fixedDeltaTime = 0.02f;
        /// <summary>As in the engine, no less than 0.0001.</summary>
        public static float fixedDeltaTime { get => _fixedDeltaTime; set => _fixedDeltaTime = System.Math.Max(value, 0.0001f); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(int index) => World.LoadLater(index, null);
        public static void LoadLevel(string name) => LoadLevel(IndexOf(name));
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation();
            World.LoadLater(index, op);
            return op;
        }

        static int IndexOf(string name) => World.buildList.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();

        public static void Quit() => EngineHost.QuitRequested = true;
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> _data;

        static string FilePath => Path.Combine(EngineHost.PrefsFolder, "playerprefs.json");

        static Dictionary<string, object> Data
        {
            get
            {
                if (_data != null)
                    return _data;
                _data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        _data[e.Key] = e.Value.ValueKind == JsonValueKind.String ? e.Value.GetString() : (object)e.Value.GetInt32();
                return _data;
            }
        }

        /// <summary>Forgets what was not saved, as a new run of the application would.</summary>
        internal static void Reload() => _data = null;

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);

        /// <summary>
        /// Nothing reaches the file until Save runs; Unity also writes the prefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.PrefsFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string[] joystickNames = new string[0];

        public static Vector3 acceleration { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static string[] GetJoystickNames() => (string[])joystickNames.Clone();
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        /// <summary>
        /// Same as the raw value here; Unity smooths GetAxis for keyboard and joystick axes by
        /// their sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        internal static void BeginFrame()
        {
            keysDown.UnionWith(keysNextFrame);
            keysNextFrame.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        /// <summary>
        /// Draws nothing in this stub; Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(string level, object message)
        {
            EngineHost.Log.Add((level, message?.ToString()));
            if (EngineHost.Echo)
                Console.WriteLine($"[{level}] {message}");
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only registered assets and .shader files load here, a shader getting its name from the
        /// quoted text on its "Shader" line; any other file gives null, while Unity loads any asset
        /// type found under Resources.
        /// </summary>
        public static Object Load(string path)
        {
            if (EngineHost.Assets.TryGetValue(path, out var asset))
                return asset;
            var file = FindFile(path);
            if (file == null || !file.EndsWith(".shader"))
                return null;
            var header = File.ReadLines(file).FirstOrDefault(l => l.TrimStart().StartsWith("Shader")) ?? path;
            return new Shader { name = header.Split('"').Skip(1).FirstOrDefault() ?? path };
        }

        public static ResourceRequest LoadAsync(string path)
        {
            var request = new ResourceRequest();
            World.RequestResource(request, path);
            return request;
        }

        /// <summary>
        /// Looks for the path, without its extension, under a Resources folder one or two levels
        /// below the program's folder or any folder above it.
        /// </summary>
        static string FindFile(string path)
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var roots = new[] { Path.Combine(dir.FullName, "Resources") }
                    .Concat(SafeDirs(dir.FullName).Select(d => Path.Combine(d, "Resources")));
                foreach (var root in roots.Where(Directory.Exists))
                {
                    var folder = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
                    if (!Directory.Exists(folder))
                        continue;
                    var hit = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
                    if (hit != null)
                        return hit;
                }
            }
            return null;
        }

        static string[] SafeDirs(string dir)
        {
            try { return Directory.GetDirectories(dir); }
            catch (Exception) { return new string[0]; }
        }
    }
}
