/*
 * Checks how touch stick, gamepad, auto-walk and the demo's scripted walk feed the player walker's
 * inputX and inputY. StartLevel loads a scene with saved preferences and the zombie horde switched
 * off, then steps once so the level's start-up has run before any input is set.
 */
using UnityEngine;
using Xunit;

public class ControlsTests
{
    static FPSRigidBodyWalker StartLevel(int scene, params (string key, int value)[] saved)
    {
        Harness.StartWithSaved(scene, saved);
        Harness.One<LevelControl>().zombiesObject.SetActive(false);
        EngineHost.Step();
        return GameObject.Find("Player").GetComponent<FPSRigidBodyWalker>();
    }

    [Fact]
    public void G8_TouchStickMovesThePlayerMirroredInSceneTwo()
    {
        var walker = StartLevel(Scenes.Level1 + 1);
        EngineHost.SetAxis("Horizontal", 0.4f);
        EngineHost.SetAxis("Vertical", 0.7f);
        EngineHost.Step();
        Assert.Equal(0.4f, walker.inputX);
        Assert.Equal(0.7f, walker.inputY);
        Assert.True(GameObject.Find("stickKnob").GetComponent<SpriteRenderer>().enabled);

        walker = StartLevel(Scenes.Level1);
        EngineHost.SetAxis("Horizontal", 0.4f);
        EngineHost.Step();
        // In Level1 the stick's horizontal is mirrored: 0.4 becomes -0.4, while the next scene
        // keeps it as it is.
        Assert.Equal(-0.4f, walker.inputX);
    }

    [Fact]
    public void G8_GamepadAxesMoveThePlayerAndTheGyroOptionTurnsTheLook()
    {
        var walker = StartLevel(Scenes.Level1 + 1, ("playwithgamepad", 1));
        EngineHost.SetJoystickNames("Pad");
        EngineHost.Step();
        EngineHost.SetAxis("X axis", 0.5f);
        EngineHost.SetAxis("Y axis", 0.5f);
        EngineHost.SetAxis("Horizontal", 0.9f);
        EngineHost.Step();
        Assert.Equal(0.5f, walker.inputX);
        // With a pad, the X and Y axes drive the walker with Y inverted, and Horizontal's 0.9 is
        // ignored.
        Assert.Equal(-0.5f, walker.inputY);
        EngineHost.SetAxis("X axis", 0.2f);
        EngineHost.SetAxis("3rd axis", 0.3f);
        EngineHost.Step();
        // With the 3rd axis at 0.3 and the X axis at 0.2, the walker takes 0.3.
        Assert.Equal(0.3f, walker.inputX, 4);
        // While the civilian zombies attack, the player is held with a gamepad too.
        ZombieAI.iscivilianzombieAttackStart = true;
        EngineHost.Step();
        Assert.Equal(0, walker.inputX);

        walker = StartLevel(Scenes.Level1 + 1, ("playwithgamepad", 1), ("playwithgamepadandgyro", 1));
        EngineHost.SetJoystickNames("Pad");
        EngineHost.SetAxis("3rd axis", 0.5f);
        EngineHost.SetAxis("4th axis", -0.4f);
        // As in the first half, a step passes before the axes count. With gyro play on, the 3rd
        // and 4th axes turn the look at ten degrees per unit here (0.5 gives 5, -0.4 gives -4),
        // leave inputX at 0 and keep the gyro controller off.
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(5, SmoothMouseLook.instance.xRot);
        Assert.Equal(-4, SmoothMouseLook.instance.yRot);
        Assert.Equal(0, walker.inputX);
        Assert.False(GameObject.Find("CameraRig").GetComponent<GyroController>().enabled);
        EngineHost.SetAxis("3rd axis", 0.05f);
        EngineHost.Step();
        // At 0.05 the turn drops to 0 rather than 0.5, so small stick values are ignored.
        Assert.Equal(0, SmoothMouseLook.instance.xRot);
    }

    [Fact]
    public void G8_StartedWalkKeepsThePlayerWalkingUntilTheLevelTimesOut()
    {
        var walker = StartLevel(Scenes.Level1 + 1);
        // With LevelTime at 2, the walk ends after 2 s, and inputY follows the flag only on the
        // next step.
        LevelControl.instance.LevelTime = 2;
        joystickControls.instance.startWalk();
        EngineHost.Step();
        Assert.Equal(1, walker.inputY);
        EngineHost.Run(2);
        Assert.False(joystickControls.isWalkStatus);
        EngineHost.Step();
        Assert.Equal(0, walker.inputY);
    }

    [Fact]
    public void G8_DemoWalksThePlayerTowardsItsTargetUntilSkipped()
    {
        Harness.Start(Scenes.Demo);
        EngineHost.Step();
        var walker = Harness.One<MyFpsWalker>();
        Assert.Equal(1, walker.player.inputY);
        Assert.Equal(45, walker.Cam.eulerAngles.y, 2);
        walker.walk = false;
        EngineHost.Step();
        Assert.Equal(0, walker.player.inputY);
        // skipDemo removes the hospital scene at once, and the menu loads on the next step.
        Harness.One<activeEnv>().skipDemo();
        Assert.Null(GameObject.FindWithTag("hospitalEnv"));
        EngineHost.Step();
        Assert.Equal("menu", Application.loadedLevelName);
    }
}
