using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh run of the application on the example's build list, with its own saved prefs.</summary>
public static class Harness
{
    /// <summary>
    /// keepPrefs quits the run before (the engine saves PlayerPrefs on quit) and starts the next
    /// one on the same device.
    /// </summary>
    public static void Start(int scene = -1, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool keepPrefs = false)
    {
        EngineHost.Echo = false;
        if (keepPrefs)
            PlayerPrefs.Save();
        else
            EngineHost.PrefsFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        EngineHost.Reset(platform);
        CharacterDamage.counterzombieDeath = -1;
        PlayerControlsSwitch.is_gamePad_dialogue = true;
        joystickControls.isWalkStatus = false;
        Scenes.Register();
        if (scene >= 0)
            EngineHost.LoadScene(scene);
    }

    public static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Single();

    public static List<string> Errors() => EngineHost.Log.Where(e => e.level == "Error").Select(e => e.message).ToList();

    public static bool Logged(string level, string text) => EngineHost.Log.Any(e => e.level == level && e.message.Contains(text));

    /// <summary>A shot at the zombie's head, 1.6 above its root, as the weapon fires it.</summary>
    public static void ShootHead(GameObject zombie, float damage = 60) => Program.ShootAt(zombie.transform.position + Vector3.up * 1.6f, damage);

    /// <summary>A device whose earlier runs saved these ints, starting at the scene.</summary>
    public static void StartWithSaved(int scene, params (string key, int value)[] values)
    {
        Start();
        foreach (var (key, value) in values)
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Start(scene, keepPrefs: true);
    }
}
