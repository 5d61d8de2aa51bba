/*
 * Drives the SDK's Unity wrapper through a scripted engine host and checks what reaches the native
 * layer and which callbacks come back. Each test resets the run with StartAndroid, which also
 * clears the SDK's static fields by reflection, so no earlier test's instance, game thread or
 * event handlers carry over. Most native answers are queued and delivered only on the next
 * EngineHost.Step. The tests therefore assert that a value is still unset, step, then assert that
 * it arrived. InitAndLoad chains the usual init-then-load sequence for the ad tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Britenia;
using Britenia.AdObjects;
using Britenia.Utilities;
using UnityEngine;
using Xunit;
using Native = co.britenia.sdk;

public class BriteniaTests
{
    static BriteniaTests()
    {
        // The SDK reads the platform once, when it is first touched, as on a device.
        EngineHost.Reset(RuntimePlatform.Android);
        // Forcing the static constructor here fixes when the platform is read: while the host
        // reports Android, rather than in whichever test first touches BriteniaSDK.
        RuntimeHelpers.RunClassConstructor(typeof(BriteniaSDK).TypeHandle);
    }

    /// <summary>A new run on the Android stand-in with two eye cameras; the SDK's statics start empty.</summary>
    static Camera[] StartAndroid()
    {
        Harness.Start(platform: RuntimePlatform.Android);
        // Nulling the event fields drops handlers added by earlier tests, which would otherwise
        // still run and write to their own closed-over locals.
        foreach (var name in new[] { "<Ads>k__BackingField", "<Analytics>k__BackingField", "_gameThread", "OnInitSuccess", "OnInitFailure" })
            typeof(BriteniaSDK).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // The activity type is looked up by name in the SDK's assembly, and its cached activity is
        // cleared so it does not carry into this run.
        typeof(BriteniaSDK).Assembly.GetType("Britenia.BriteniaActivity").GetField("_currentActivity", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        var eyes = new List<Camera>();
        // The eye cameras are made inside Build so they are in the scene before the test begins;
        // B3 expects a fade on each, and B7 fades the first.
        EngineHost.Build(() =>
        {
            foreach (var eye in new[] { "LeftEye", "RightEye" })
                eyes.Add(Scenes.Obj(eye).AddComponent<Camera>());
        });
        return eyes.ToArray();
    }

    static Ads InitAndLoad(string placement = "level-end")
    {
        // Each Step delivers the answer queued by the call before it: first init success, which
        // creates Ads, then ad ready.
        BriteniaSDK.Init("Game-ID");
        EngineHost.Step();
        BriteniaSDK.Ads.LoadAd(placement);
        EngineHost.Step();
        return BriteniaSDK.Ads;
    }

    [Fact]
    public void B1_InitReachesNativeLowercasedAndSucceedsOnTheGameThread()
    {
        StartAndroid();
        bool succeeded = false;
        BriteniaSDK.OnInitSuccess += () => succeeded = true;
        // Init hands the ID to native lowercased, but success is not raised inside Init; it waits
        // for the game thread's next step.
        BriteniaSDK.Init("My-Game-ID");
        Assert.Equal("my-game-id", Native.BriteniaSDK.AppId);
        Assert.False(succeeded);
        EngineHost.Step();
        Assert.True(succeeded);
        Assert.True(BriteniaSDK.IsInit);
        Assert.NotNull(BriteniaSDK.Ads);
        Assert.NotNull(BriteniaSDK.Analytics);

        BriteniaSDK.Init("My-Game-ID");
        Assert.True(Harness.Logged("Warning", "SDK already initilized"));
    }

    [Fact]
    public void B1_EmptyAppIdFailsAndOffAndroidNothingHappens()
    {
        StartAndroid();
        string failure = null;
        BriteniaSDK.OnInitFailure += e => failure = e;
        // An empty ID is not rejected inside Init: the failure text arrives on the next step, and
        // Ads stays null.
        BriteniaSDK.Init("");
        Assert.Null(failure);
        EngineHost.Step();
        Assert.Equal("Invalid app ID", failure);
        Assert.False(BriteniaSDK.IsInit);
        Assert.Null(BriteniaSDK.Ads);

        // Off Android, Init creates no SDK GameObject and IsInit stays false, with no step needed.
        Harness.Start(platform: RuntimePlatform.LinuxPlayer);
        BriteniaSDK.Init("My-Game-ID");
        Assert.Null(GameObject.Find("BriteniaSDK"));
        Assert.False(BriteniaSDK.IsInit);
    }

    [Fact]
    public void B2_LoadAdReportsReadyOnTheGameThreadAndWarnsWhenAlreadyReady()
    {
        StartAndroid();
        BriteniaSDK.Init("Game-ID");
        EngineHost.Step();
        var ads = BriteniaSDK.Ads;
        int ready = 0;
        ads.OnAdReady += () => ready++;
        Assert.False(ads.IsAdReady);
        // The ready count stays 0 until the step delivers native's callback; loading again while
        // an ad is ready logs a warning.
        ads.LoadAd("level-end");
        Assert.Equal(0, ready);
        EngineHost.Step();
        Assert.Equal(1, ready);
        Assert.True(ads.IsAdReady);

        ads.LoadAd("level-end");
        Assert.True(Harness.Logged("Warning", "Ad is already ready"));
    }

    [Fact]
    public void B2_NativeErrorReachesOnAdErrorAndLoadBeforeInitWarns()
    {
        StartAndroid();
        BriteniaSDK.Init("Game-ID");
        EngineHost.Step();
        string error = null;
        BriteniaSDK.Ads.OnAdError += e => error = e;
        // An empty placement makes native report an error, which reaches OnAdError on the next
        // step and leaves the ad not ready.
        BriteniaSDK.Ads.LoadAd("");
        EngineHost.Step();
        Assert.Equal("No placement ID", error);
        Assert.False(BriteniaSDK.Ads.IsAdReady);

        // A new run of the device, before its init.
        Harness.Start(platform: RuntimePlatform.Android);
        // Ads still holds the object from the earlier init, because only StartAndroid clears that
        // field; the call reaches LoadAd, which warns because this run has had no init.
        BriteniaSDK.Ads.LoadAd("level-end");
        Assert.True(Harness.Logged("Warning", "You must call init first"));
    }

    [Fact]
    public void B3_StartAdFadesEveryCameraOutShowsTheAdAndFadesBackIn()
    {
        var eyes = StartAndroid();
        var ads = InitAndLoad();
        AdViewResult result = null;
        ads.OnAdComplete += r => result = r;
        // StartAd first puts a ScreenFade on every camera; the ad is shown only when the fade-out
        // ends, after 0.5 s and by 1.1 s, and the mode reaches native as its int value.
        ads.StartAd(EAdDisplayMode.Monoscopic);
        Assert.All(eyes, e => Assert.NotNull(e.GetComponent<ScreenFade>()));
        EngineHost.Run(0.5f);
        Assert.Empty(Native.UnityInterface.ShownModes);
        EngineHost.Run(0.6f);
        Assert.Equal(new[] { (int)EAdDisplayMode.Monoscopic }, Native.UnityInterface.ShownModes);
        Assert.False(ads.IsLeavingForAd);
        Assert.Null(result);
        // Completion is reported after the fade back in; the pause for the ad is not counted as a
        // quit, and the activity object is gone.
        EngineHost.Run(1.1f);
        Assert.True(result.BillableCriteriaMet);
        Assert.Equal(0, Native.UnityInterface.QuitReports);
        Assert.Null(GameObject.Find("BriteniaActivity"));

        ads.StartAd();
        Assert.True(Harness.Logged("Warning", "Ad is not ready for playback"));
    }

    [Fact]
    public void B4_FetchHandsTheCallbackThePlacementsAdsAndAnEmptyArrayForANullList()
    {
        StartAndroid();
        var ads = InitAndLoad("level-end");
        var answers = new List<(Ad[] ads, string placement)>();
        // The two answers may arrive in either order, so each one is picked out below by its
        // placement.
        ads.FetchAds("level-end", (found, placement) => answers.Add((found, placement)));
        ads.FetchAds("menu", (found, placement) => answers.Add((found, placement)));
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(2, answers.Count);
        var menu = answers.Single(a => a.placement == "menu");
        // Native gives no list for the unloaded "menu" placement, yet the callback still gets an
        // empty array rather than null.
        Assert.Empty(menu.ads);
        var levelEnd = answers.Single(a => a.placement == "level-end");
        Assert.Single(levelEnd.ads);
        Assert.NotNull(levelEnd.ads[0]);
    }

    [Fact]
    public void B5_FrameTimesGoToNativeInBatchesOfSixty()
    {
        StartAndroid();
        BriteniaSDK.Init("Game-ID");
        // At 1/60 s a frame, 59/60 s is 59 frames, one short of a batch; the next frame, of 1/30
        // s, completes it and becomes the batch's last entry.
        EngineHost.Run(59 / 60f);
        Assert.Empty(Native.UnityInterface.PerformanceData);
        EngineHost.Step(1 / 30f);
        var batch = Assert.Single(Native.UnityInterface.PerformanceData);
        Assert.Equal(60, batch.Length);
        Assert.Equal(1 / 30f, batch[59], 4);

        // Each batch's array is a JNI local reference, deleted once submitted.
        int references = EngineHost.JavaLocalReferences;
        // Two more seconds are 120 frames: two more batches, three in all, with no local
        // references left behind.
        EngineHost.Run(2);
        Assert.Equal(3, Native.UnityInterface.PerformanceData.Count);
        Assert.Equal(references, EngineHost.JavaLocalReferences);
    }

    [Fact]
    public void B6_APauseThatIsNotAnAdReportsAQuit()
    {
        StartAndroid();
        // A pause before init reports nothing; after init, a pause that is not for an ad counts as
        // exactly one quit.
        EngineHost.PauseApplication(true);
        EngineHost.PauseApplication(false);
        InitAndLoad();
        Assert.Equal(0, Native.UnityInterface.QuitReports);
        EngineHost.PauseApplication(true);
        Assert.Equal(1, Native.UnityInterface.QuitReports);
    }

    [Fact]
    public void B7_AsyncPrefabLoadsInstantiatesCallsBackAndRemovesItsLoader()
    {
        StartAndroid();
        EngineHost.RegisterAsset("Props/Crate", EngineHost.Asset("Crate", p => Scenes.Obj("Lid", p)));
        GameObject made = null;
        // While the asset loads, a PrefabLoader object holds the work. Once the callback has the
        // clone at the given position, with its children, the loader is destroyed.
        AsyncPrefabFromResource.Instantiate("Props/Crate", new Vector3(1, 2, 3), Quaternion.identity, go => made = go);
        Assert.NotNull(GameObject.Find("PrefabLoader"));
        EngineHost.Run(0.1f);
        Assert.Equal("Crate(Clone)", made.name);
        Assert.Equal(new Vector3(1, 2, 3), made.transform.position);
        Assert.Equal("Lid", made.transform.GetChild(0).name);
        Assert.Null(GameObject.Find("PrefabLoader"));
    }

    [Fact]
    public void B7_ScreenFadeRunsOncePerCallAndGameThreadRunsQueuedCommands()
    {
        var eyes = StartAndroid();
        var fade = ScreenFade.GetCameraFadeObjects(eyes[0]);
        Assert.Same(fade, ScreenFade.GetCameraFadeObjects(eyes[0]));
        int outs = 0, ins = 0;
        fade.OnFadeOutFinished += () => outs++;
        fade.FadeOut();
        // A second FadeOut during the first adds no second finish, and a FadeOut when the fade is
        // already out fires nothing more.
        fade.FadeOut();
        EngineHost.Run(1.1f);
        Assert.Equal(1, outs);
        fade.FadeOut();
        EngineHost.Run(1.1f);
        Assert.Equal(1, outs);
        fade.OnFadeInFinished += () => ins++;
        fade.FadeIn();
        EngineHost.Run(1.1f);
        Assert.Equal(1, ins);

        BriteniaSDK.Init("Game-ID");
        var ran = new List<string>();
        // Commands run on the next Step; one that a running command enqueues still runs in that
        // same Step, after the first.
        BriteniaSDK.GetGameThread().Enqueue(() => ran.Add("first"));
        BriteniaSDK.GetGameThread().Enqueue(() => BriteniaSDK.GetGameThread().Enqueue(() => ran.Add("queued by a command")));
        Assert.Empty(ran);
        EngineHost.Step();
        Assert.Equal(new[] { "first", "queued by a command" }, ran);
    }
}
