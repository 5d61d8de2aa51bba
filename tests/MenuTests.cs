using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashLoadsTheMenuAfterTwoSeconds()
    {
        Harness.Start(Scenes.Splash);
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
        EngineHost.Step();
        var menu = Harness.One<MenuGUIEvents>();
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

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

        Harness.One<MenuGUIEvents>().backgroundSoundButton_Click();
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
    }
}
