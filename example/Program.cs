/*
 * Drives the game scripts through EngineHost without a real engine and prints what each stage
 * shows. Main runs two new-device menu launches, each on its own empty prefs folder. It then
 * restores the default folder, resets the host for Android and registers the scenes again.
 * PlayGame and PlayBriteniaAds then run on that one host, and Main ends with a summary of every
 * logged error. Between taps, PlayGame advances time with Run and Step, so each line reads state
 * only after the timers and clip events it depends on have fired.
 */
using System;
using System.Linq;
using Britenia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one session on the engine stand-in and prints each step: splash, menu, level 1 played
/// to the next level, and the Britenia ad flow on the Android stand-in.
/// </summary>
public static class Program
{
    static void Say(string line) => Console.WriteLine(line);

    /// <summary>Fires as the weapon does: along the camera's line to the point, ApplyDamage to the collider it meets.</summary>
    public static void ShootAt(Vector3 point, float damage = 60)
    {
        // Camera.main must exist, so this only works in a scene with a MainCamera-tagged camera,
        // such as a level.
        var from = Camera.main.transform.position;
        // The ray has no length limit, so it stops at the first collider along the line, which can
        // lie short of or past the point. SendMessageUpwards lets a hit on the head collider, six
        // levels below a zombie's root, still reach ApplyDamage on the root. DontRequireReceiver
        // keeps a hit on the wall from logging an error.
        if (Physics.Raycast(from, point - from, out var hit))
            hit.collider.gameObject.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reports the loaded scene's index and name, so each progress line shows where the session is.
    /// </summary>
    static string Scene() => $"scene {Application.loadedLevel} '{Application.loadedLevelName}'";

    public static void Main(string[] args)
    {
        // Echo is on only when --log is among the arguments.
        EngineHost.Echo = args.Contains("--log");
        // Kept so that the main session returns to the default prefs folder after both FirstLaunch
        // runs have pointed it elsewhere.
        string defaultPrefs = EngineHost.PrefsFolder;
        FirstLaunch(gamepad: false);
        FirstLaunch(gamepad: true);
        EngineHost.PrefsFolder = defaultPrefs;
        // Scenes are registered after each Reset, the same order FirstLaunch uses; the Android
        // platform is what PlayBriteniaAds runs against.
        EngineHost.Reset(RuntimePlatform.Android);
        Scenes.Register();
        PlayGame();
        PlayBriteniaAds();
        var errors = EngineHost.Log.Where(e => e.level == "Error").ToList();
        Say($"errors logged: {errors.Count}");
        // Grouping by the first line merges errors whose later lines differ; for example, three
        // errors sharing a first line print as one row starting "3 x".
        foreach (var kind in errors.GroupBy(e => e.message.Split('\n')[0]))
            Say($"  {kind.Count()} x {kind.Key}");
    }

    /// <summary>The menu on a new device, with or without a gamepad plugged in.</summary>
    static void FirstLaunch(bool gamepad)
    {
        // A new GUID per call gives each launch a folder no earlier run has written to, so
        // PlayerPrefs such as playwithgamepad start unset, as on a new device.
        EngineHost.PrefsFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-new-device-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        Scenes.Register();
        // The joystick name is set before the menu loads, so the menu's scripts already see it on
        // their first frame.
        if (gamepad)
            EngineHost.SetJoystickNames("Gamepad");
        EngineHost.LoadScene(Scenes.Menu);
        // 0.6 s lets the menu's startup run before its dialogs, prefs and status text are read.
        EngineHost.Run(0.6f);
        // Index 0 relies on BuildMenu creating exactly one MenuGUIEvents.
        var menu = GameObject.FindObjectsOfType<MenuGUIEvents>()[0];
        Say($"first launch {(gamepad ? "with" : "without")} a gamepad: main menu shown {menu.menu.activeSelf}, " +
            $"'{(menu.gamepadRecommendedDialog.activeSelf ? "connected" : "disconnected")}' dialog shown, " +
            $"play with gamepad {PlayerPrefs.GetInt("playwithgamepad")}, status '{menu.gamepadstatusText[0].GetComponent<Text>().text}'");
    }

    static void PlayGame()
    {
        EngineHost.LoadScene(Scenes.Splash);
        Say($"start: {Scene()}");
        // The splash is checked at 1.5 s and again at 3 s, to show when it hands over to the menu.
        EngineHost.Run(1.5f);
        Say($"after 1.5 s: {Scene()}");
        EngineHost.Run(1.5f);
        Say($"after 3 s: {Scene()}");
        // The menu is looked up only now, because the splash loads it during the runs above.
        var menu = GameObject.FindObjectsOfType<MenuGUIEvents>()[0];
        Say($"menu: cash {menu.levelCash.text}, locks open {menu.levelLocks.Count(l => !l.activeSelf)}, " +
            $"gamepad status '{menu.gamepadstatusText[0].GetComponent<Text>().text}', main menu shown {menu.menu.activeSelf}");
        EngineHost.Run(1);
        // The second gamepad dialog is closed by hand before Back is pressed.
        menu.gamepadRecommendedDialog2.SetActive(false);
        menu.backButton_Click();

        menu.playButton_Click();
        // Play is sent both to MenuGUIEvents and to MainMenu's BtnController, which are separate
        // scripts on the menu.
        GameObject.FindObjectsOfType<MainMenu>()[0].BtnController("Play");
        Say($"play tapped: loading shown {menu.loading.activeSelf}, '{menu.loading.GetComponentInChildren<Text>().text}'");
        EngineHost.Run(2.1f);
        // Read at 2.1 s into loading, before the remaining 3.1 s of the load below.
        Say($"interstitials shown by AdMobCustom: {GoogleMobileAds.Api.InterstitialAd.Shows}");
        EngineHost.Run(3.1f);
        Say($"after loading: gamepad dialog {menu.gamepadDlg.activeSelf}, AdsManager interstitial asked {AdsManager.Instance.Calls.Contains("ShowInterstitail")}");
        menu.playButton_ClickGpad();
        Say($"level list: locks shown [{string.Join(" ", menu.levelLocks.Select(l => l.activeSelf ? "locked" : "open"))}] from LevelsCleared {PlayerPrefs.GetInt("LevelsCleared")}");
        // Two past LevelsCleared, a level the printed line treats as locked; with LevelsCleared 0
        // this is level 2.
        int locked = PlayerPrefs.GetInt("LevelsCleared") + 2;
        menu.levelButton_Click(locked);
        Say($"level {locked} chosen: objective dialog {menu.objectiveDialog.activeSelf} (locked)");
        menu.levelButton_Click(1);
        // One step lets the objective dialog fill in before it is read.
        EngineHost.Step();
        Say($"level 1 chosen: objective dialog {menu.objectiveDialog.activeSelf}, '{menu.objectiveTxt.text}', reward {menu.objectiveDialog.transform.GetChild(2).GetComponent<Text>().text}");
        menu.levelStartButton_Click();
        // Stops as soon as the scene index leaves Menu, or after ten steps, printing the load
        // slider each step.
        for (int i = 0; i < 10 && Application.loadedLevel == Scenes.Menu; i++)
        {
            EngineHost.Step();
            Say($"  loading slider {menu.levelSlider.value:F1}");
        }
        Say($"loaded: {Scene()}");

        // One more step lets the new level set LevelControl.instance before it is read.
        EngineHost.Step();
        var level = LevelControl.instance;
        Say($"level starts: {level.gameStatus}, objective shown {level.missionObjectives[0].activeSelf}, the splash's KeptAcrossScenes still here {GameObject.Find("KeptAcrossScenes") != null}");
        EngineHost.Run(2.5f);
        Say($"after 2.5 s: objective shown {level.missionObjectives[0].activeSelf}, timer '{level.timerSliderObj.GetComponentInChildren<Text>().text}'");
        // Only active zombies are listed, so the inactive reserve and wave zombies are skipped.
        var zombies = GameObject.FindObjectsOfType<ZombieAI>().Where(z => z.gameObject.activeInHierarchy).ToList();
        for (int i = 0; i < zombies.Count; i++)
        {
            var zombie = zombies[i].gameObject;
            // Even-indexed zombies get one shot 1.6 above the root, where Scenes.Zombie puts the
            // head; odd ones get two 60-damage shots at the root.
            if (i % 2 == 0)
            {
                ShootAt(zombie.transform.position + Vector3.up * 1.6f);
                Say($"{zombie.name} shot in the head");
            }
            else
            {
                for (int shot = 0; shot < 2; shot++)
                    ShootAt(zombie.transform.position);
                Say($"{zombie.name} shot twice in the body");
            }
            EngineHost.Run(0.5f);
        }
        var scores = level.GetComponent<GameScores>();
        Say($"kills {scores.kills}, headshots {scores.headshots}, status '{scores.KillStatus[0].text}', player hit points {level.fpsp.hitPoints}");
        // After ten more seconds, zombies with hit points above zero are counted again.
        EngineHost.Run(10);
        Say($"zombies back in the horde, brought back by ZombiesControlUnit: {GameObject.FindObjectsOfType<ZombieAI>().Count(z => z.GetComponent<CharacterDamage>().hitPoints > 0)}");
        // No step limit: this loops until LevelControl reports Clear.
        while (level.gameStatus != GameStatus.Clear)
            EngineHost.Step();
        Say($"time is up: {level.gameStatus}, timer '{level.timerSliderObj.GetComponentInChildren<Text>().text}'");
        // 3.2 s, then 3.5 s, 2 s and 2.5 s are waited out before reading the clear dialog, the
        // loading text, the next scene and the scene after the ad scene.
        EngineHost.Run(3.2f);
        // Child 0 is the dialog's eye0 group, whose three texts BuildLevel made; they are read as
        // kills, headshots and cash.
        var eye = level.clearDialog.transform.GetChild(0);
        Say($"clear dialog {level.clearDialog.activeSelf}: kills '{eye.GetChild(0).GetComponent<Text>().text}', headshots '{eye.GetChild(1).GetComponent<Text>().text}', cash '{eye.GetChild(2).GetComponent<Text>().text}'");
        Say($"saved: GameCash {PlayerPrefs.GetInt("GameCash")}, LevelsCleared {PlayerPrefs.GetInt("LevelsCleared")}");
        EngineHost.Run(3.5f);
        Say($"loading text shown {level.LoadingNextLevelText[0].activeSelf}");
        EngineHost.Run(2);
        Say($"then {Scene()}");
        EngineHost.Run(2.5f);
        Say($"after the ad scene: {Scene()}");
    }

    static void PlayBriteniaAds()
    {
        Say("-- Britenia ads on the Android stand-in");
        // Subscribed before Init, so the success event cannot be missed.
        BriteniaSDK.OnInitSuccess += () => Say("OnInitSuccess");
        // A pause and resume before Init shows what the quit-report counter holds when the SDK has
        // not been set up yet.
        EngineHost.PauseApplication(true);
        EngineHost.PauseApplication(false);
        Say($"a pause before init: quit reports {co.britenia.sdk.UnityInterface.QuitReports}");
        BriteniaSDK.Init("Example-App-ID");
        // One step lets the native init finish before IsInit is read.
        EngineHost.Step();
        Say($"native init with '{co.britenia.sdk.BriteniaSDK.AppId}', IsInit {BriteniaSDK.IsInit}");
        var ads = BriteniaSDK.Ads;
        ads.OnAdReady += () => Say("OnAdReady");
        ads.OnAdComplete += result => Say($"OnAdComplete, billable {result.BillableCriteriaMet}");
        ads.LoadAd("level-end");
        EngineHost.Step();
        Say($"IsAdReady {ads.IsAdReady}");
        ads.StartAd(EAdDisplayMode.Monoscopic);
        // Counts the cameras that got a ScreenFade component when StartAd began.
        var eyes = GameObject.FindObjectsOfType<Camera>();
        Say($"StartAd: {eyes.Count(c => c.GetComponent<Britenia.Utilities.ScreenFade>() != null)} of {eyes.Length} camera(s) fading out");
        // Steps with no limit until the native side records a shown mode.
        while (co.britenia.sdk.UnityInterface.ShownModes.Count == 0)
            EngineHost.Step();
        Say($"faded out: native ShowAd in mode {co.britenia.sdk.UnityInterface.ShownModes[0]}, the application paused and resumed; fading back in");
        EngineHost.Run(1.5f);
        ads.FetchAds("level-end", (found, placement) => Say($"fetch for '{placement}': {found.Length} ad(s)"));
        EngineHost.Run(1);
        Say($"performance batches submitted: {co.britenia.sdk.UnityInterface.PerformanceData.Count} of 60 frame times each; quit reports {co.britenia.sdk.UnityInterface.QuitReports}");
        // Pausing again after the ads shows how the quit-report count changes when the player
        // leaves.
        EngineHost.PauseApplication(true);
        Say($"the player leaves the game: quit reports {co.britenia.sdk.UnityInterface.QuitReports}");
    }
}
