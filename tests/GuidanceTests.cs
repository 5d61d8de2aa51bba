/*
 * Walks the player through level scenes and the demo to check guidance: arrows switched per
 * checkpoint, door and lift timelines, the rescue sequence, mission texts and objects kept across
 * scenes. StartLevel disables the horde so a route can be walked, and WalkTo teleports onto a
 * checkpoint trigger and steps. Shown relies on GameObject.Find returning only active objects, so
 * hidden and destroyed objects read alike. Timed checks use EngineHost.Run with durations chosen
 * on either side of each expected change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuidanceTests
{
    /// <summary>A level without its zombie horde, so the player can walk the route.</summary>
    static GameObject StartLevel(int scene)
    {
        Harness.Start(scene);
        Harness.One<LevelControl>().zombiesObject.SetActive(false);
        EngineHost.Step();
        return GameObject.Find("Player");
    }

    /// <summary>Walks the player onto a checkpoint; the plain physics reports the collision.</summary>
    static void WalkTo(GameObject player, string checkpoint)
    {
        player.transform.position = GameObject.Find(checkpoint).transform.position;
        EngineHost.Step();
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void G12_Level1ArrowsFollowTheCheckpointsEachOnce()
    {
        var player = StartLevel(Scenes.Level1);
        Assert.True(GameObject.Find("elevatorDoors_wing_A1").GetComponent<Animator>().enabled);
        // Each checkpoint hides the arrow behind and shows the next; the used checkpoint is then
        // removed, as the null lookup after the next one shows.
        WalkTo(player, "roomenterancecheckpoint");
        Assert.False(Shown("RoomEnterance"));
        Assert.True(Shown("CorridorEnterance") && Shown("CorridorToToilets"));
        WalkTo(player, "toiletsenterancecheckpoint");
        Assert.False(Shown("CorridorEnterance"));
        Assert.Null(GameObject.Find("roomenterancecheckpoint"));
        WalkTo(player, "toiletsescapecheckpoint");
        Assert.False(Shown("CorridorToToilets"));
        Assert.True(Shown("ToiletsToCorridor") && Shown("CorridorToliftSideEntrance"));
        WalkTo(player, "corridortoliftcheckpoint");
        Assert.False(Shown("ToiletsToCorridor") || Shown("ToiletsDoorToCorridor"));
        Assert.True(Shown("CorridorToliftSideEntrance"));

        // Coming back over an old checkpoint changes nothing: it is gone.
        player.transform.position = new Vector3(0, 0, -5);
        // The arrow stays hidden after the step back, and the whole route has logged no errors.
        EngineHost.Step();
        Assert.False(Shown("CorridorEnterance"));
        Assert.Empty(Harness.Errors());
    }

    [Fact]
    public void G12_Level3CiviliansAreRescuedAfterThreeCivilianZombieKills()
    {
        var player = StartLevel(Scenes.Level3);
        WalkTo(player, "corridortotoiletscheckpoint");
        Assert.False(Shown("LiftToCorridorSideEntrance"));
        WalkTo(player, "toiletsescapecheckpoint");
        // After the toilets escape, the door's animator runs, the door is no longer static and the
        // zombie layer shows.
        var door = GameObject.Find("CorridorDoor");
        Assert.True(door.GetComponent<Animator>().enabled);
        Assert.False(door.isStatic);
        Assert.True(Shown("zombieLayer2"));
        WalkTo(player, "corridorenterancecheckpoint");
        Assert.Equal("corridorDoorAnimation", door.GetComponent<Animator>().playedState);
        Assert.True(door.GetComponent<Animator>().GetBool("isDoorClose"));
        WalkTo(player, "room1enterancecheckpoint");
        Assert.True(Shown("civiliansAttackZombies"));
        Assert.True(Shown("helpSnd"));

        // The help call repeats: 0.65 s on, 1.75 s off.
        EngineHost.Run(0.7f);
        Assert.False(Shown("helpSnd"));
        EngineHost.Run(1.75f);
        Assert.True(Shown("helpSnd"));

        // The civilian zombies attack when the player comes near; the player stands still meanwhile.
        player.transform.position = new Vector3(28, 0, 30);
        EngineHost.SetAxis("Vertical", 1);
        // Vertical held at 1 shows the hold: inputY stays 0 while the attack runs.
        EngineHost.Run(0.1f);
        Assert.True(ZombieAI.iscivilianzombieAttackStart);
        Assert.Equal(0, player.GetComponent<FPSRigidBodyWalker>().inputY);
        // The sorted list is fixed with ToList before shooting, nearest first, with a step after
        // each head shot.
        foreach (var zombie in Object.FindObjectsOfType<CharacterDamage>().Where(d => d.iscivilianZombies)
                     .OrderBy(d => Vector3.Distance(d.transform.position, player.transform.position)).ToList())
        {
            Harness.ShootHead(zombie.gameObject);
            EngineHost.Step();
        }
        // Three civilian-zombie kills release the level: once Vertical is let go and one step
        // passes, the doors are open and the arrow has moved on.
        Assert.Equal(3, CharacterDamage.civilianzombiescounter);
        EngineHost.SetAxis("Vertical", 0);
        EngineHost.Step();
        Assert.True(GameObject.Find("doors_open2").GetComponent<Animator>().GetBool("isdooropen"));
        Assert.True(GameObject.Find("doors_open3").GetComponent<Animator>().GetBool("isDoor3Open"));
        Assert.True(Shown("CorridorToRoom2Enterance"));
        Assert.False(Shown("Room1ToCorridorEnterance"));
        // From here, by 1.3 s the civilians appear and the help call stops, and by 2.3 s the
        // thank-you plays. By 4.3 s the attack flag is off and auto-walk is on, so the next step
        // sets inputY to 1 with Vertical at 0.
        EngineHost.Run(1.3f);
        Assert.True(Shown("civilians"));
        Assert.False(Shown("helpSnd"));
        EngineHost.Run(1);
        Assert.True(Shown("thankYouSnd"));
        EngineHost.Run(2);
        Assert.False(Shown("helpSnd"));
        Assert.False(ZombieAI.iscivilianzombieAttackStart);
        Assert.True(joystickControls.isWalkStatus);
        EngineHost.Step();
        Assert.Equal(1, player.GetComponent<FPSRigidBodyWalker>().inputY);

        // The rescued civilian runs to the player, then idles.
        var civilian = GameObject.Find("civilian");
        Assert.Equal("run", civilian.GetComponent<Animation>().playing);
        EngineHost.Run(20);
        Assert.Equal("idle", civilian.GetComponent<Animation>().playing);
    }

    [Fact]
    public void G12_HelpCallsStopWithoutSoundEffectsOrOnceTheCiviliansAreOut()
    {
        var player = StartLevel(Scenes.Level3);
        // With sound effects at 0, 3 s pass, more than one 2.4 s cycle, without the help call
        // showing.
        MyAudioSettings.soundEffects = 0;
        WalkTo(player, "room1enterancecheckpoint");
        Assert.True(Shown("civiliansAttackZombies"));
        EngineHost.Run(3);
        Assert.False(Shown("helpSnd"));
    }

    [Fact]
    public void G12_Level5LiftRideTimeline()
    {
        var player = StartLevel(Scenes.Level5);
        var lift = GameObject.Find("LiftAnim");
        var doorA = GameObject.Find("elevatorDoors_wing_A1").GetComponent<Animator>();
        Assert.False(lift.GetComponent<liftController>().enabled);
        Assert.True(Shown("elevator2ndfloor") && !Shown("elevatorGfloor"));
        Assert.True(doorA.GetBool("isDoorClose"));

        WalkTo(player, "CorridorToRoomcheckpoint");
        Assert.True(GameObject.Find("doors_C_wing_L1").GetComponent<Animator>().GetBool("isDoorClose"));
        Assert.True(Shown("HallToLiftEnterance"));
        // The lift collider opens the doors and plays one bell; stepping inside closes them again.
        WalkTo(player, "liftCollider");
        Assert.False(doorA.GetBool("isDoorClose"));
        var bell = player.GetComponent<AudioSource>();
        Assert.Single(bell.oneShots);
        WalkTo(player, "liftEnterenceCollider");
        Assert.True(doorA.GetBool("isDoorClose"));
        // About 3 s after the doors close, the lift's script takes over from its Animator.
        EngineHost.Run(3.05f);
        Assert.True(lift.GetComponent<liftController>().enabled);
        Assert.False(lift.GetComponent<Animator>().enabled);
        float height = lift.transform.position.y;
        // The first-floor indicator changes between 16.95 s and 17.15 s after the doors close,
        // while the lift is already lower.
        EngineHost.Run(13.9f);
        Assert.True(lift.transform.position.y < height);
        Assert.False(Shown("elevator1stfloor"));
        EngineHost.Run(0.2f);
        Assert.True(Shown("elevator1stfloor") && !Shown("elevator2ndfloor"));
        // 14 s later the ground floor is reached: doors open, script off, a second bell, and the
        // height no longer changes.
        EngineHost.Run(14);
        Assert.False(doorA.GetBool("isDoorClose"));
        Assert.False(lift.GetComponent<liftController>().enabled);
        Assert.True(Shown("zombiesLayer2") && Shown("elevatorGfloor") && !Shown("elevator1stfloor"));
        Assert.Equal(2, bell.oneShots.Count);
        height = lift.transform.position.y;
        EngineHost.Run(1);
        Assert.Equal(height, lift.transform.position.y);
    }

    [Fact]
    public void G12_WeaponSearchMissionMessagesAndJerk()
    {
        Harness.StartWithSaved(Scenes.Level1, ("Tutorial", 1));
        var level = Harness.One<LevelControl>();
        level.zombiesObject.SetActive(false);
        EngineHost.Step();
        var panel = GameObject.Find("WeaponSearch").transform.GetChild(0).gameObject;
        // The weapon-search panel appears between 2.4 s and 2.55 s; closing it resumes the game.
        EngineHost.Run(2.4f);
        Assert.False(panel.activeSelf);
        EngineHost.Run(0.15f);
        Assert.True(panel.activeSelf);
        GameObject.Find("WeaponSearch").GetComponent<ForceSearch>().ShowWeaponSearch_Clicked();
        Assert.False(panel.activeSelf);
        Assert.Equal(GameStatus.Resume, level.gameStatus);

        // The mission message's clip steps its texts and shakes the camera with its stamp.
        var message = level.MissionResponse.transform.GetChild(0).GetComponent<Text>();
        var camera = GameObject.FindWithTag("TargetCamera").transform;
        // From the button press, "Well Done!" shows by 0.3 s and "Mission Complete!" by 1.5 s with
        // the camera tilted. By 2.7 s the text is empty and the camera is back at identity.
        level.GetComponent<GUIButtonEvents>().NextLevelButtonPressed();
        EngineHost.Run(0.3f);
        Assert.Equal("Well Done!", message.text);
        EngineHost.Run(1.2f);
        Assert.Equal("Mission Complete!", message.text);
        Assert.NotEqual(0, camera.localRotation.z, 3);
        EngineHost.Run(1.2f);
        Assert.Equal("", message.text);
        Assert.Equal(Quaternion.identity, camera.rotation);
        // AddJerk alone, without the clip, also tilts the camera within one step.
        camera.GetComponent<jerk>().AddJerk();
        EngineHost.Step();
        Assert.NotEqual(0, camera.localRotation.z, 3);

        Harness.Start(Scenes.Level1);
        EngineHost.Step();
        message = LevelControl.instance.MissionResponse.transform.GetChild(0).GetComponent<Text>();
        // A failed status runs the same timing with the failure texts.
        LevelControl.instance.GameStatusChange(GameStatus.Failed);
        EngineHost.Run(0.3f);
        Assert.Equal("You Died!", message.text);
        EngineHost.Run(1.2f);
        Assert.Equal("Mission Failed!", message.text);
    }

    [Fact]
    public void G12_TouchingAWallStopsTheHeadBob()
    {
        var player = StartLevel(Scenes.Level1);
        // Against the wall at x 7.5 both bobs switch off, and back at the origin the vertical bob
        // is on again.
        player.transform.position = new Vector3(7.5f, 0, 0);
        EngineHost.Step();
        Assert.False(player.GetComponent<VerticalBob>().enabled);
        Assert.False(player.GetComponent<HorizontalBob>().enabled);
        player.transform.position = Vector3.zero;
        EngineHost.Step();
        Assert.True(player.GetComponent<VerticalBob>().enabled);
    }

    [Fact]
    public void G13_LevelBehavioursBlinkFollowLookAndKeepTheFarPlane()
    {
        Harness.Start(Scenes.Level1);
        var player = GameObject.Find("Player");
        var arrow = GameObject.Find("RoomEnterance").transform;
        // The arrow's scale follows the sine of game time plus 0.5; with the clock at 0.5 s that
        // is about 0.98.
        EngineHost.Run(0.5f);
        Assert.Equal(Mathf.Sin(Time.time) + 0.5f, arrow.localScale.x, 3);

        var rig = GameObject.Find("CameraRig").transform;
        rig.rotation = Quaternion.Euler(0, 90, 0);
        player.transform.position = new Vector3(0, 0, 3);
        // Within 3 s the canvas has followed the player to z 3 and turned more than 10 degrees
        // towards the rig's 90 degree yaw.
        EngineHost.Run(3);
        var canvas = GameObject.Find("Canvas").transform;
        Assert.Equal(3, canvas.position.z, 1);
        Assert.True(canvas.eulerAngles.y > 10);

        var bar = GameObject.Find("guiBar").transform;
        // The bar counts as facing the camera when its forward points at the camera within 1
        // degree; after it is moved, one step re-aims it.
        bool FacesTheCamera() => Quaternion.Angle(bar.rotation, Quaternion.LookRotation(Camera.main.transform.position - bar.position)) < 1;
        Assert.True(FacesTheCamera());
        bar.localPosition = new Vector3(1, 1.5f, 2);
        EngineHost.Step();
        Assert.True(FacesTheCamera());
        var shadow = GameObject.Find("Shadow");
        // The shadow keeps its parent's x, and the main camera's far plane stays at 755.
        Assert.Equal(shadow.transform.parent.position.x, shadow.transform.position.x, 3);
        Assert.Equal(755, Camera.main.farClipPlane);
    }

    [Fact]
    public void G13_DemoCountsStepsFromAccelerationAtAnyFrameLengthAndCountsDown()
    {
        // Each sample is held 0.2 s; the counts are the same at 60 and at 25 frames a second.
        foreach (float frame in new[] { 1 / 60f, 1 / 25f })
        {
            Harness.Start(Scenes.Demo);
            var text = GameObject.Find("steps").GetComponent<Text>();
            var gyroSteps = Harness.One<gyro>();
            void Feed(params float[] samples)
            {
                foreach (float y in samples)
                {
                    EngineHost.SetAcceleration(new Vector3(0, y, 0));
                    EngineHost.Run(0.2f, frame);
                }
            }
            // The step count is the second space-separated word of the label.
            int Steps() => int.Parse(text.text.Split(' ')[1]);
            // At rest the slow average follows gravity at 0.2 a second of game time, and has
            // settled after 30 s.
            Feed(Enumerable.Repeat(1f, 25).ToArray());
            // 25 samples of 0.2 s are 5 s; at 0.2 a second the average reaches 1 - e^(-0.2·5) = 1
            // - e^-1 ≈ 0.632 of the held 1.
            Assert.Equal(1 - System.Math.Exp(-1), gyroSteps.avgAcc, 2);
            // 125 more samples bring the total to 30 s, where 1 - e^-6 ≈ 0.998.
            Feed(Enumerable.Repeat(1f, 125).ToArray());
            int before = Steps(), gyroBefore = gyroSteps.steps;
            // A light step passes the gyro's lower threshold alone, a firm one both.
            Feed(1.3f, 1, 1, 2.4f, 1, 1);
            Assert.Equal(before + 1, Steps());
            Assert.Equal(gyroBefore + 2, gyroSteps.steps);

            // Small wobbles count nothing.
            Feed(1, 1.05f, 1, 1.05f, 1);
            Assert.Equal(before + 1, Steps());
            Assert.Equal(gyroBefore + 2, gyroSteps.steps);
        }
        // Within 31 more seconds after the last demo run, the countdown has ended and the
        // game-over flag is saved as 1.
        EngineHost.Run(31);
        Assert.Equal(1, PlayerPrefs.GetInt("isGameOver"));
    }

    [Fact]
    public void G13_DontDestroyOnloadKeepsTheSplashObjectInTheMenuAndALevel()
    {
        Harness.Start(Scenes.Splash);
        // After 2.5 s the splash has loaded the menu. The kept object survives that load and a
        // later level load, while the splash and menu managers do not.
        EngineHost.Run(2.5f);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("KeptAcrossScenes"));
        Assert.Null(GameObject.Find("SplashManager"));
        Application.LoadLevel(Scenes.Level1);
        EngineHost.Step();
        Assert.Equal("level1New", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("KeptAcrossScenes"));
        Assert.NotNull(GameObject.Find("Admob"));
        Assert.Null(GameObject.Find("MenuEvents"));
    }
}
