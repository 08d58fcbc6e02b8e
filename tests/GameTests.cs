// Tests of the game's scripts, each through the scene and the commands of the example.
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Captures everything written to the console, so tests compare printed sounds, links and
    /// Android calls as text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every one.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        // AppSettings fields are static and outlive a test, so each is set back to its type's
        // default: false, 0 or null.
        foreach (var f in typeof(AppSettings).GetFields()) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        // A fresh temporary directory for each test, so the screenshot test finds exactly one PNG.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Start();
    }

    static void Start()
    {
        // Reset clears the scene, pending invokes, coroutines and time, but not AppSettings or
        // ScriptManager. That is what lets a test rebuild and check what survives a restart.
        Engine.Reset();
        Scene.Build();
        Engine.Frame();
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Scene.Command(command);
    }

    static T Get<T>(string name) => Scene.Find(name).GetComponent<T>();

    static bool Active(string name) => Scene.Find(name).activeInHierarchy;

    static Animator Player => AppSettings.PlayerObject.GetComponent<Animator>();

    static string State => Player.GetCurrentAnimatorStateInfo(0).ToString();

    [Fact]
    public void SkinPoolShowsOneSkinWrapsAroundAndRemembersTheChoice()
    {
        // The pool holds copies of the three templates, all with PlayerControllerScript disabled
        // and only the first shown.
        var pool = Get<PlayerSpawnerScript>("PlayerSpawner").pooledObjects;
        Assert.Equal(new[] { "Skin0(Clone)", "Skin1(Clone)", "Skin2(Clone)" }, pool.Select(g => g.name));
        Assert.All(pool, g => Assert.False(g.GetComponent<PlayerControllerScript>().enabled));
        Assert.Same(pool[0], pool.Single(g => g.activeSelf));
        // From skin 0, ShowPrevious wraps round to skin 2, which also becomes PlayerObject and
        // ScriptManager's player controller.
        Do("tap PlayerSpawner ShowPrevious");
        Assert.Same(pool[2], pool.Single(g => g.activeSelf));
        Assert.Same(pool[2], AppSettings.PlayerObject);
        Assert.Same(pool[2].GetComponent<PlayerControllerScript>(), ScriptManager.playerController);
        Do("tap PlayerSpawner ShowNext");
        // ShowNext from skin 2 wraps back to 0.
        Assert.Equal(0, AppSettings.ActualPlayerSkin);
        Do("tap PlayerSpawner SelectSkin 1");
        Assert.Same(pool[1], pool.Single(g => g.activeSelf));
        // After a rebuild, skin 1 is shown again at y -22.18; with IsLevelRestarted set, the next
        // build places it at 55.5 instead.
        Start();
        Assert.Equal("Skin1(Clone)", AppSettings.PlayerObject.name);
        Assert.Equal(-22.18f, AppSettings.PlayerObject.transform.position.y);
        AppSettings.IsLevelRestarted = true;
        Start();
        Assert.Equal(55.5f, AppSettings.PlayerObject.transform.position.y);
    }

    [Fact]
    public void ShownPlayerRunsUpOnlyOnceTheGameHasStarted()
    {
        // Before the game starts, a second of frames leaves the player at -22.18. Once it starts,
        // one second at the speed of 5 set in Scene.Build gives -17.18. The check is to two
        // decimals because 60 float steps of 5/60 drift.
        Do("wait 1");
        Assert.Equal(-22.18f, AppSettings.PlayerObject.transform.position.y);
        Do("set IsGameStarted true", "wait 1");
        Assert.Equal(-17.18f, AppSettings.PlayerObject.transform.position.y, 2);
    }

    [Fact]
    public void EnemyOnTheRightPlaysTheHitWithItsSoundsOnlyWhileRunningAndNotBlinking()
    {
        // The Friend touch must print nothing, since the output check below expects only one hit's
        // two sounds.
        Do("set IsSoundEnabled true", "touch HitRight Friend");
        AppSettings.PlayerObject.GetComponent<Invincibility>().blinking = true;
        Do("touch HitRight Enemy");
        Assert.Equal("PlayerRunAnimation", State);
        AppSettings.PlayerObject.GetComponent<Invincibility>().blinking = false;
        Do("touch HitRight Enemy");
        Assert.Equal("HitRight", State);
        Assert.Equal("play Collision1 pitch 1\nplay CrowdAction pitch 1\n", output.ToString());
        // Already in HitRight, a further hit adds no sound, so the line count stays at two.
        Do("touch HitRight Enemy");
        Assert.Equal(2, output.ToString().Split('\n').Length - 1);
        Do("set IsSoundEnabled false");
        // With sound off, the hit animation still plays but nothing is printed.
        Player.Play("PlayerRunAnimation");
        Do("touch HitRight Enemy");
        Assert.Equal("HitRight", State);
        Assert.Equal(2, output.ToString().Split('\n').Length - 1);
    }

    [Theory]
    [InlineData("PushSpinLeft", "PushLeft", "SpinLeft")]
    [InlineData("PushSpinRight", "PushRight", "SpinRight")]
    public void EnemyOnASidePushesFourTimesInTenAndSpinsOtherwise(string side, string push, string spin)
    {
        Do("set IsSoundEnabled true");
        int pushes = 0;
        for (int i = 0; i < 2000; i++)
        {
            Player.Play("PlayerRunAnimation");
            Do($"touch {side} Enemy");
            Assert.Contains(State, new[] { push, spin });
            pushes += State == push ? 1 : 0;
        }
        Assert.InRange(pushes, 700, 900);
        Assert.StartsWith("play Collision2 pitch 1\nplay CrowdAction pitch 1\n", output.ToString());
        AppSettings.PlayerObject.GetComponent<Invincibility>().blinking = true;
        Player.Play("PlayerRunAnimation");
        Do($"touch {side} Enemy");
        Assert.Equal("PlayerRunAnimation", State);
    }

    [Fact]
    public void TouchdownIsReportedOnceInThreeSeconds()
    {
        Do("touch Skin0(Clone) Enemy");
        Assert.False(AppSettings.ShowTouchdownInfo);
        Do("touch Skin0(Clone) Touchdown");
        Assert.True(AppSettings.ShowTouchdownInfo);
        // 2.9 s after the first report, a touchdown is ignored; at 3.1 s it is reported again.
        Do("set ShowTouchdownInfo false", "wait 2.9", "touch Skin0(Clone) Touchdown");
        Assert.False(AppSettings.ShowTouchdownInfo);
        Do("wait 0.2", "touch Skin0(Clone) Touchdown");
        Assert.True(AppSettings.ShowTouchdownInfo);
    }

    [Fact]
    public void BackgroundsNeverRepeatAndBringTheirWeather()
    {
        var background = Get<RandomSpriteScript>("Background");
        Sprite last = null;
        // The first argument is read before the assignment, so each pick is compared with the
        // previous one.
        for (int i = 0; i < 100; i++) Assert.NotSame(last, last = background.GetRandomSprite());
        // Draws until bg_02 comes up; its Rain shows between 1.9 and 2.1 s later.
        while (background.GetRandomSprite().name != "bg_02") { }
        Do("wait 1.9");
        Assert.False(Active("Rain"));
        Do("wait 0.2");
        Assert.True(Active("Rain"));
        // Going back to the menu sprite switches the rain off at once.
        Assert.Equal("menu", background.GetDefaultSprite().name);
        Assert.False(Active("Rain"));
        while (background.GetRandomSprite().name != "bg_04") { }
        while (background.GetRandomSprite().name != "bg_06") { }
        // After bg_06, a rain shown by hand is gone 2.1 s later and no snow appears.
        Do("show Rain", "wait 2.1");
        Assert.False(Active("Rain") || Active("Snow"));
        // set finds bg_04 among the background's sprites, so GetLastSprite returns that same
        // object and brings snow 2.1 s later.
        Do("set LastLevelBackground bg_04");
        Assert.Same(AppSettings.LastLevelBackground, background.GetLastSprite());
        Do("wait 2.1");
        Assert.True(Active("Snow"));
        Assert.NotSame(background.GetLastSprite(), background.GetLastSprite());
    }

    [Fact]
    public void RetryCheersMoveOnLevelZeroOnly()
    {
        // wait 0.1 is 6 frames. On Level 0 the cheers end at y 53; at Level 4, which the rebuild
        // keeps because Reset leaves AppSettings alone, they stay at 0.
        Do("show RetryCheers", "wait 0.1");
        Assert.Equal(53f, Scene.Find("RetryCheers").transform.position.y);
        Do("set Level 4");
        Start();
        Do("show RetryCheers", "wait 0.1");
        Assert.Equal(0f, Scene.Find("RetryCheers").transform.position.y);
    }

    [Fact]
    public void RemoveAdsButtonShowsRemoveAdsSpritesUnderTwoGames()
    {
        Do("show RemoveAds", "wait 0.1");
        Assert.Equal("removeAds", Get<Image>("RemoveAds").sprite.name);
        Assert.Equal("removeAdsPressed", Get<Button>("RemoveAds").spriteState.pressedSprite.name);
        // With two games played, the next build leaves the sprite empty.
        Do("pref gamesplayed 2");
        Start();
        Do("show RemoveAds", "wait 0.1");
        Assert.Null(Get<Image>("RemoveAds").sprite);
    }

    [Fact]
    public void RestartCountsDownWithRisingBeepsThenSlidesAwayAndHides()
    {
        // Each number is read 0.05 s into its step; with the further 0.617 s, a step lasts 3 + 37
        // = 40 frames, two thirds of a second.
        Do("set IsSoundEnabled true", "show RestartCanvas");
        foreach (var text in new[] { "3", "2", "1", "0" })
        {
            Do("wait 0.05");
            Assert.Equal(text, Get<Text>("Counter").text);
            if (text != "0") Do("wait 0.617");
        }
        // There are three beeps, for 3, 2 and 1, each pitch a quarter higher; none for 0.
        Assert.Equal("play Counter pitch 1.25\nplay Counter pitch 1.5\nplay Counter pitch 1.75\n", output.ToString());
        // Just after 0 the panel is on its way to y 900. 0.4 s later it is there with the canvas
        // still shown, and 0.1 s after that the canvas is hidden.
        Assert.InRange(Scene.Find("RestartPanel").transform.position.y, 1, 899);
        Do("wait 0.4");
        Assert.Equal((900f, true), (Scene.Find("RestartPanel").transform.position.y, Active("RestartCanvas")));
        Do("wait 0.1");
        Assert.False(Active("RestartCanvas"));
        Do("set IsSoundEnabled false");
        Start();
        // With sound off, a whole countdown adds no line to the three printed before.
        Do("show RestartCanvas", "wait 3");
        Assert.Equal(3, output.ToString().Split('\n').Length - 1);
    }

    [Fact]
    public void RestorePopUpShowsAndHides()
    {
        Do("tap Restore ShowPopUp");
        Assert.True(Active("RestorePopUp"));
        Do("tap Restore HidePopUp");
        Assert.False(Active("RestorePopUp"));
    }

    [Fact]
    public void FadeDarkensAndSlowsTimeDuringAStartedGameThenClears()
    {
        var fade = Get<SpriteRenderer>("Fade");
        // Before the game starts, FadeIn leaves the fade clear.
        Do("tap Fade FadeIn", "wait 0.5");
        Assert.Equal(0f, fade.color.a);
        Do("set IsGameStarted true", "wait 0.5");
        // Once started, the fade darkens, time slows to between 0.1 and 0.5, and the camera plays
        // FadeIn and grows from size 5 to 10. wait counts frames, so slowed time makes each frame
        // cover less game time.
        Assert.InRange(fade.color.a, 0.5f, 1f);
        Assert.InRange(Time.timeScale, 0.1f, 0.5f);
        Assert.Equal("FadeIn", Camera.main.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).ToString());
        Assert.Equal(10f, Camera.main.orthographicSize);
        // FadeOut clears the colour, disables the renderer and brings time back to about 1.
        Do("tap Fade FadeOut", "wait 1");
        Assert.Equal(Color.clear, fade.color);
        Assert.False(fade.enabled);
        Assert.InRange(Time.timeScale, 0.95f, 1.05f);
        Do("set IsGameOver true", "tap Fade FadeIn", "wait 0.5");
        Assert.Equal(0f, fade.color.a);
    }

    [Theory]
    [InlineData(7, "7")]
    [InlineData(42, "42")]
    [InlineData(472, "472")]
    public void ScoreShowsTheLevelWithoutLeadingZeros(int level, string shown)
    {
        Do($"set Level {level}", "tap Score UpdateText");
        // Digits are read from Digit3 down, skipping hidden ones: 472 shows 4, 7, 2; 42 hides
        // Digit3; 7 shows only Digit1.
        var digits = new[] { "Digit3", "Digit2", "Digit1" }.Where(Active);
        Assert.Equal(shown, string.Concat(digits.Select(d => Get<Image>(d).sprite.name)));
    }

    [Fact]
    public void ControlSwitchesThePlayerAndTheCameraScripts()
    {
        var scripts = new Behaviour[] { ScriptManager.playerController, Get<CameraFollowScript>("Main Camera"), Get<DebugCamraMove>("Main Camera") };
        Assert.Same(AppSettings.PlayerObject.GetComponent<PlayerControllerScript>(), scripts[0]);
        // ScriptManager names a class, so tap calls its static methods with a null receiver.
        Do("tap ScriptManager TurnOnControl");
        Assert.All(scripts, s => Assert.True(s.enabled));
        Do("tap ScriptManager TurnOffControl");
        Assert.All(scripts, s => Assert.False(s.enabled));
    }

    [Fact]
    public void SetupClampsTheFractionsAndKeepsTheCounts()
    {
        // The four fractions are clamped to 0..1, so -0.5 becomes 0 and 1.5 and 2 become 1, while
        // the counts -4 and 9 pass unchanged.
        var setup = new Setup(-0.5f, 1.5f, 0.25f, 2f, -4, 9);
        Assert.Equal(new[] { 0f, 1f, 0.25f, 1f }, new[] { setup.w1, setup.w2, setup.h1, setup.h2 });
        Assert.Equal((-4, 9), (setup.es, setup.eb));
    }

    [Fact]
    public void SharePanelOffersToRateWhenOnlineAfterFiveGamesUnlessAnswered()
    {
        var online = Get<CheckInternetConnection>("Internet");
        // The score comes from Level. With five games toward rating and a connection, the Android
        // button and the rate pop-up show, but the iOS button does not.
        Do("set Level 12", "pref gamesToRate 5");
        online.internetConnection = true;
        Do("show SharePanel");
        Assert.Equal(12, Get<ShareFaceTweetRate>("SharePanel").score);
        Assert.Equal((true, false, true), (Active("AndroidShare"), Active("IOSShare"), Active("RatePopUp")));
        // Hiding the panel leaves RatePopUp's own active flag as it was, so Active here tells what
        // the last show left set.
        online.internetConnection = false;
        Do("hide SharePanel", "pref gamesToRate 0", "show SharePanel");
        Assert.True(Active("RatePopUp"));
        online.internetConnection = true;
        // Online with no games counted, showing the panel hides the pop-up; a rate of 3 keeps it
        // hidden even at seven games.
        Do("hide SharePanel", "show SharePanel");
        Assert.False(Active("RatePopUp"));
        Do("pref gamesToRate 7", "pref rate 3", "hide SharePanel", "show SharePanel");
        Assert.False(Active("RatePopUp"));
    }

    [Theory]
    [InlineData("Rate", 1, 7)]
    [InlineData("RateLater", 2, 0)]
    [InlineData("NeverRate", 3, 0)]
    public void RateAnswersAreSavedAndSlideThePopUpAway(string answer, int rate, int gamesToRate)
    {
        // Rate stores rate 1 and keeps 7; RateLater and NeverRate store 2 and 3 and set
        // gamesToRate to 0.
        Do("pref gamesToRate 7", "show SharePanel", "tap SharePanel OpenRatePopUp", "wait 0.1", $"tap SharePanel {answer}", "wait 0.3");
        Assert.Equal((rate, gamesToRate), (ObscuredPrefs.GetInt("rate"), ObscuredPrefs.GetInt("gamesToRate")));
        // After an answer the image is off and the pop-up slides toward y 900, arriving by 0.65 s
        // and hiding by 0.75 s.
        Assert.False(Get<Image>("RatePopUp").enabled);
        Assert.InRange(Scene.Find("RatePopUp").transform.position.y, 1, 899);
        Do("wait 0.35");
        Assert.Equal((900f, true), (Scene.Find("RatePopUp").transform.position.y, Active("RatePopUp")));
        Do("wait 0.1");
        Assert.False(Active("RatePopUp"));
        // Reopening shows it only after RateLater, back at y 0 with its image on.
        Do("tap SharePanel OpenRatePopUp");
        Assert.Equal(rate == 2, Active("RatePopUp"));
        Assert.Equal((0f, true), (Scene.Find("RatePopUp").transform.position.y, Get<Image>("RatePopUp").enabled));
    }

    [Fact]
    public void ScreenshotIsSavedAsPngThenSharedThroughTheAndroidChooser()
    {
        Do("set Level 12", "show SharePanel", "tap SharePanel ShareIntentAndroid", "wait 0.2");
        // The read pixels are all zero, but the file must still begin with the PNG signature.
        var png = File.ReadAllBytes(Directory.GetFiles(Application.persistentDataPath, "*.png").Single());
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        Assert.Contains("EXTRA_TEXT, Just scored 12 in", output.ToString());
        // createChooser returns an object named after the call, so startActivity prints it as
        // createChooser.
        Assert.EndsWith("currentActivity.startActivity(createChooser)\n", output.ToString());
    }

    [Theory]
    [InlineData("FacebookButton", "open http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=http%3A%2F%2F", "&description=Just+scored+12+in+")]
    [InlineData("TwitterButton", "open http://twitter.com/intent/tweet?text=Just+scored+12+in+", "lang=en")]
    [InlineData("CherryPickButton", "open https://play.google.com/store/apps/developer?id=", "")]
    public void ShareButtonsOpenTheirAddressATenthOfASecondLater(string button, string address, string part)
    {
        // At 0.05 s, which is 3 frames, nothing has opened; by 0.15 s the address has, with spaces
        // encoded as plus signs.
        Do("set Level 12", "show SharePanel", $"tap SharePanel {button}", "wait 0.05");
        Assert.Equal("", output.ToString());
        Do("wait 0.1");
        Assert.StartsWith(address, output.ToString());
        Assert.Contains(part, output.ToString());
    }

    [Fact]
    public void IOSShareOnlyLogs()
    {
        // Sharing on iOS only prints a log line.
        Do("show SharePanel", "tap SharePanel ShareIntentIOS", "wait 0.2");
        Assert.Equal("Starting share intent IOS button\n", output.ToString());
    }
}
