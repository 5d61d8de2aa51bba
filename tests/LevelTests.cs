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
        level.LevelTime = levelTime;
        if (!zombies)
            GameObject.Find("Zombies").SetActive(false);
        EngineHost.Step();
        return level;
    }

    static string Timer(LevelControl level) => level.timerSliderObj.transform.GetChild(0).GetComponent<Text>().text;
    static string[] DialogTexts(GameObject dialog) => Enumerable.Range(0, 3).Select(i => dialog.transform.GetChild(0).GetChild(i).GetComponent<Text>().text).ToArray();
    static GameObject Zombie(int i) => GameObject.Find("Zombie" + i);
    static void Shoot(GameObject part, float damage = 60) => part.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
    static void ShootHead(GameObject zombie) => Shoot(zombie.GetComponentInChildren<BoxCollider>().gameObject);

    [Fact]
    public void G1_LevelStartsPlayingWithTheObjectiveAndCountsDownInMinutesAndSeconds()
    {
        var level = StartLevel(zombies: false);
        Assert.Equal(GameStatus.Playing, level.gameStatus);
        Assert.Equal(1, PlayerPrefs.GetInt("Levelnum"));
        Assert.True(level.missionObjectives[0].activeSelf);
        EngineHost.Run(1.9f);
        Assert.True(level.missionObjectives[1].activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(level.missionObjectives[1].activeSelf);
        EngineHost.Run(42.8f);
        Assert.Equal("01:15", Timer(level));
        Assert.InRange(level.timerSliderObj.GetComponent<Slider>().value, 0.62f, 0.63f);
        Assert.True(level.guiBar.activeSelf);

        // Switching weapons needs more than one owned, checked once a second.
        var canSwitch = typeof(LevelControl).GetField("canSwitch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True((bool)canSwitch.GetValue(level));
        level.playerWeapons.weaponOrder[2].GetComponent<WeaponBehavior>().haveWeapon = false;
        EngineHost.Run(1);
        Assert.False((bool)canSwitch.GetValue(level));
    }

    [Fact]
    public void G1_TimeOutClearsSavesCashOnceAndGoesThroughTheAdSceneToTheNextLevel()
    {
        Harness.StartWithSaved(Scenes.Level1, ("GameCash", 500), ("LevelsCleared", 3));
        var level = Harness.One<LevelControl>();
        level.LevelTime = 10;
        EngineHost.Step();
        Shoot(Zombie(0));
        Shoot(Zombie(0));
        ShootHead(Zombie(1));
        EngineHost.Run(10);
        Assert.Equal(GameStatus.Clear, level.gameStatus);
        Assert.Equal("00:00", Timer(level));
        Assert.Equal(500 + 1000 + 30 + 2 * 10, PlayerPrefs.GetInt("GameCash"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsCleared"));
        EngineHost.Run(3.2f);
        Assert.True(level.clearDialog.activeSelf);
        Assert.Equal(new[] { "x\t2", "x\t1", "$1050" }, DialogTexts(level.clearDialog));
        Assert.Equal(1550, PlayerPrefs.GetInt("GameCash"));
        EngineHost.Run(3.5f);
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
        EngineHost.Run(1.1f);
        Assert.Equal(GameStatus.Playing, level.gameStatus);
        Assert.False(PlayerPrefs.HasKey("GameCash"));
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
        level.zombiesObject.SetActive(true);
        Shoot(Zombie(0));
        Shoot(Zombie(0));
        level.GameStatusChange(GameStatus.Failed);
        Assert.Equal(10, PlayerPrefs.GetInt("GameCash"));
        Assert.False(PlayerPrefs.HasKey("LevelsCleared"));
        EngineHost.Run(3.2f);
        Assert.True(level.failedDialog.activeSelf);
        Assert.Equal(new[] { "x\t1", "x\t0", "$10" }, DialogTexts(level.failedDialog));
        EngineHost.Run(3.5f);
        Assert.True(level.restartingLevelTxt[1].activeSelf);
        EngineHost.Run(2);
        Assert.Equal("AdScene", Application.loadedLevelName);
        EngineHost.Run(2.1f);
        Assert.Equal("level5new", Application.loadedLevelName);
    }

    [Fact]
    public void G1_MenuButtonLoadsTheMenuOnItsHomeWindow()
    {
        Harness.StartWithSaved(Scenes.Level1, ("isgamepadstatus", 1));
        var level = Harness.One<LevelControl>();
        EngineHost.Step();
        level.MenuButton_Click(false);
        Assert.True(level.levelSliderObjPause.activeSelf);
        Assert.False(AdsManager.Instance.BannerShown);
        EngineHost.Run(0.1f);
        Assert.Equal("menu", Application.loadedLevelName);
        var menu = Harness.One<MenuGUIEvents>();
        Assert.False(PlayerPrefs.HasKey("MenuWindow"));
        Assert.True(menu.menu.activeSelf);
        Assert.True(AdsManager.Instance.BannerShown);
    }

    [Fact]
    public void G2_KillGoalCountsOnlyTheRequiredWeapon()
    {
        Harness.Start(Scenes.Level1);
        var scores = Harness.One<GameScores>();
        scores.KillLimit = 3;
        EngineHost.Step();
        Assert.Equal("0 / 3 Kills", scores.KillStatus[0].text);
        scores.gunLimit = 2;
        Shoot(Zombie(0), 200);
        EngineHost.Step();
        Assert.Equal(0, scores.kills);
        Assert.Equal("0 / 3 Kills", scores.KillStatus[0].text);
        var weapons = GameObject.Find("FPS Weapons").GetComponent<PlayerWeapons>();
        weapons.StartCoroutine(weapons.SelectWeapon(2));
        Shoot(Zombie(1), 200);
        EngineHost.Step();
        Assert.Equal("1 / 3 Kills", scores.KillStatus[0].text);
        Assert.Equal(GameStatus.Playing, LevelControl.instance.gameStatus);
    }

    [Fact]
    public void G2_HeadshotGoalWithItsWeaponClearsTheLevel()
    {
        Harness.Start(Scenes.Level1);
        var scores = Harness.One<GameScores>();
        scores.headshotLimit = 2;
        scores.gunLimit = 2;
        EngineHost.Step();
        Assert.Equal("0 / 2 Headshots (AK-47)", scores.KillStatus[0].text);
        ShootHead(Zombie(0));
        Assert.Equal(0, scores.headshots);
        var weapons = GameObject.Find("FPS Weapons").GetComponent<PlayerWeapons>();
        weapons.StartCoroutine(weapons.SelectWeapon(2));
        ShootHead(Zombie(1));
        Assert.Equal(GameStatus.Playing, LevelControl.instance.gameStatus);
        ShootHead(Zombie(2));
        Assert.Equal(GameStatus.Clear, LevelControl.instance.gameStatus);
        Assert.Equal(2, scores.headshots);
    }

    [Fact]
    public void G3_BodyHitReactsThenTheKillScoresDissolvesAndDestroys()
    {
        StartLevel();
        var zombie = Zombie(0);
        var damage = zombie.GetComponent<CharacterDamage>();
        var animator = zombie.GetComponent<Animator>();
        var ai = zombie.GetComponent<ZombieAI>();
        Shoot(zombie, 40);
        Assert.Equal(0.3f, animator.GetFloat("Hit"));
        Assert.False(ai.amIActive);
        EngineHost.Run(1.05f);
        Assert.True(ai.amIActive);
        Assert.Equal(0.1f, animator.GetFloat("Hit"));

        Shoot(zombie, 40);
        ShootHead(zombie);
        Assert.Equal(0.3f, animator.GetFloat("HeadshotDeath"));
        Assert.Equal(0, CharacterDamage.counterzombieDeath);
        Assert.Equal(new[] { "+30" }, GameObject.FindObjectsOfType<Text>().Where(t => t.name == "scoreText").Select(t => t.text));
        Shoot(zombie, 40);
        ShootHead(zombie);
        Assert.Equal(1, LevelControl.instance.GetComponent<GameScores>().kills);
        EngineHost.Step();
        Assert.False(zombie.GetComponent<CapsuleCollider>().enabled);
        Assert.NotNull(GameObject.Find("BloodDecal(Clone)"));
        EngineHost.Run(2);
        Assert.True(zombie.transform.GetChild(1).GetComponent<Renderer>().material.GetFloat("_DissolvePower") < 0.65f);
        EngineHost.Run(6);
        Assert.True(zombie == null);
    }

    [Fact]
    public void G3_BodyKillShowsTenAndSetsDeath()
    {
        StartLevel();
        var zombie = Zombie(1);
        Shoot(zombie, 150);
        Assert.Equal(0.3f, zombie.GetComponent<Animator>().GetFloat("Death"));
        Assert.Equal("+10", GameObject.FindObjectsOfType<Text>().Single(t => t.name == "scoreText").text);
        EngineHost.Run(1.3f);
        Assert.DoesNotContain(GameObject.FindObjectsOfType<Text>(), t => t.name == "scoreText");
    }

    [Fact]
    public void G4_ZombiesChaseInRangeAttackAndDamageThePlayer()
    {
        Harness.Start(Scenes.Level1);
        var level = Harness.One<LevelControl>();
        Zombie(3).GetComponent<ZombieAI>().activationDistance = 5;
        var zombie = Zombie(1);
        var start = zombie.transform.position;
        EngineHost.Run(1);
        Assert.True(Vector3.Distance(zombie.transform.position, start) > 0.9f);
        Assert.Equal(12, Zombie(3).transform.position.z, 3);
        Assert.Equal(0.3f, zombie.GetComponent<Animator>().GetFloat("Walk"));
        EngineHost.Run(12);
        Assert.Equal(0.3f, zombie.GetComponent<Animator>().GetFloat("Attack"));
        Assert.True(zombie.GetComponent<ZombieAI>().isChasing());
        Assert.True(level.fpsp.hitPoints < 100);
        Assert.Equal(RigidbodyConstraints.FreezeAll, level.fpsp.GetComponent<Rigidbody>().constraints);

        // A deactivated zombie stands still, far from the player.
        var ai = Zombie(2).GetComponent<ZombieAI>();
        Zombie(2).transform.position = new Vector3(0, 0, 40);
        ai.Deactivate();
        EngineHost.Run(2);
        Assert.Equal(40, Zombie(2).transform.position.z, 3);
        ai.Activate();
        EngineHost.Run(1);
        Assert.True(Zombie(2).transform.position.z < 39.5f);
    }

    [Fact]
    public void G4_ResetBringsAZombieBackGhostlyAndIdle()
    {
        StartLevel();
        var zombie = Zombie(0);
        var ai = zombie.GetComponent<ZombieAI>();
        var damage = zombie.GetComponent<CharacterDamage>();
        zombie.SetActive(false);
        damage.hitPoints = 0;
        ai.activationDistance = 1;
        ai.Reset();
        Assert.True(zombie.activeSelf);
        Assert.Equal(0f, zombie.GetComponent<Animator>().speed);
        EngineHost.Run(0.2f);
        Assert.Equal(100, damage.hitPoints);
        Assert.Equal(0.65f, damage.dissolveAmount);
        Assert.Equal(1f, zombie.GetComponent<Animator>().speed);
        Assert.Equal(0.1f, zombie.GetComponent<Animator>().GetFloat("Walk"));
        Assert.True(ai.amIActive);
    }

    [Fact]
    public void G5_ControlUnitRefillsInactiveZombiesAndActivatesSome()
    {
        Harness.Start(Scenes.Level1);
        var zombies = Enumerable.Range(0, 4).Select(Zombie).ToArray();
        foreach (var z in zombies)
            z.GetComponent<ZombieAI>().amIActive = false;
        zombies[2].SetActive(false);
        zombies[3].SetActive(false);
        var deadBody = zombies[0].GetComponent<hideDeadBody>().deadbody;
        EngineHost.Step();
        Assert.True(zombies[2].activeSelf && zombies[3].activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(zombies[3].GetComponent<ZombieAI>().amIActive);
        Assert.False(zombies[0].GetComponent<ZombieAI>().amIActive);

        // With two chasing and three wanted, the unit wakes zombies after five seconds.
        EngineHost.Run(4.9f);
        Assert.True(zombies[0].GetComponent<ZombieAI>().amIActive);
        Assert.Equal(500, zombies[1].GetComponent<ZombieAI>().activationDistance);
        Assert.Equal(100, zombies[2].GetComponent<ZombieAI>().activationDistance);

        Shoot(zombies[0], 200);
        EngineHost.Step();
        Assert.False(deadBody.activeSelf);
        LevelControl.instance.GameStatusChange(GameStatus.Failed);
        EngineHost.Step();
        Assert.Null(GameObject.Find("Zombies"));
    }

    [Fact]
    public void G5_ZombiesActivationReleasesTheZombieOfTheKillCount()
    {
        StartLevel(zombies: false).zombiesObject.SetActive(true);
        var waiting = new[] { Scenes.Obj("Wave0", active: false), Scenes.Obj("Wave1", active: false) };
        var activation = Scenes.Obj("Activation").AddComponent<ZombiesActivation>();
        activation.zombiesToBeActivated = waiting;
        EngineHost.Run(0.1f);
        Assert.False(waiting[0].activeSelf);
        Shoot(Zombie(0), 200);
        EngineHost.Step();
        Assert.True(waiting[0].activeSelf);
        Assert.False(waiting[1].activeSelf);
    }

    [Fact]
    public void G6_PlayerKilledByZombiesEndsInFailed()
    {
        var level = StartLevel();
        var health = level.GetComponent<PlayerGUIControls>();
        for (int frame = 0; frame < 60 * 60 && level.gameStatus != GameStatus.Failed; frame++)
            EngineHost.Step();
        Assert.Equal(0, level.fpsp.hitPoints);
        Assert.Equal(GameStatus.Failed, level.gameStatus);
        Assert.True(level.camObject.GetComponent<Animator>().enabled);
        Assert.True(Camera.main.GetComponent<MotionBlur>().enabled);
        Assert.Equal(0, health.health[0].value);
        Assert.False(health.enabled);

        level.camObject.SendMessage("Ended");
        Assert.True(Camera.main.GetComponent<MotionBlur>().extraBlur);
        Assert.False(level.camObject.GetComponent<Animator>().enabled);
        Assert.Equal(GameStatus.Failed, level.gameStatus);
    }

    [Fact]
    public void G6_InfiniteHealthRefillsEverySecond()
    {
        var level = StartLevel(zombies: false);
        Scenes.Obj("Cheat").AddComponent<InfiniteHealth>();
        level.fpsp.ApplyDamage(30);
        EngineHost.Run(1.05f);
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
        Assert.Equal(GameStatus.Resume, level.gameStatus);
        Assert.Equal(1, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.False(AdsManager.Instance.BannerShown);
        Assert.True(level.playDialog.activeSelf);

        level.GameStatusChange(GameStatus.Objective);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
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
        PlayerPrefs.SetInt("playwithgamepad", 1);
        EngineHost.SetJoystickNames("Pad");
        EngineHost.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("GamePadActive"));
        Assert.False(buttons.playerUIwalkBtn.activeSelf);
        EngineHost.SetJoystickNames("");
        EngineHost.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("playwithgamepad"));
        Assert.Equal(1, PlayerPrefs.GetInt("touchControl"));
        Assert.True(buttons.playerUIwalkBtn.activeSelf);

        buttons.RestartButtonPressed();
        Assert.Equal(GameStatus.Restart, level.gameStatus);
        Assert.True(level.levelSliderObj.activeSelf);
        EngineHost.Run(0.1f);
        Assert.True(level == null);
        Assert.Equal("level1New", Application.loadedLevelName);
    }
}
