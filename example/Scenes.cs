// The host's part: the build list and, for each scene, just the objects its scripts look up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene of the build list in code. Register hands every index of Names, together with
/// a builder, to EngineHost.AddScene. Each builder creates the objects and field links that the
/// game scripts look up by name, tag or field. Level1 through LastLevel share BuildLevel, which
/// varies its zombies, limits and guidance by index.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These indices are positions in Names; BuildLevel turns a scene index into levelCount by
    /// subtracting one, so Level1 (2) is level 1 and LastLevel (7) is level 6.
    /// </summary>
    public const int Splash = 0, Menu = 1, Level1 = 2, Level2 = 3, Level3 = 4, Level4 = 5, Level5 = 6, LastLevel = 7, AdScene = 8, Demo = 9;
    public static readonly string[] Names = { "splash", "menu", "level1New", "level2new", "level3new", "level4new", "level5new", "level6new", "AdScene", "Demo" };

    /// <summary>Registers every scene of the build list with the engine.</summary>
    public static void Register()
    {
        EngineHost.AddScene(Splash, Names[Splash], BuildSplash);
        // Wrapped in a lambda because BuildMenu returns its MenuGUIEvents, while the other
        // builders return nothing.
        EngineHost.AddScene(Menu, Names[Menu], () => BuildMenu());
        for (int i = Level1; i <= LastLevel; i++)
        {
            // Copies i so each builder keeps its own level; capturing i itself would give every
            // builder the loop's final value, 8.
            int index = i;
            EngineHost.AddScene(index, Names[index], () => BuildLevel(index));
        }
        EngineHost.AddScene(AdScene, Names[AdScene], BuildAdScene);
        EngineHost.AddScene(Demo, Names[Demo], BuildDemo);
    }

    // ------------------------------------------------------------------ helpers

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        // Parent and tag are set before deactivation, so an object made inactive is already in
        // place when callers add components to it.
        if (parent != null)
            go.transform.parent = parent.transform;
        if (tag != null)
            go.tag = tag;
        // Objects start active, so only active: false changes anything here.
        if (!active)
            go.SetActive(false);
        return go;
    }

    public static Text TextObj(string name, GameObject parent = null, bool active = true) => Obj(name, parent, active).AddComponent<Text>();

    /// <summary>
    /// Adds count child Texts named after the parent, such as eye0Text0 to eye0Text2. Scripts and
    /// Program read them by child index.
    /// </summary>
    static GameObject WithTexts(string name, GameObject parent, int count, bool active = true)
    {
        var go = Obj(name, parent, active);
        for (int i = 0; i < count; i++)
            TextObj(name + "Text" + i, go);
        return go;
    }

    static GameObject Animated(string name, GameObject parent = null)
    {
        var go = Obj(name, parent);
        // Animator added disabled, so objects that are only looked up for their animation stay
        // idle until a script enables it.
        go.AddComponent<Animator>().enabled = false;
        return go;
    }

    /// <summary>
    /// Plays an animation clip's events, as the engine does from the clip: while the object's
    /// Animator (if it has one) is enabled, and the named parameter is on where one is named, the
    /// clip's time runs at the animator's speed and each event's method is sent at its time. A
    /// clip that stops playing starts over; a looping one starts over at its end.
    /// </summary>
    public class ClipEvents : MonoBehaviour
    {
        /// <summary>
        /// The clip length in seconds; it matters only when loop is set.
        /// </summary>
        public float length;
        public bool loop;
        /// <summary>
        /// Name of an Animator float; when set, the clip runs only while that float is at least
        /// 0.2.
        /// </summary>
        public string whileParameter;
        /// <summary>
        /// Each pair is a time in seconds and the method sent to this object when the clip reaches
        /// that time.
        /// </summary>
        public (float time, string method)[] events;
        float _time;

        void Update()
        {
            var animator = GetComponent<Animator>();
            // A disabled Animator, or a named parameter below 0.2, resets the time to 0, so the
            // clip starts over when it runs again.
            if (animator != null && (!animator.enabled || whileParameter != null && animator.GetFloat(whileParameter) < 0.2f))
            {
                _time = 0;
                return;
            }
            float from = _time;
            // Time runs at the Animator's speed, or at speed 1 on an object without one.
            _time += Time.deltaTime * (animator != null ? animator.speed : 1);
            // Events fire when their time falls in (from, _time]. An event at exactly 0 never
            // fires, and events sharing a time fire in the same frame, in array order.
            foreach (var e in events)
                if (e.time > from && e.time <= _time)
                    SendMessage(e.method);
            // Subtracting the length keeps the overshoot: with length 1 and time 1.03, the next
            // loop starts at 0.03. A clip that does not loop keeps counting past its length, so
            // its events fire once per run.
            if (loop && _time >= length)
                _time -= length;
        }
    }

    static ClipEvents Clip(GameObject go, float length, params (float, string)[] events)
    {
        // Added without loop and without a parameter; callers set those on the returned clip.
        var clip = go.AddComponent<ClipEvents>();
        clip.length = length;
        clip.events = events;
        return clip;
    }

    static void Music()
    {
        var music = Obj("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MyAudioSettings>();
        music.AddComponent<PlaySound>();
    }

    // ------------------------------------------------------------------ splash, menu, AdScene, Demo

    static void BuildSplash()
    {
        // The splash's SplashManager is pointed at the menu's scene index.
        Obj("SplashManager").AddComponent<SplashManager>().levelIndex = Menu;
        // Program checks in level 1 that this object still exists.
        Obj("KeptAcrossScenes").AddComponent<DontDestroyOnload>();
    }

    /// <summary>The menu's objects, by the names of MenuGUIEvents' fields.</summary>
    public static MenuGUIEvents BuildMenu()
    {
        Music();
        Obj("Admob").AddComponent<AdMobCustom>();
        Obj("MainMenuScript").AddComponent<MainMenu>();
        Obj("Background").AddComponent<MenuLook>();
        var canvas = Obj("Canvas");
        // Fields are filled in the order below; the dialog objects are children of the canvas or
        // of menu and level, as the scripts expect.
        var ui = Obj("MenuEvents").AddComponent<MenuGUIEvents>();
        ui.menu = Obj("menu", canvas);
        ui.level = Obj("level", canvas);
        // Quit, sound and both gamepad-recommendation dialogs start hidden.
        ui.quit = Obj("quit", canvas, false);
        ui.soundDialog = Obj("soundDialog", canvas, false);
        ui.gamepadRecommendedDialog = Obj("gamepadRecommendedDialog", canvas, false);
        ui.gamepadRecommendedDialog2 = Obj("gamepadRecommendedDialog2", canvas, false);
        ui.levelCash = TextObj("levelCash", ui.menu);
        // Three texts come before objectiveTxt, which is added later as the fourth child. Program
        // reads child 2 as the reward text.
        ui.objectiveDialog = WithTexts("objectiveDialog", ui.level, 3, false);
        ui.levelSliderObj = Obj("levelSliderObj", ui.level, false);
        ui.levelSlider = ui.levelSliderObj.AddComponent<Slider>();
        ui.backButton = Obj("backButton", canvas);
        ui.levelScrollbar = Obj("levelScrollbar", ui.level);
        ui.levelScrollRect = Obj("levelScrollRect", ui.level);
        ui.leveltitle = Obj("leveltitle", ui.level);
        ui.levelselectiontitle = Obj("levelselectiontitle", ui.level);
        // Seven locks, one for each level scene from Level1 to LastLevel.
        ui.levelLocks = new GameObject[7];
        for (int i = 0; i < ui.levelLocks.Length; i++)
            ui.levelLocks[i] = Obj("lock" + (i + 1), ui.levelScrollRect);
        ui.gamepadstatusText = new[] { TextObj("gamepadStatus0", canvas).gameObject, TextObj("gamepadStatus1", canvas).gameObject };
        ui.gamepadOffBtn = Obj("gamepadOffBtn", canvas);
        ui.gamepadOnBtn = Obj("gamepadOnBtn", canvas);
        ui.gamepadOnBtn.AddComponent<Button>();
        ui.gamepadOnGyroBtn = Obj("gamepadOnGyroBtn", canvas);
        ui.gamepadOnGyroBtn.AddComponent<Button>();
        ui.objectiveTxt = TextObj("objectiveTxt", ui.objectiveDialog);
        ui.gamepadTick = Obj("gamepadTick", canvas);
        ui.gamepadGyroTick = Obj("gamepadGyroTick", canvas);
        ui.automatictick = Obj("automatictick", canvas);
        ui.loading = Obj("loading", canvas, false);
        // The tip Text lives inside loading, which is where Program reads the loading text.
        TextObj("tip", ui.loading).gameObject.AddComponent<RandomTips>();
        // The field is named BMGon, while the object is named BGMon.
        ui.BMGon = Obj("BGMon", ui.soundDialog);
        ui.BGMoff = Obj("BGMoff", ui.soundDialog);
        ui.SFXon = Obj("SFXon", ui.soundDialog);
        ui.SFXoff = Obj("SFXoff", ui.soundDialog);
        ui.gamepadDlg = Obj("gamepadDlg", canvas, false);
        // PlayerControlsSwitch sits on the hidden gamepad dialog, with its own status text and
        // connected and disconnected dialogs; the menu is its main menu.
        var controlsSwitch = ui.gamepadDlg.AddComponent<PlayerControlsSwitch>();
        controlsSwitch.gamepad_status = TextObj("gamepad_status", ui.gamepadDlg);
        controlsSwitch.gamepad_dialogueConnected = Obj("gamepad_dialogueConnected", canvas, false);
        controlsSwitch.gamepad_dialogueDisConnected = Obj("gamepad_dialogueDisConnected", canvas, false);
        controlsSwitch.main_menu = ui.menu;
        var status = Obj("GamepadStatus").AddComponent<GamepadStatus>();
        // GamepadStatus shows the connected or the disconnected recommendation dialog over the
        // main menu.
        status.gamepadrecommendeddlgConnected = ui.gamepadRecommendedDialog;
        status.gamepadrecommendeddlgDisConnected = ui.gamepadRecommendedDialog2;
        status.mainMenu = ui.menu;
        return ui;
    }

    static void BuildAdScene()
    {
        var events = Obj("AdSceneEvents");
        // LevelControl is present but disabled; the two-second clip on the same object sends
        // loadLevel at its end, which moves on from the ad scene.
        events.AddComponent<LevelControl>().enabled = false;
        Clip(events, 2, (2f, "loadLevel"));
    }

    /// <summary>The demo walk: the player walks on, facing the target, until skipped.</summary>
    static void BuildDemo()
    {
        Obj("Environment", tag: "hospitalEnv");
        Obj("SkipButton").AddComponent<activeEnv>();
        // The demo player has both walkers. MyFpsWalker turns the camera toward the target at (10,
        // 0, 10).
        var player = Obj("Player", tag: "Player");
        player.AddComponent<FPSRigidBodyWalker>();
        var walker = player.AddComponent<MyFpsWalker>();
        walker.Cam = Obj("Main Camera", player, tag: "MainCamera").transform;
        walker.Cam.gameObject.AddComponent<Camera>();
        walker.target = Obj("Target").transform;
        walker.target.position = new Vector3(10, 0, 10);
        player.AddComponent<gyro>();
        // gsensordetection writes to the steps text, and Gamplay counts down into the time text.
        player.AddComponent<gsensordetection>().text = TextObj("steps");
        Obj("Countdown").AddComponent<Gamplay>().timetxt = TextObj("time");
    }

    // ------------------------------------------------------------------ levels

    /// <summary>What a level's scripts look up; the test and the example reach it through Find.</summary>
    public static void BuildLevel(int index)
    {
        Music();
        Obj("Environment", tag: "hospitalEnv");

        var player = Obj("Player", tag: "Player");
        var fpsp = player.AddComponent<FPSPlayer>();
        var walker = player.AddComponent<FPSRigidBodyWalker>();
        player.AddComponent<VerticalBob>();
        player.AddComponent<HorizontalBob>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>().radius = 1; // a body's height: a zombie's ray half a metre up meets it
        player.AddComponent<CheckHitWall>();
        player.AddComponent<AudioSource>();
        // The camera rig carries the look, gyro and death scripts. Its Animator is disabled, so
        // the "Ended" event at 2 s fires only two seconds after something enables it.
        var camObject = Obj("CameraRig", player, tag: "TargetCamera");
        camObject.AddComponent<SmoothMouseLook>();
        camObject.AddComponent<GyroController>();
        camObject.AddComponent<Animator>().enabled = false;
        Clip(camObject, 2, (2f, "Ended"));
        camObject.AddComponent<jerk>();
        var cam = Obj("Main Camera", camObject, tag: "MainCamera");
        // MotionBlur starts disabled.
        cam.AddComponent<MotionBlur>().enabled = false;
        cam.AddComponent<Camera>();
        cam.AddComponent<LateUpdateCameraFar>();
        var kick = cam.AddComponent<CameraKick>();
        camObject.AddComponent<PlayerDeathAnimation>();
        var weapons = Obj("FPS Weapons", player, tag: "gun");
        var pw = weapons.AddComponent<PlayerWeapons>();
        // Only LastLevel adds the Sniper, so its weaponOrder has four entries instead of three.
        string[] names = index == LastLevel ? new[] { "Pistol", "Knife", "AK-47", "Sniper" } : new[] { "Pistol", "Knife", "AK-47" };
        pw.weaponOrder = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Only the first weapon, the pistol, starts active.
            pw.weaponOrder[i] = Obj(names[i], weapons, i == 0);
            // Every weapon except index 1, the knife, is marked as owned.
            pw.weaponOrder[i].AddComponent<WeaponBehavior>().haveWeapon = i != 1;
        }

        var canvas = Obj("Canvas");
        var controls = Obj("GameControls", tag: "GameControls");
        var lc = controls.AddComponent<LevelControl>();
        var scores = controls.AddComponent<GameScores>();
        var buttons = controls.AddComponent<GUIButtonEvents>();
        var gui = controls.AddComponent<PlayerGUIControls>();
        gui.health = new[] { Obj("health", canvas).AddComponent<Slider>() };
        // The health slider starts full.
        gui.health[0].value = 1;
        lc.vrEvent = Obj("vrEvent");
        // vrEvent starts active and simpleEvent hidden.
        lc.simpleEvent = Obj("simpleEvent", active: false);
        lc.timerSliderObj = Obj("timerSlider", canvas);
        lc.timerSliderObj.AddComponent<Slider>();
        TextObj("timerText", lc.timerSliderObj);
        lc.timerSliderObj1 = Obj("timerSlider1", canvas);
        lc.timerSliderObj1.AddComponent<Slider>();
        TextObj("timerText1", lc.timerSliderObj1);
        // The level-load sliders start hidden, each with a child Slider; the second also has a
        // label child.
        lc.levelSliderObj = Obj("levelSlider", canvas, false);
        Obj("slider", lc.levelSliderObj).AddComponent<Slider>();
        lc.levelSliderObj1 = Obj("levelSlider1", canvas, false);
        Obj("label", lc.levelSliderObj1);
        Obj("slider", lc.levelSliderObj1).AddComponent<Slider>();
        lc.levelSliderObjPause = Obj("levelSliderPause", canvas, false);
        Obj("slider", lc.levelSliderObjPause).AddComponent<Slider>();
        lc.playDialog = Obj("playDialog", canvas);
        lc.pauseDialog = Obj("pauseDialog", canvas, false);
        lc.failedDialog = Obj("failedDialog", canvas, false);
        lc.clearDialog = Obj("clearDialog", canvas, false);
        // The failed and clear dialogs each get eye0 and eye1 groups with three texts, for kills,
        // headshots and cash.
        foreach (var dialog in new[] { lc.failedDialog, lc.clearDialog })
            for (int eye = 0; eye < 2; eye++)
                WithTexts("eye" + eye, dialog, 3);
        lc.playerWeapons = pw;
        lc.missionComplete = new AudioClip { name = "missionComplete" };
        lc.missionFail = new AudioClip { name = "missionFail" };
        lc.fadingObject = Obj("Fade");
        lc.fadingObject.AddComponent<LevelLoadFade>();
        lc.MissionResponse = Obj("MissionResponse", canvas, false);
        // This jerk is on a UI object, so isCamera is off.
        lc.MissionResponse.AddComponent<jerk>().isCamera = false;
        var message = TextObj("message", lc.MissionResponse);
        message.gameObject.AddComponent<AnimationEvent>();
        message.gameObject.AddComponent<Animator>();
        // The message's Animator is left enabled, so the clip runs whenever the object is active.
        // The two events at 1.4 s, WellDoneStart and addJerkToParent, fire in the same frame.
        Clip(message.gameObject, 3, (0.2f, "WellDoneStart"), (1.4f, "WellDoneStart"), (1.4f, "addJerkToParent"), (2.6f, "WellDoneStart"));
        lc.LoadingNextLevelText = new[] { Obj("loadingNext0", canvas, false), Obj("loadingNext1", canvas, false) };
        lc.restartingLevelTxt = new[] { Obj("restarting0", canvas, false), Obj("restarting1", canvas, false) };
        lc.missionObjectives = new[] { Obj("objective0", canvas, false), Obj("objective1", canvas, false) };
        // For example, Level1 (index 2) gives levelCount 1.
        lc.levelCount = index - 1;
        lc.mainCam = kick;
        lc.fpsp = fpsp;
        lc.camObject = camObject;
        lc.canvasGUIbar = Obj("canvasGUIbar", canvas);
        lc.guiBar = Obj("guiBar", canvas, false);
        // The GUI bar sits two units in front of its parent and turns toward the camera.
        lc.guiBar.transform.localPosition = new Vector3(0, 0, 2);
        lc.guiBar.AddComponent<LookAtTarget>().target = cam.transform;
        var follow = canvas.AddComponent<FollowTransformUI>();
        follow.targetTransform = camObject.transform;
        var search = Obj("WeaponSearch", canvas);
        Obj("panel", search, false);
        search.AddComponent<ForceSearch>();
        // A wall eight units to the side, tagged env, gives rays something to hit besides zombies.
        var wall = Obj("Wall", tag: "env");
        wall.transform.position = new Vector3(8, 0, 0);
        wall.AddComponent<BoxCollider>();
        scores.KillStatus = new[] { TextObj("killStatus", canvas) };
        buttons.pauseRect = new[] { new Rect(0.9f, 0, 0.1f, 0.1f), new Rect(0.4f, 0, 0.1f, 0.1f) };
        var stick = Obj("Joystick", canvas);
        lc.joystick = stick;
        Obj("stickBase", stick).AddComponent<SpriteRenderer>();
        Obj("stickKnob", stick).AddComponent<SpriteRenderer>();
        // The joystick drives the player's walker and FPSPlayer through a CNAbstractController on
        // the same object.
        var joystick = stick.AddComponent<JoystickControlsNew>();
        joystick.MovementJoystick = stick.AddComponent<CNAbstractController>();
        joystick.player = walker;
        joystick.fpsPlayerScript = fpsp;
        var controlsSwitch = Obj("ControlsSwitch", canvas).AddComponent<PlayerControlsSwitch>();
        controlsSwitch.main_menu = lc.canvasGUIbar;
        buttons.playerUIwalkBtn = Obj("walkButton", canvas);
        // The walk button's joystickControls pushes this same walker forward.
        buttons.playerUIwalkBtn.AddComponent<joystickControls>().player = walker;

        // Level 1 gives the player infinite health, level 2 sets a ten-kill limit, and the last
        // level sets headshot and gun limits of 3.
        if (index == Level1)
            player.AddComponent<InfiniteHealth>();
        if (index == Level2)
            scores.KillLimit = 10;
        else if (index == LastLevel)
        {
            scores.headshotLimit = 3;
            scores.gunLimit = 3;
        }

        // The horde: two reserve zombies far off and inactive, first in the unit's list, and four near.
        lc.zombiesObject = Obj("Zombies");
        // Six is the total under the unit: two reserve zombies plus four near ones.
        lc.zombiesObject.AddComponent<ZombiesControlUnit>().MinZombiesCount = 6;
        for (int i = 0; i < 2; i++)
            Zombie("ReserveZombie" + i, lc.zombiesObject, new Vector3(-30 + 60 * i, 0, 120), fpsp).SetActive(false);
        var zombies = new ZombieAI[4];
        for (int i = 0; i < 4; i++)
            zombies[i] = Zombie("Zombie" + i, lc.zombiesObject, new Vector3(-6 + 4 * i, 0, 12), fpsp).GetComponent<ZombieAI>();
        if (index == Level4)
        {
            // Level 4 moves the player close to the zombies. Zombie 1 becomes a crawler whose
            // attack event fires halfway through each one-second loop, but only while its Attack
            // float is at least 0.2.
            player.transform.position = new Vector3(3, 0, 5);
            zombies[1].isCrawler = true;
            var attack = Clip(zombies[1].gameObject, 1, (0.5f, "crawlerzombieattack"));
            attack.whileParameter = "Attack";
            attack.loop = true;
            // Zombie 2 lies still, with its Animator and agent off. Zombie 3 is a dead body with a
            // Rigidbody. Both wake only within 5 units.
            zombies[2].isGroundLayingZombie = true;
            zombies[2].GetComponent<Animator>().enabled = false;
            zombies[2].GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            zombies[3].isDeadBodyZombie = true;
            zombies[3].gameObject.AddComponent<Rigidbody>();
            zombies[2].activationDistance = zombies[3].activationDistance = 5;
        }
        if (index == Level2)
        {
            // Each kill releases the waiting zombie of its count: one for each kill of the goal.
            var waves = Obj("ZombieWaves").AddComponent<ZombiesActivation>();
            // With KillLimit 10, ten hidden wave zombies stand at x -9 to 9 in steps of 2, thirty
            // units ahead.
            waves.zombiesToBeActivated = new GameObject[scores.KillLimit];
            for (int i = 0; i < scores.KillLimit; i++)
            {
                waves.zombiesToBeActivated[i] = Zombie("WaveZombie" + i, waves.gameObject, new Vector3(-9 + 2 * i, 0, 30), fpsp);
                waves.zombiesToBeActivated[i].SetActive(false);
            }
        }

        // Only levels 1, 3 and 5 get guidance arrows and route checkpoints.
        if (index == Level1)
            GuidanceLevel1(player);
        else if (index == Level3)
            GuidanceLevel3(player, fpsp);
        else if (index == Level5)
            GuidanceLevel5(player);
    }

    /// <summary>A zombie: body collider on the root, renderers on its children, the head six levels down.</summary>
    public static GameObject Zombie(string name, GameObject parent, Vector3 position, FPSPlayer fpsp, bool civilian = false)
    {
        var zombie = Obj(name, parent, tag: "Zombies");
        zombie.AddComponent<Animator>();
        zombie.AddComponent<AudioSource>();
        zombie.AddComponent<CapsuleCollider>();
        var ai = zombie.AddComponent<ZombieAI>();
        var damage = zombie.AddComponent<CharacterDamage>();
        ai.fpsp = damage.fpsp = fpsp;
        // The zombie stops its NavMeshAgent one unit from its target.
        ai.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1;
        ai.iscivilianzombie = damage.iscivilianZombies = civilian;
        // ZombieAI and CharacterDamage share the same hidden sound object.
        ai.zombieSnd = damage.zombieSnd = Obj("zombieSnd", zombie, false);
        // ScorePlus is built with a Text child named scoreText; BloodDecal and HeadshotTex are
        // fetched by name alone.
        damage.ScorePlus = EngineHost.Asset("ScorePlus", p => Obj("scoreText", p).AddComponent<Text>());
        damage.bloodOnGround = EngineHost.Asset("BloodDecal");
        Obj("Body", zombie).AddComponent<Renderer>();
        var bone = zombie;
        // Hips through HeadRoot form a chain, so Head ends up six levels below the root.
        foreach (var b in new[] { "Hips", "Spine", "Chest", "Neck", "HeadRoot" })
            bone = Obj(b, bone);
        var head = Obj("Head", bone);
        // 1.6 above the root, the height ShootAt aims at for a headshot.
        head.transform.localPosition = new Vector3(0, 1.6f, 0);
        head.AddComponent<BoxCollider>().radius = 0.25f;
        head.AddComponent<HeadShot>().headshotTex = EngineHost.Asset("HeadshotTex");
        // hideDeadBody and the shadow pointer are given the dead-body child, the zombie's own
        // transform and the player's transform.
        var hide = zombie.AddComponent<hideDeadBody>();
        hide.deadbody = Obj("DeadBody", zombie);
        var shadow = Obj("Shadow", zombie).AddComponent<pointTheTargetForShadow>();
        shadow.zombiePosition = zombie.transform;
        shadow.shadowRotation = fpsp.transform;
        zombie.transform.position = position; // its parts move with it: the head 1.6 above its root
        return zombie;
    }

    public static GameObject Checkpoint(string name, Vector3 position)
    {
        // Checkpoints are found by their names, and each has a BoxCollider at its position.
        var checkpoint = Obj(name);
        checkpoint.transform.position = position;
        checkpoint.AddComponent<BoxCollider>();
        return checkpoint;
    }

    static void GuidanceLevel1(GameObject player)
    {
        // Level 1's elevator door wings exist only to be found, with their Animators off.
        Animated("elevatorDoors_wing_A1");
        Animated("elevatorDoors_wing_B1");
        var g = player.AddComponent<GuidelinesArrowsHandling>();
        var arrows = Obj("Arrows");
        g.RoomEnteranceIndicationArrows = Obj("RoomEnterance", arrows);
        g.RoomEnteranceIndicationArrows.AddComponent<Blink>();
        g.CorridorEnteranceIndicationArrows = Obj("CorridorEnterance", arrows, false);
        g.CorridorToToiletsIndicationArrows = Obj("CorridorToToilets", arrows, false);
        g.ToiletsToCorridorIndicationArrows = Obj("ToiletsToCorridor", arrows, false);
        g.ToiletsDoorToCorridorIndicationArrows = Obj("ToiletsDoorToCorridor", arrows, false);
        g.CorridorToliftSideEntranceArrows = Obj("CorridorToliftSideEntrance", arrows, false);
        // The route's four checkpoints stand five units apart, from z -5 to z -20. Only the
        // room-entrance arrows start shown, and they blink.
        string[] route = { "roomenterancecheckpoint", "toiletsenterancecheckpoint", "toiletsescapecheckpoint", "corridortoliftcheckpoint" };
        for (int i = 0; i < route.Length; i++)
            Checkpoint(route[i], new Vector3(0, 0, -5 - 5 * i));
    }

    static void GuidanceLevel3(GameObject player, FPSPlayer fpsp)
    {
        Animated("doors_open2");
        Animated("doors_open3");
        Animated("elevatorDoors_wing_A1");
        Animated("elevatorDoors_wing_B1");
        var g = player.AddComponent<GuidelinesArrowsHandlinglvl3>();
        var arrows = Obj("Arrows");
        g.LiftToCorridorSideEntranceArrows = Obj("LiftToCorridorSideEntrance", arrows);
        g.CorridorToToiletsEnteranceIndicationArrows = Obj("CorridorToToiletsEnterance", arrows);
        g.ToiletsToCorridorIndicationArrows = Obj("ToiletsToCorridor", arrows, false);
        g.CorridorToNextCorridorIndicationArrows = Obj("CorridorToNextCorridor", arrows, false);
        g.CorridorToRoom1EnteranceIndicationArrows = Obj("CorridorToRoom1Enterance", arrows, false);
        g.Room1ToCorridorEnteranceIndicationArrows = Obj("Room1ToCorridorEnterance", arrows, false);
        g.CorridorToRoom2EnteranceIndicationArrows = Obj("CorridorToRoom2Enterance", arrows, false);
        g.CorridorDoor = Animated("CorridorDoor");
        // The corridor door is marked static.
        g.CorridorDoor.isStatic = true;
        g.zombieLayer2 = Obj("zombieLayer2", active: false);
        // The civilian starts inside a hidden group. It runs toward the player with run and idle
        // clips.
        g.civilians = Obj("civilians", active: false);
        var civilian = Obj("civilian", g.civilians);
        civilian.AddComponent<UnityEngine.AI.NavMeshAgent>();
        civilian.AddComponent<Animation>();
        var walk = civilian.AddComponent<civilianAI>();
        walk.target = player.transform;
        walk.runAnim = new AnimationClip { name = "run" };
        walk.idleAnim = new AnimationClip { name = "idle" };
        g.civiliansAttackZombies = Obj("civiliansAttackZombies", active: false);
        for (int i = 0; i < 3; i++)
            Zombie("CivilianZombie" + i, g.civiliansAttackZombies, new Vector3(30 + 2 * i, 0, 30), fpsp, true).GetComponent<ZombieAI>().activationDistance = 5;
        // The help and thank-you sound objects start hidden.
        g.helpSndObject = Obj("helpSnd", active: false);
        g.tySndObject = Obj("thankYouSnd", active: false);
        string[] route = { "corridortotoiletscheckpoint", "toiletsescapecheckpoint", "corridorenterancecheckpoint", "room1enterancecheckpoint" };
        for (int i = 0; i < route.Length; i++)
            Checkpoint(route[i], new Vector3(0, 0, -5 - 5 * i));
    }

    static void GuidanceLevel5(GameObject player)
    {
        Animated("elevatorDoors_wing_A1");
        Animated("elevatorDoors_wing_B1");
        var lift = Animated("LiftAnim");
        // The lift starts eight units up and carries the liftController that moves it down.
        lift.transform.position = new Vector3(0, 8, -40);
        lift.AddComponent<liftController>();
        Obj("elevator1stfloor");
        Obj("elevator2ndfloor");
        Obj("elevatorGfloor");
        Animated("doors_C_wing_L1");
        Animated("doors_C_wing_R1");
        var g = player.AddComponent<GuidelinesArrowsHandlinglv5>();
        // Level 5's guidance gets a lift bell clip, arrow groups where only the room-entrance
        // arrows start shown, and a hidden second layer of zombies.
        g.liftbell = new AudioClip { name = "liftbell" };
        var arrows = Obj("Arrows");
        g.RoomEnteranceIndicationArrows = Obj("RoomEnterance", arrows);
        g.CorridorEnteranceIndicationArrows = Obj("CorridorEnterance", arrows, false);
        g.CorridorToNextCorridorIndicationArrows = Obj("CorridorToNextCorridor", arrows, false);
        g.CorridorToHallIndicationArrows = Obj("CorridorToHall", arrows, false);
        g.HallToLiftEnteranceIndicationArrows = Obj("HallToLiftEnterance", arrows, false);
        g.zombiesLayer2 = Obj("zombiesLayer2", active: false);
        // Three route checkpoints at z -5, -10 and -15, including the two lift colliders.
        string[] route = { "CorridorToRoomcheckpoint", "liftCollider", "liftEnterenceCollider" };
        for (int i = 0; i < route.Length; i++)
            Checkpoint(route[i], new Vector3(0, 0, -5 - 5 * i));
    }
}
