/*
 * Exercises the splash and menu scenes through a harness that starts scenes, advances engine time
 * and simulates key presses, joystick names and saved preferences. The tests then assert on the
 * menu's panels, saved settings, music and ad calls. Most tests begin with StartMenu, which seeds
 * the saved keys that let the main menu show at once. The tests call button handlers directly and
 * then step or run the engine, because dialogs, status texts and scene loads appear only after a
 * frame or a timed delay. Harness.Start with keepPrefs: true keeps the saved PlayerPrefs to model
 * a relaunch of the app.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashLoadsTheMenuAfterTwoSeconds()
    {
        Harness.Start(Scenes.Splash);
        // The two runs bracket the two-second load from both sides: the splash is still loaded at
        // 1.9 s and the menu is loaded at 2.2 s.
        EngineHost.Run(1.9f);
        Assert.Equal(Scenes.Splash, Application.loadedLevel);
        EngineHost.Run(0.3f);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Empty(Harness.Errors());
    }

    [Fact]
    public void AudioSettingsToggleSaveAndDriveTheMusic()
    {
        Harness.Start(Scenes.Menu);
        // One step lets the menu's startup logic run before the component is looked up, so the
        // music is already playing when it is checked.
        EngineHost.Step();
        var menu = Harness.One<MenuGUIEvents>();
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        // The background button stops the music, and the music button sets soundEffects to 0. With
        // that setting, PlaySound.PlayClipAtPoint records no clip played at a point.
        menu.backgroundSoundButton_Click();
        Assert.False(music.isPlaying);
        menu.musicSoundButton_Click();
        Assert.Equal(0, MyAudioSettings.soundEffects);
        PlaySound.PlayClipAtPoint(new AudioClip(), Vector3.zero);
        Assert.Empty(EngineHost.ClipsPlayedAtPoint);

        // A new run reads the saved settings back, and the sound dialog shows them.
        Harness.Start(Scenes.Menu, keepPrefs: true);
        EngineHost.Run(0.6f);
        Assert.Equal(0, MyAudioSettings.background);
        Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        Assert.True(Harness.One<MenuGUIEvents>().BGMoff.activeSelf);

        // A second click on the same background button starts the music again, so the button
        // toggles rather than only switching off.
        Harness.One<MenuGUIEvents>().backgroundSoundButton_Click();
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>The menu on a device that has run before, so the main menu shows at once.</summary>
    static MenuGUIEvents StartMenu(params (string key, int value)[] saved)
    {
        // The caller's pairs come first, and then isgamepadstatus and frsttyminstall are both set
        // to 1. The G8 first-launch test shows that without these keys the main menu starts
        // hidden.
        Harness.StartWithSaved(Scenes.Menu, saved.Append(("isgamepadstatus", 1)).Append(("frsttyminstall", 1)).ToArray());
        EngineHost.Step();
        return Harness.One<MenuGUIEvents>();
    }

    /// <summary>
    /// Reads the text of the first gamepad status object, which is the only one these tests check.
    /// </summary>
    static string Status(MenuGUIEvents menu) => menu.gamepadstatusText[0].GetComponent<Text>().text;

    [Fact]
    public void G9_LocksCashAndTheLevelChoiceFollowWhatWasSaved()
    {
        // Example: with LevelsCleared at 2, the lock flags read false, false, true, true, and the
        // cash text shows 2400 with no formatting.
        var menu = StartMenu(("LevelsCleared", 2), ("GameCash", 2400));
        Assert.Equal("2400", menu.levelCash.text);
        Assert.Equal(new[] { false, false, true, true }, menu.levelLocks.Take(4).Select(l => l.activeSelf));
        Assert.False(menu.level.activeSelf);

        // Button 4 opens no objective dialog. Button 3 opens it after one step and hides the
        // scroll list, so the selectable range ends at 3 for this save.
        menu.levelButton_Click(4);
        Assert.False(menu.objectiveDialog.activeSelf);
        menu.levelStartButton_Click();
        menu.levelButton_Click(3);
        EngineHost.Step();
        Assert.True(menu.objectiveDialog.activeSelf);
        Assert.False(menu.levelScrollRect.activeSelf);
        Assert.Equal("SURVIVE UNTIL YOU FIND FLASH LIGHT...", menu.objectiveTxt.text);
        // Child 2 of the objective dialog holds a dollar text, which reads $1400 for level 3.
        Assert.Equal("$1400", menu.objectiveDialog.transform.GetChild(2).GetComponent<Text>().text);

        // Start shows the loading slider. After 2/60 s the slider reads 0.3 to three decimals, and
        // 0.1 s later the scene level3new is loaded.
        menu.levelStartButton_Click();
        Assert.True(menu.levelSliderObj.activeSelf);
        EngineHost.Run(2 / 60f);
        Assert.Equal(0.3f, menu.levelSlider.value, 3);
        EngineHost.Run(0.1f);
        Assert.Equal("level3new", Application.loadedLevelName);
    }

    [Fact]
    public void G9_PlayGoesThroughLoadingAndTheGamepadDialogToTheLevelListAndBack()
    {
        var menu = StartMenu();
        // Play first shows a loading panel whose text begins with "Tip : ". By 3.05 s the
        // interstitial call is recorded under the spelling ShowInterstitail.
        menu.playButton_Click();
        Assert.True(menu.loading.activeSelf);
        Assert.StartsWith("Tip : ", menu.loading.GetComponentInChildren<Text>().text);
        EngineHost.Run(3.05f);
        Assert.Contains("ShowInterstitail", AdsManager.Instance.Calls);
        // By about 5 s the loading panel has closed and the gamepad dialog has replaced the menu,
        // with MenuLook scrolling turned off.
        EngineHost.Run(2);
        Assert.False(menu.loading.activeSelf);
        Assert.True(menu.gamepadDlg.activeSelf);
        Assert.False(menu.menu.activeSelf);
        Assert.False(MenuLook.canScroll);
        // playButton_ClickGpad and backButton_Click undo each other. The first shows the level
        // list and hides the banner. The second restores the menu, the banner and scrolling.
        menu.playButton_ClickGpad();
        Assert.True(menu.level.activeSelf);
        Assert.False(AdsManager.Instance.BannerShown);
        menu.backButton_Click();
        Assert.True(menu.menu.activeSelf);
        Assert.False(menu.level.activeSelf);
        Assert.True(AdsManager.Instance.BannerShown);
        Assert.True(MenuLook.canScroll);
    }

    [Fact]
    public void G9_EscapeClosesTheDialogOnTopAndTogglesTheQuitPanel()
    {
        var menu = StartMenu();
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        // Each key press is followed by a Step so that the next frame sees it. On the bare menu,
        // Escape opens quit, hides the menu, stops the music and shows the large native ad, and a
        // second Escape reverses the first three.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.True(menu.quit.activeSelf);
        Assert.False(menu.menu.activeSelf);
        Assert.False(music.isPlaying);
        Assert.True(AdsManager.Instance.LargeNativeShown);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(menu.quit.activeSelf);
        Assert.True(menu.menu.activeSelf);
        Assert.True(music.isPlaying);

        // Escape closes only the topmost layer. The objective dialog goes first and returns to the
        // level list with its scroll rect, then the next press returns to the main menu.
        menu.playButton_ClickGpad();
        menu.levelButton_Click(1);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(menu.objectiveDialog.activeSelf);
        Assert.True(menu.level.activeSelf);
        Assert.True(menu.levelScrollRect.activeSelf);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(menu.level.activeSelf);
        Assert.True(menu.menu.activeSelf);

        // Closing the sound dialog with Escape must not open the quit panel.
        menu.soundDialog.SetActive(true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(menu.soundDialog.activeSelf);
        Assert.False(menu.quit.activeSelf);

        menu.gamepadDlg.SetActive(true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(menu.gamepadDlg.activeSelf);
        Assert.True(menu.menu.activeSelf);

        // Confirming quit requests application exit and restores the screen sleep timeout to the
        // system setting.
        menu.quitYesButton_Click();
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
    }

    [Fact]
    public void G9_GamepadButtonsAndAutoDetection()
    {
        var menu = StartMenu();
        Assert.Equal("GamePad Disconnected", Status(menu));
        Assert.False(menu.gamepadOnBtn.GetComponent<Button>().interactable);
        // A joystick name of "Pad" plus one step flips the status to connected, enables the gyro
        // button and saves GamePadOn as the string "True".
        EngineHost.SetJoystickNames("Pad");
        EngineHost.Step();
        Assert.Equal("GamePad Connected", Status(menu));
        Assert.True(menu.gamepadOnGyroBtn.GetComponent<Button>().interactable);
        Assert.Equal("True", PlayerPrefs.GetString("GamePadOn"));
        // playwithgamepad and touchControl are written by separate handlers. GamePadOff writes 0
        // and 1 to them, and GamePadGyroOn then clears touchControl.
        menu.GamePadOn();
        Assert.Equal(1, PlayerPrefs.GetInt("playwithgamepad"));
        Assert.True(menu.gamepadGyroTick.activeSelf);
        menu.GamePadOff();
        Assert.Equal(0, PlayerPrefs.GetInt("playwithgamepad"));
        Assert.Equal(1, PlayerPrefs.GetInt("touchControl"));
        menu.GamePadGyroOn();
        Assert.Equal(0, PlayerPrefs.GetInt("touchControl"));

        // An unplugged pad can leave an empty name behind.
        EngineHost.SetJoystickNames("");
        // An empty joystick name counts as no pad: GamePadActive becomes 0, GamePadOn becomes
        // "False" and the automatic tick shows.
        EngineHost.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("GamePadActive"));
        Assert.Equal("False", PlayerPrefs.GetString("GamePadOn"));
        Assert.False(menu.gamepadOnBtn.GetComponent<Button>().interactable);
        Assert.True(menu.automatictick.activeSelf);
        Assert.Equal("GamePad Disconnected", Status(menu));

        // The more button and the install button each open one URL, so two are recorded.
        menu.moreButton_Click();
        menu.installNowButton_Click();
        Assert.Equal(2, EngineHost.OpenedUrls.Count);
    }

    [Fact]
    public void G9_BackgroundPansUntilASubScreenOpens()
    {
        var menu = StartMenu();
        var look = Harness.One<MenuLook>().transform;
        // After 2 s the background's x position is below zero and it keeps falling. After
        // showLevelScreen it holds still for a further second.
        EngineHost.Run(2);
        float x = look.localPosition.x;
        Assert.True(x < 0);
        EngineHost.Run(1);
        Assert.True(look.localPosition.x < x);
        menu.showLevelScreen();
        x = look.localPosition.x;
        EngineHost.Run(1);
        Assert.Equal(x, look.localPosition.x);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void G8_FirstLaunchPicksTheControlsAndShowsTheGamepadDialogOnce(bool gamepad)
    {
        // Starting with no saved prefs and setting the joystick before the menu loads lets the
        // first-launch check see the pad at startup. It writes playwithgamepad as 1 with a pad and
        // 0 without one.
        Harness.Start();
        if (gamepad)
            EngineHost.SetJoystickNames("Pad");
        EngineHost.LoadScene(Scenes.Menu);
        EngineHost.Step();
        var menu = Harness.One<MenuGUIEvents>();
        Assert.False(menu.menu.activeSelf);
        Assert.Equal(gamepad ? 1 : 0, PlayerPrefs.GetInt("playwithgamepad"));
        Assert.Equal(gamepad, menu.gamepadGyroTick.activeSelf);
        // After 0.5 s the first recommended dialog shows when a pad is present and the second one
        // shows otherwise. One more step sets isRecommendedGamepad.
        EngineHost.Run(0.5f);
        Assert.Equal(gamepad, menu.gamepadRecommendedDialog.activeSelf);
        Assert.Equal(!gamepad, menu.gamepadRecommendedDialog2.activeSelf);
        EngineHost.Step();
        Assert.True(menu.isRecommendedGamepad);

        // The relaunch keeps the saved prefs, and the main menu is active within 1 s, so
        // first-launch handling does not repeat.
        Harness.Start(Scenes.Menu, keepPrefs: true);
        EngineHost.Run(1);
        Assert.True(Harness.One<MenuGUIEvents>().menu.activeSelf);
    }

    [Fact]
    public void G8_ControlsDialogShowsOnceKeepsThePreferenceAndCancels()
    {
        var menu = StartMenu();
        menu.showLevelScreen();
        var dialog = menu.gamepadDlg.GetComponent<PlayerControlsSwitch>();
        Assert.True(dialog.gamepad_dialogueDisConnected.activeSelf);
        EngineHost.Step();
        // The status text appears only after a step and is spelled as the dialog writes it.
        // Setting isTouchControls directly leaves GameControls at 0.
        Assert.Equal("Gamepad : Disonnected!", dialog.gamepad_status.text);
        dialog.isTouchControls = false;
        Assert.Equal(0, PlayerPrefs.GetInt("GameControls"));

        dialog.gamepadCancelbtn();
        Assert.False(menu.gamepadDlg.activeSelf);
        Assert.False(dialog.gamepad_dialogueDisConnected.activeSelf);
        Assert.True(menu.menu.activeSelf);

        // Reopening with a pad plugged in does not show the connected panel again. After a step,
        // jsConnectionStatus and the connected text are set.
        EngineHost.SetJoystickNames("Pad");
        menu.showLevelScreen();
        Assert.False(dialog.gamepad_dialogueConnected.activeSelf);
        Assert.False(dialog.isTouchControls);
        EngineHost.Step();
        Assert.True(dialog.jsConnectionStatus);
        Assert.Equal("Gamepad : Connected!", dialog.gamepad_status.text);
        // An unplugged pad leaves an empty name in the list.
        EngineHost.SetJoystickNames("");
        EngineHost.Step();
        Assert.Equal("Gamepad : Disonnected!", dialog.gamepad_status.text);
        Assert.False(PlayerControlsSwitch.isGamePadStatus);
        dialog.gamepadOKbtn();
        EngineHost.Step();
        Assert.Equal("Demo", Application.loadedLevelName);
    }

    [Fact]
    public void G11_MenuRequestsTheInterstitialOnStartAndShowsItTwoSecondsAfterAButton()
    {
        StartMenu();
        // InterstitialAd.Shows counts across the scene reload. The first Play shows nothing at 1.9
        // s and one ad by 2.1 s, and the reloaded menu loads a new ad so the second Play brings
        // the count to 2.
        Harness.One<MainMenu>().BtnController("Play");
        EngineHost.Run(1.9f);
        Assert.Equal(0, InterstitialAd.Shows);
        EngineHost.Run(0.2f);
        Assert.Equal(1, InterstitialAd.Shows);

        // Back in the menu, a new interstitial loads for the next button.
        Application.LoadLevel(Scenes.Menu);
        EngineHost.Step();
        Harness.One<MainMenu>().BtnController("Play");
        EngineHost.Run(2.1f);
        Assert.Equal(2, InterstitialAd.Shows);
    }

    [Fact]
    public void G11_AShowAskedBeforeTheLoadWaitsForItUnlessHidden()
    {
        Harness.Start();
        AdMobCustom admob = null;
        EngineHost.Build(() => admob = Scenes.Obj("Admob").AddComponent<AdMobCustom>());
        admob.LoadAdmobIntertitialAd();
        // A show asked for before the load finishes waits one step and then shows once. A later
        // call adds no show while showAdmobInterstitial stays true.
        admob.ShowInterstitial();
        Assert.Equal(0, InterstitialAd.Shows);
        EngineHost.Step();
        Assert.Equal(1, InterstitialAd.Shows);
        admob.ShowInterstitial();
        Assert.Equal(1, InterstitialAd.Shows);
        Assert.True(admob.showAdmobInterstitial);

        Harness.Start();
        EngineHost.Build(() => admob = Scenes.Obj("Admob").AddComponent<AdMobCustom>());
        admob.LoadAdmobIntertitialAd();
        admob.ShowInterstitial();
        // Hiding before the load completes drops the pending show. A later ShowInterstitial then
        // shows at once because the ad is loaded.
        admob.HideInterstitial();
        EngineHost.Step();
        Assert.Equal(0, InterstitialAd.Shows);
        admob.ShowInterstitial();
        Assert.Equal(1, InterstitialAd.Shows);
    }
}
