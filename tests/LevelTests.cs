/*
 * Drives whole levels frame by frame through EngineHost and checks what the player would see and
 * what gets saved: the timer and objectives, cash and cleared-level counts, zombie hits, deaths
 * and respawns, player death, pausing and scene changes. Each test starts a fresh run with
 * Harness.Start or StartWithSaved, so PlayerPrefs and the static game flags begin from known
 * values. The tests share this global engine state, and Harness turns off xUnit parallelization
 * for that reason. Input reaches the game the way it normally would: ApplyDamage messages, shots,
 * key presses, joystick names and button handlers. Step and Run move time forward to the moments
 * being checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>Loads a level as the menu does; levelTime shortens its countdown before Start.</summary>
    static LevelControl StartLevel(int scene = Scenes.Level1, float levelTime = 120, bool zombies = true)
    {
        Harness.Start(scene);
        var level = Harness.One<LevelControl>();
        // Set after the scene loads but before the first Step, so the level's startup reads the
        // shortened time. The later-level clear test uses 1 s to reach its timeout quickly.
        level.LevelTime = levelTime;
        // Disabling the Zombies parent keeps every zombie from acting, so timer and cash checks
        // are not disturbed by attacks or kills. The failed test turns it back on through
        // level.zombiesObject.
        if (!zombies)
            GameObject.Find("Zombies").SetActive(false);
        EngineHost.Step();
        return level;
    }

    /// <summary>
    /// The countdown text is the Text on the slider's first child. Tests compare it as mm:ss.
    /// </summary>
    static string Timer(LevelControl level) => level.timerSliderObj.transform.GetChild(0).GetComponent<Text>().text;
    /// <summary>
    /// Reads the first three Text children under the dialog's first child. The clear and failed
    /// tests expect two counters and a cash line there, e.g. "x\t2", "x\t1", "$1050".
    /// </summary>
    static string[] DialogTexts(GameObject dialog) => Enumerable.Range(0, 3).Select(i => dialog.transform.GetChild(0).GetChild(i).GetComponent<Text>().text).ToArray();
    static GameObject Zombie(int i) => GameObject.Find("Zombie" + i);
    /// <summary>
    /// Sends ApplyDamage from the given object up through its parents, as a hit on that part would.
    /// DontRequireReceiver keeps a part with no handler from raising an error.
    /// </summary>
    static void Shoot(GameObject part, float damage = 60) => part.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
    /// <summary>
    /// Unlike Shoot, this goes through Program.ShootAt at head height, so it can be scored as a
    /// headshot.
    /// </summary>
    static void ShootHead(GameObject zombie) => Harness.ShootHead(zombie);

    [Fact]
    public void G1_LevelStartsPlayingWithTheObjectiveAndCountsDownInMinutesAndSeconds()
    {
        var level = StartLevel(zombies: false);
        Assert.Equal(GameStatus.Playing, level.gameStatus);
        // Loading Level1 stores 1 under Levelnum. The Level5 test expects 5.
        Assert.Equal(1, PlayerPrefs.GetInt("Levelnum"));
        Assert.True(level.missionObjectives[0].activeSelf);
        // The second objective panel is still on at 1.9 s and off by 2.1 s.
        EngineHost.Run(1.9f);
        Assert.True(level.missionObjectives[1].activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(level.missionObjectives[1].activeSelf);
        EngineHost.Run(42.8f);
        // About 1.9 + 0.2 + 42.8 = 44.9 s of play after the start step leave about 75.1 s of 120.
        // That shows as 01:15, and the slider holds the remaining fraction, 75.1 / 120 ≈ 0.626.
        Assert.Equal("01:15", Timer(level));
        Assert.InRange(level.timerSliderObj.GetComponent<Slider>().value, 0.62f, 0.63f);
        Assert.True(level.guiBar.activeSelf);

        // Switching weapons needs more than one owned, checked once a second.
        var canSwitch = typeof(LevelControl).GetField("canSwitch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // canSwitch is private, so it is read by reflection. Once the weapon in slot 2 is marked
        // as not owned, it turns false within the one-second check.
        Assert.True((bool)canSwitch.GetValue(level));
        level.playerWeapons.weaponOrder[2].GetComponent<WeaponBehavior>().haveWeapon = false;
        EngineHost.Run(1);
        Assert.False((bool)canSwitch.GetValue(level));
    }

    [Fact]
    public void G1_TimeOutClearsSavesCashOnceAndGoesThroughTheAdSceneToTheNextLevel()
    {
        // A device that already has 500 cash and 3 cleared levels.
        Harness.StartWithSaved(Scenes.Level1, ("GameCash", 500), ("LevelsCleared", 3));
        var level = Harness.One<LevelControl>();
        level.LevelTime = 10;
        EngineHost.Step();
        Shoot(Zombie(0));
        Shoot(Zombie(0));
        ShootHead(Zombie(1));
        // The 10 s countdown ends inside this Run, which moves the level to Clear.
        EngineHost.Run(10);
        Assert.Equal(GameStatus.Clear, level.gameStatus);
        Assert.Equal("00:00", Timer(level));
        // 2050 = the saved 500 + the 1000 clear award + 30 + 2 × 10 earned from the hits and kills
        // above.
        Assert.Equal(500 + 1000 + 30 + 2 * 10, PlayerPrefs.GetInt("GameCash"));
        // Clearing level 1 leaves a saved count of 3 as it is.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsCleared"));
        EngineHost.Run(3.2f);
        Assert.True(level.clearDialog.activeSelf);
        // 1050 is this level's earnings without the saved 500.
        Assert.Equal(new[] { "x\t2", "x\t1", "$1050" }, DialogTexts(level.clearDialog));
        // Still 1550 after the dialog, so the cash is written only once.
        Assert.Equal(1550, PlayerPrefs.GetInt("GameCash"));
        EngineHost.Run(3.5f);
        // The loading text appears about 6.7 s after clear. The ad scene loads 2 s later, and the
        // next level 2.1 s after that.
        Assert.True(level.LoadingNextLevelText[0].activeSelf);
        EngineHost.Run(2);
        Assert.Equal("AdScene", Application.loadedLevelName);
        EngineHost.Run(2.1f);
        Assert.Equal("level2new", Application.loadedLevelName);

        // A new run sees what was saved.
        Harness.Start(-1, keepPrefs: true);
        Assert.Equal(1550, PlayerPrefs.GetInt("GameCash"));
    }

    [Fact]
    public void G1_CashIsSavedOnlyOnceALevel()
    {
        var level = StartLevel(zombies: false);
        // Next Level clears and pays 1000. Forcing Failed afterwards must neither pay again nor
        // start a second fade.
        level.GetComponent<GUIButtonEvents>().NextLevelButtonPressed();
        Assert.Equal(1000, PlayerPrefs.GetInt("GameCash"));
        level.GameStatusChange(GameStatus.Failed);
        Assert.Equal(1000, PlayerPrefs.GetInt("GameCash"));
        Assert.Single(level.fadingObject.GetComponent<LevelLoadFade>().fades);
    }

    [Fact]
    public void G1_ClearInALaterLevelWaitsForItsDialogAndRaisesLevelsCleared()
    {
        var level = StartLevel(Scenes.Level1 + 1, levelTime: 1, zombies: false);
        // After the 1 s timeout, a later level stays in Playing while it waits, and nothing is
        // saved yet.
        EngineHost.Run(1.1f);
        Assert.Equal(GameStatus.Playing, level.gameStatus);
        Assert.False(PlayerPrefs.HasKey("GameCash"));
        // Three seconds later it becomes Clear and pays the 1000. LevelsCleared is raised to 2 for
        // clearing level 2.
        EngineHost.Run(3);
        Assert.Equal(GameStatus.Clear, level.gameStatus);
        Assert.Equal(1000, PlayerPrefs.GetInt("GameCash"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsCleared"));
        EngineHost.Run(3.2f);
        Assert.True(level.clearDialog.activeSelf);
        EngineHost.Run(5.5f);
        EngineHost.Run(2.1f);
        Assert.Equal("level3new", Application.loadedLevelName);
    }

    [Fact]
    public void G1_FailedPaysKillsOnlyAndRestartsTheSameLevel()
    {
        var level = StartLevel(Scenes.Level5, zombies: false);
        Assert.Equal(5, PlayerPrefs.GetInt("Levelnum"));
        // Turns the zombies back on after StartLevel disabled them, so only the two body hits
        // below can earn cash.
        level.zombiesObject.SetActive(true);
        Shoot(Zombie(0));
        Shoot(Zombie(0));
        level.GameStatusChange(GameStatus.Failed);
        // Failing pays only the kill, 10, with no clear award, and leaves LevelsCleared unset.
        Assert.Equal(10, PlayerPrefs.GetInt("GameCash"));
        Assert.False(PlayerPrefs.HasKey("LevelsCleared"));
        EngineHost.Run(3.2f);
        Assert.True(level.failedDialog.activeSelf);
        Assert.Equal(new[] { "x\t1", "x\t0", "$10" }, DialogTexts(level.failedDialog));
        EngineHost.Run(3.5f);
        // After failing, the restart text leads through AdScene back into the same level.
        Assert.True(level.restartingLevelTxt[1].activeSelf);
        EngineHost.Run(2);
        Assert.Equal("AdScene", Application.loadedLevelName);
        EngineHost.Run(2.1f);
        Assert.Equal("level5new", Application.loadedLevelName);
    }

    [Fact]
    public void G1_MenuButtonLoadsTheMenuOnItsHomeWindow()
    {
        // The device has isgamepadstatus saved as 1 before the level loads.
        Harness.StartWithSaved(Scenes.Level1, ("isgamepadstatus", 1));
        var level = Harness.One<LevelControl>();
        EngineHost.Step();
        // The pause slider shows and the banner hides at once. The menu scene follows within 0.1
        // s.
        level.MenuButton_Click(false);
        Assert.True(level.levelSliderObjPause.activeSelf);
        Assert.False(AdsManager.Instance.BannerShown);
        EngineHost.Run(0.1f);
        Assert.Equal("menu", Application.loadedLevelName);
        var menu = Harness.One<MenuGUIEvents>();
        // No MenuWindow key is left behind, and the menu's home panel is the one active.
        Assert.False(PlayerPrefs.HasKey("MenuWindow"));
        Assert.True(menu.menu.activeSelf);
        Assert.True(AdsManager.Instance.BannerShown);
    }

    [Fact]
    public void G2_KillGoalCountsKillsAgainstItsLimitWithoutEndingTheLevel()
    {
        Harness.Start(Scenes.Level2);
        var scores = Harness.One<GameScores>();
        EngineHost.Step();
        // Level2's goal reads kills against a limit of 10. One 200-damage kill moves it to 1 / 10
        // while play goes on.
        Assert.Equal("0 / 10 Kills", scores.KillStatus[0].text);
        Shoot(Zombie(0), 200);
        EngineHost.Step();
        Assert.Equal("1 / 10 Kills", scores.KillStatus[0].text);
        Assert.Equal(GameStatus.Playing, LevelControl.instance.gameStatus);
    }

    [Fact]
    public void G2_HeadshotGoalWithItsWeaponClearsTheLevelAndOtherWeaponsScoreNothing()
    {
        Harness.Start(Scenes.LastLevel);
        var scores = Harness.One<GameScores>();
        EngineHost.Step();
        Assert.Equal("0 / 3 Headshots (Sniper)", scores.KillStatus[0].text);
        // A headshot with the starting weapon scores neither a headshot nor a kill in this goal.
        ShootHead(Zombie(0));
        Assert.Equal(0, scores.headshots);
        Assert.Equal(0, scores.kills);
        var weapons = GameObject.Find("FPS Weapons").GetComponent<PlayerWeapons>();
        // SelectWeapon is a coroutine, so it is started on the weapons component. Slot 3 is the
        // weapon this goal counts.
        weapons.StartCoroutine(weapons.SelectWeapon(3));
        ShootHead(Zombie(1));
        ShootHead(Zombie(2));
        Assert.Equal(GameStatus.Playing, LevelControl.instance.gameStatus);
        ShootHead(Zombie(3));
        Assert.Equal(3, scores.headshots);
        Assert.Equal(3, scores.kills);
        // The third counted headshot meets the goal. The zombies are switched off at once, and
        // Clear follows within 3.1 s.
        Assert.False(LevelControl.instance.zombiesObject.activeSelf);
        EngineHost.Run(3.1f);
        Assert.Equal(GameStatus.Clear, LevelControl.instance.gameStatus);
    }

    [Fact]
    public void G3_BodyHitReactsThenTheKillScoresDissolvesAndHides()
    {
        StartLevel();
        var zombie = Zombie(0);
        var damage = zombie.GetComponent<CharacterDamage>();
        var animator = zombie.GetComponent<Animator>();
        var ai = zombie.GetComponent<ZombieAI>();
        // A 40-damage body hit does not kill. It sets Hit to 0.3 and pauses the AI, which resumes
        // about a second later with Hit back at 0.1.
        Shoot(zombie, 40);
        Assert.Equal(0.3f, animator.GetFloat("Hit"));
        Assert.False(ai.amIActive);
        EngineHost.Run(1.05f);
        Assert.True(ai.amIActive);
        Assert.Equal(0.1f, animator.GetFloat("Hit"));

        Shoot(zombie, 40);
        ShootHead(zombie);
        var deadAt = zombie.transform.position;
        Assert.Equal(0.3f, animator.GetFloat("HeadshotDeath"));
        // The first kill raises the static death counter from the -1 Harness sets to 0 and shows a
        // single +30 score text.
        Assert.Equal(0, CharacterDamage.counterzombieDeath);
        Assert.Equal(new[] { "+30" }, GameObject.FindObjectsOfType<Text>().Where(t => t.name == "scoreText").Select(t => t.text));
        Shoot(zombie, 40);
        // Hitting the dead zombie again does not add a second kill.
        ShootHead(zombie);
        Assert.Equal(1, LevelControl.instance.GetComponent<GameScores>().kills);
        EngineHost.Step();
        // The corpse loses its collider on the next frame and leaves a blood decal.
        Assert.False(zombie.GetComponent<CapsuleCollider>().enabled);
        Assert.NotNull(GameObject.Find("BloodDecal(Clone)"));
        EngineHost.Run(2);
        // The body hit's pending recovery does not set the dead zombie chasing.
        Assert.Equal(deadAt, zombie.transform.position);
        // The dissolve value falls below 0.65 as the body fades.
        Assert.True(zombie.transform.GetChild(1).GetComponent<Renderer>().material.GetFloat("_DissolvePower") < 0.65f);
        // Steps at most 360 frames, stopping as soon as the zombie is hidden.
        for (int frame = 0; frame < 60 * 6 && zombie.activeSelf; frame++)
            EngineHost.Step();
        Assert.False(zombie.activeSelf);
        // Unity's == treats destroyed objects as null, so this shows the zombie was only
        // deactivated, not destroyed.
        Assert.True(zombie != null);
    }

    [Fact]
    public void G3_BodyKillShowsTenAndSetsDeath()
    {
        StartLevel();
        var zombie = Zombie(1);
        // 150 body damage kills outright. The kill sets Death and shows +10, and that text is gone
        // within 1.3 s.
        Shoot(zombie, 150);
        Assert.Equal(0.3f, zombie.GetComponent<Animator>().GetFloat("Death"));
        Assert.Equal("+10", GameObject.FindObjectsOfType<Text>().Single(t => t.name == "scoreText").text);
        EngineHost.Run(1.3f);
        Assert.DoesNotContain(GameObject.FindObjectsOfType<Text>(), t => t.name == "scoreText");
    }

    [Fact]
    public void G4_ZombiesChaseInRangeAttackAndDamageThePlayerTheCrawlerByItsClip()
    {
        Harness.Start(Scenes.Level4);
        var level = Harness.One<LevelControl>();
        GameObject zombie = Zombie(0), crawler = Zombie(1);
        var start = zombie.transform.position;
        EngineHost.Run(1);
        // Within a second the walker has moved over 0.9 units and sets Walk, while the crawler
        // sets Crawl.
        Assert.True(Vector3.Distance(zombie.transform.position, start) > 0.9f);
        Assert.Equal(0.3f, zombie.GetComponent<Animator>().GetFloat("Walk"));
        Assert.Equal(0.3f, crawler.GetComponent<Animator>().GetFloat("Crawl"));
        // By 12 s both attack and are still chasing. The player has taken damage and its rigidbody
        // is fully frozen.
        EngineHost.Run(11);
        foreach (var attacker in new[] { zombie, crawler })
        {
            Assert.Equal(0.3f, attacker.GetComponent<Animator>().GetFloat("Attack"));
            Assert.True(attacker.GetComponent<ZombieAI>().isChasing());
        }
        Assert.True(level.fpsp.hitPoints < 100);
        Assert.Equal(RigidbodyConstraints.FreezeAll, level.fpsp.GetComponent<Rigidbody>().constraints);

        // The crawler's attack clip calls crawlerzombieattack, which lets its damage in 3.5 s later.
        var crawlerDamage = typeof(ZombieAI).GetField("iscrawlerzombieattack", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // The field is private, so it is read by reflection.
        Assert.True((bool)crawlerDamage.GetValue(crawler.GetComponent<ZombieAI>()));

        // A deactivated zombie stands still, far from the player.
        var ai = zombie.GetComponent<ZombieAI>();
        zombie.transform.position = new Vector3(0, 0, 40);
        ai.Deactivate();
        EngineHost.Run(2);
        // A deactivated zombie keeps its position to 3 decimals for 2 s. After Activate it closes
        // in within 1 s.
        Assert.Equal(40, zombie.transform.position.z, 3);
        ai.Activate();
        EngineHost.Run(1);
        Assert.True(zombie.transform.position.z < 39.5f);
    }

    [Fact]
    public void G4_GroundLayingAndDeadBodyZombiesWakeWhenThePlayerComesNear()
    {
        Harness.Start(Scenes.Level4);
        GameObject laying = Zombie(2), deadBody = Zombie(3);
        EngineHost.Run(1);
        // Far from the player, the laying zombie stays put with its animator off, and the
        // dead-body zombie keeps its Rigidbody.
        Assert.False(laying.GetComponent<Animator>().enabled);
        Assert.Equal(12, laying.transform.position.z, 3);
        Assert.NotNull(deadBody.GetComponent<Rigidbody>());
        // Moving the player to (4, 0, 8) brings it within range, so the next frame wakes both. The
        // dead body's Rigidbody is removed.
        GameObject.Find("Player").transform.position = new Vector3(4, 0, 8);
        EngineHost.Step();
        Assert.True(laying.GetComponent<Animator>().enabled);
        Assert.True(laying.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
        Assert.Null(deadBody.GetComponent<Rigidbody>());
        EngineHost.Run(1);
        Assert.True(laying.transform.position.z < 11.5f && deadBody.transform.position.z < 11.5f);
    }

    [Fact]
    public void G5_ControlUnitTopsTheHordeUpWakesReservesAndBringsKilledZombiesBack()
    {
        Harness.Start(Scenes.Level1);
        // The first child of zombiesObject is a reserve that starts inactive.
        var reserve = Harness.One<LevelControl>().zombiesObject.transform.GetChild(0).gameObject;
        var reserveAI = reserve.GetComponent<ZombieAI>();
        Assert.False(reserve.activeSelf);

        // Topped up through Reset: it fades in ghostly and frozen, then idles out of the player's range.
        EngineHost.Step();
        Assert.True(reserve.activeSelf);
        Assert.Equal(0f, reserve.GetComponent<Animator>().speed);
        EngineHost.Run(0.2f);
        // Within 0.2 s the reserve is at full health with dissolve 0.65. It is animating, walking
        // idle at Walk 0.1, and active but not chasing.
        Assert.Equal(100, reserve.GetComponent<CharacterDamage>().hitPoints);
        Assert.Equal(0.65f, reserve.GetComponent<CharacterDamage>().dissolveAmount);
        Assert.Equal(1f, reserve.GetComponent<Animator>().speed);
        Assert.Equal(0.1f, reserve.GetComponent<Animator>().GetFloat("Walk"));
        Assert.True(reserveAI.amIActive);
        Assert.False(reserveAI.isChasing());

        // Two killed hide once dissolved; then fewer than three chase, so the unit wakes the
        // reserves and brings the killed back: reset, faded in, hittable again.
        var damage = Zombie(0).GetComponent<CharacterDamage>();
        var deadBody = Zombie(0).GetComponent<hideDeadBody>().deadbody;
        // Two 200-damage kills. The first zombie's dead-body object is hidden after one frame.
        Shoot(Zombie(0), 200);
        Shoot(Zombie(1), 200);
        EngineHost.Step();
        Assert.False(deadBody.activeSelf);
        // With fewer than three chasing, the reserve is given activation distance 500 and chases.
        // The killed zombie returns reset and active.
        EngineHost.Run(8.5f);
        Assert.Equal(500, reserveAI.activationDistance);
        Assert.True(reserveAI.isChasing());
        Assert.True(damage.gameObject.activeSelf);
        Assert.Equal(100, damage.hitPoints);
        Assert.Equal(0.65f, damage.dissolveAmount);
        Assert.True(damage.GetComponent<ZombieAI>().amIActive);
        // Killing the returned zombie raises kills to 3, counting both earlier kills.
        ShootHead(damage.gameObject);
        Assert.Equal(3, LevelControl.instance.GetComponent<GameScores>().kills);
        Assert.Empty(Harness.Errors());

        LevelControl.instance.GameStatusChange(GameStatus.Failed);
        EngineHost.Step();
        // GameObject.Find returns only active objects, so null means the Zombies parent is
        // inactive or gone after failure.
        Assert.Null(GameObject.Find("Zombies"));
    }

    [Fact]
    public void G5_ZombiesActivationReleasesTheZombieOfTheKillCount()
    {
        Harness.Start(Scenes.Level2);
        var waiting = Harness.One<ZombiesActivation>().zombiesToBeActivated;
        EngineHost.Run(0.1f);
        Assert.DoesNotContain(waiting, w => w.activeSelf);
        Shoot(Zombie(0), 200);
        EngineHost.Step();
        // One kill releases only the first waiting zombie.
        Assert.True(waiting[0].activeSelf);
        Assert.False(waiting[1].activeSelf);
    }

    [Fact]
    public void G6_PlayerKilledByZombiesEndsInFailedAndTheDeathCamera()
    {
        var level = StartLevel(Scenes.Level2);
        var health = level.GetComponent<PlayerGUIControls>();
        // Steps at most 3600 frames until the zombies kill the player.
        for (int frame = 0; frame < 60 * 60 && level.gameStatus != GameStatus.Failed; frame++)
            EngineHost.Step();
        Assert.Equal(0, level.fpsp.hitPoints);
        Assert.Equal(GameStatus.Failed, level.gameStatus);
        // Death starts the camera animation and motion blur. It also empties the health slider and
        // disables the health GUI.
        Assert.True(level.camObject.GetComponent<Animator>().enabled);
        Assert.True(Camera.main.GetComponent<MotionBlur>().enabled);
        Assert.Equal(0, health.health[0].value);
        Assert.False(health.enabled);

        // About 2 s later the blur is intensified and the camera animation stops, while the status
        // stays Failed.
        EngineHost.Run(2.1f);
        Assert.True(Camera.main.GetComponent<MotionBlur>().extraBlur);
        Assert.False(level.camObject.GetComponent<Animator>().enabled);
        Assert.Equal(GameStatus.Failed, level.gameStatus);
    }

    [Fact]
    public void G6_InfiniteHealthRefillsEverySecond()
    {
        var level = StartLevel(zombies: false);
        level.fpsp.ApplyDamage(30);
        EngineHost.Run(1.05f);
        // Infinite health restores 200 within about a second of taking 30 damage.
        Assert.Equal(200, level.fpsp.hitPoints);
    }

    [Fact]
    public void G7_EscapePausesAndResumesButNotFromClear()
    {
        var level = StartLevel(zombies: false);
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(GameStatus.Pause, level.gameStatus);
        Assert.True(level.pauseDialog.activeSelf);
        // Pausing nearly stops time, stops the music and shows both ads. It also hides the walk
        // button and freezes the timer text for the 2 s run.
        Assert.True(Time.timeScale < 0.1f);
        Assert.False(music.isPlaying);
        Assert.True(AdsManager.Instance.BannerShown);
        Assert.True(AdsManager.Instance.LargeNativeShown);
        Assert.False(level.GetComponent<GUIButtonEvents>().playerUIwalkBtn.activeSelf);
        string timer = Timer(level);
        EngineHost.Run(2);
        Assert.Equal(timer, Timer(level));

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        // A second Escape resumes at time scale 1, restarts the music, hides the banner and shows
        // the play dialog.
        Assert.Equal(GameStatus.Resume, level.gameStatus);
        Assert.Equal(1, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.False(AdsManager.Instance.BannerShown);
        Assert.True(level.playDialog.activeSelf);

        level.GameStatusChange(GameStatus.Objective);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        // Escape is ignored in Objective and in Clear.
        Assert.Equal(GameStatus.Objective, level.gameStatus);
        level.GetComponent<GUIButtonEvents>().NextLevelButtonPressed();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(GameStatus.Clear, level.gameStatus);
    }

    [Fact]
    public void G7_RestartReloadsTheLevelAndAGamepadHidesTheWalkButton()
    {
        var level = StartLevel(zombies: false);
        var buttons = level.GetComponent<GUIButtonEvents>();
        // With a joystick connected and gamepad play chosen, GamePadActive is saved as 1 and the
        // walk button hides.
        PlayerPrefs.SetInt("playwithgamepad", 1);
        EngineHost.SetJoystickNames("Pad");
        EngineHost.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("GamePadActive"));
        Assert.False(buttons.playerUIwalkBtn.activeSelf);
        // An empty joystick name turns gamepad play off and touch control on, and the walk button
        // returns.
        EngineHost.SetJoystickNames("");
        EngineHost.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("playwithgamepad"));
        Assert.Equal(1, PlayerPrefs.GetInt("touchControl"));
        Assert.True(buttons.playerUIwalkBtn.activeSelf);

        // Restart sets the Restart status and shows the loading slider.
        buttons.RestartButtonPressed();
        Assert.Equal(GameStatus.Restart, level.gameStatus);
        Assert.True(level.levelSliderObj.activeSelf);
        EngineHost.Run(0.1f);
        // Within 0.1 s the scene reloads, destroying the old LevelControl, which Unity then
        // compares equal to null.
        Assert.True(level == null);
        Assert.Equal("level1New", Application.loadedLevelName);
    }
}
