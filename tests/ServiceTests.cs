using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The outside services' jobs (issue 7), each through the start's scenes; code between script steps plays a button's part.
public class ServiceTests
{
    private const string Boot = "wait 3\ntap\nwait 4\n";

    private static CameraRoot Root()
    {
        return GameObject.FindGameObjectWithTag("CameraRoot").GetComponent<CameraRoot>();
    }

    // A new process starts with the notification guard clear; an earlier in-process run may have quit mid-push.
    private static void ClearNotificationGuard()
    {
        typeof(NotificationManager).GetField("_alreadyNotifying", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    [Fact]
    public void ASignedInSaveGoesToTheCloudSlotAndComesBackOnTheNextSignIn()
    {
        GameRun run = new GameRun("{\"BestWave\": 4}").Play(Boot + "call SocialManager.ShowAchievements\ncall SaveManager.SaveRequest\nwait 2\n");
        Assert.Contains("|INT[BotCount:0][StoryProgression:0][ChallengeStar:0][BestWave:4]|", File.ReadAllText(Path.Combine(run.DataPath, "cloud_CosmoSave.bin")));

        File.Delete(Path.Combine(run.DataPath, "playerprefs.json"));
        run.Play("wait 1\ncall SocialManager.ShowAchievements\nwait 1\n");

        Assert.Contains("restore save: Autent OK", run.Output);
        Assert.Equal(4, (int)run.Save()["BestWave"]);
    }

    [Fact]
    public void ASignedOutSaveSendsNothing()
    {
        GameRun run = new GameRun().Play(Boot);

        Assert.Contains("Start push to cloud", run.Output);
        Assert.DoesNotContain("savedGameClient != null", run.Output);
        Assert.False(File.Exists(Path.Combine(run.DataPath, "cloud_CosmoSave.bin")));
    }

    [Theory]
    [InlineData(true, "reward")]
    [InlineData(false, "fail")]
    public void ARewardedVideoAnswersOnALaterFrameAndGivesTheMusicBack(bool completes, string expected)
    {
        string result = null;
        GameRun run = new GameRun().Do(Boot);
        AndroidBridge.RewardedVideoCompletes = completes;
        AdManager.Instance.ShowRewardedVideo(() => result = "reward", () => result = "fail", "Restart");
        Assert.True(FMODUnity.RuntimeManager.GetBus("bus:/MUSIC").Muted);
        Assert.Null(result);

        run.Do("wait 0.1");

        Assert.Equal(expected, result);
        Assert.False(FMODUnity.RuntimeManager.GetBus("bus:/MUSIC").Muted);
        Assert.Contains("com.garbenix.utils.AdUtils.loadRewardVideoAd", AndroidBridge.Calls);
    }

    [Fact]
    public void RestartShowsAnInterstitialOnceRatedAndThePlayTimeIsSpent()
    {
        GameRun run = new GameRun("{\"Rated\": 1}").Do(Boot);
        AdManager.Instance.NextAdDate = DateTime.MinValue;
        AdManager.Instance.OnRunFinished(31);
        Root().GameOverCanvas.gameObject.SetActive(true);
        run.Do("call GameOverView.Restart\nwait 2\nquit");

        Assert.Contains("[unityads] Initialize YOUR_ANDROID_GAME_ID", run.Output);
        int show = run.Output.IndexOf("[unityads] Show video -> Finished");
        Assert.True(show > 0 && show < run.Output.IndexOf("[scene] load Endless"), run.Output);
    }

    [Fact]
    public void PausingSchedulesTheRemindersThroughThePluginAndResumingCancelsThem()
    {
        ClearNotificationGuard();
        GameRun run = new GameRun("{\"lootDaily\": \"" + DateTime.Now.AddHours(5).AddMinutes(1) + "\"}").Do(Boot + "pause on\nwait 0.1");

        Assert.Equal("0:5h:Your daily box is ready|1:48h:Your bot misses you",
            string.Join("|", AndroidBridge.Notifications.ConvertAll(n => n.Id + ":" + n.Delay / 3600 + "h:" + n.Title)));
        Assert.Equal(2, PlayerPrefs.GetInt("notification.last.id"));

        run.Do("pause off");

        Assert.Empty(AndroidBridge.Notifications);
        Assert.Equal(0, PlayerPrefs.GetInt("notification.last.id"));
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(2, false)]
    public void TheGameOverRatePopupOpensTheRateUsSceneOnceTheStoryIsDone(int story, bool shown)
    {
        GameRun run = new GameRun("{\"StoryProgression\": " + story + "}").Do(Boot);
        Root().GameOverCanvas.gameObject.SetActive(true);
        run.Do("call GameOverView.RatePopup\nwait 1\ncall CosmoRateUsPopup.RateAccept\nwait 1");

        Assert.Equal(shown, run.Output.Contains("[scene] load RateUs (additive)"));
        Assert.Equal(shown, run.Output.Contains("[url] market://details?id=com.pelnerix.cosmobot"));
        Assert.Equal(shown, PlayerPrefs.GetInt("Rated") == 1);
    }

    [Fact]
    public void ThePermissionTestScreenGetsTheGrantAndPushesAndCancelsNotifications()
    {
        ClearNotificationGuard();
        GameRun run = new GameRun().Play(File.ReadAllText("../../../../host/examples/permission-test.txt"), "PermissionTest");

        Assert.Contains("StatusText: Permission granted !\nandroid.permission.RECORD_AUDIO", run.Output);
        const string push = "[notification] 0 in 172800s: Your bot misses you";
        int pushed = run.Output.IndexOf(push);
        int pushedAgain = run.Output.IndexOf(push, pushed + 1);
        Assert.True(pushed > 0 && pushedAgain > pushed && pushedAgain < run.Output.IndexOf("[notification] all cancelled"), run.Output);
        Assert.Contains("StatusText: Cancel notif", run.Output);
    }

    [Fact]
    public void SpaceCapturesTheParticleSystemAsPngFrames()
    {
        GameRun run = new GameRun().Play("wait 0.1\nkey Space\nwait 3\n", "ParticleCapture");

        string[] frames = Directory.GetFiles(Path.Combine(run.DataPath, "ScreenShots", "Sparks"), "*.png");
        Assert.Equal(4, frames.Length);
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(frames[0])[..4]);
    }

    [Theory]
    [InlineData("{\"BotCount\": 1}", true)]
    [InlineData("{}", false)]
    public void TheCalendarShareButtonSharesTheCameraShotOnceABotHasFlown(string save, bool shared)
    {
        GameRun run = new GameRun(save).Play(Boot + "call DailyChallengeUIBtn.OnClic\ncall DailyChallengePanel.OpenCalendar\nwait 1\n"
            + "call FacebookButton.OnClic\nwait 1\n");
        string shot = Path.Combine(run.DataPath, "cosmobot.png");

        Assert.Equal(shared ? new[] { shot } : new string[0], AndroidBridge.SharedPaths);
        Assert.Equal(shared, File.Exists(shot) && File.ReadAllBytes(shot)[..4].AsSpan().SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
    }

    // Unity's JsonUtility writes the fresh local state's null strings as "".
    private const string FreshPromoState = "{\"CrossPromo_SplashScreen_Local_Data\": "
        + "\"{\\\"RemoteDataHash\\\":\\\"\\\",\\\"LastDisplayDate\\\":\\\"0001.01.01 00:00:00\\\",\\\"CurrentGame\\\":\\\"\\\",\\\"DisplayedGames\\\":[]}\"}";

    [Fact]
    public void TheCrossPromoSplashShowsTheServedGameAndItsClickOpensTheStore()
    {
        GameRun run = new GameRun(FreshPromoState);
        string promo = Path.Combine(run.DataPath, "promo");
        Directory.CreateDirectory(promo);
        File.WriteAllText(Path.Combine(promo, "cosmobot.json"), "{\"IntervalDays\": 3, \"Apps\": [{\"AppName\": \"OtherGame\", "
            + "\"SplashScreenUrlWide\": \"https://promo-cdn.example/othergame_wide.png\", \"AndroidStoreUrl\": \"market://details?id=example.othergame\"}]}");
        ScreenCapture.CaptureScreenshot(Path.Combine(promo, "othergame_wide.png"));

        run.Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        run.Do("call Pelnerix.CrossPromo.SplashScreen.OnClick\nwait 3\ntap\nwait 4");

        Assert.Contains("[server] GET /othergame_wide.png 200", run.Output);
        Assert.Contains("[url] market://details?id=example.othergame", run.Output);
        Assert.Contains("[scene] load Tuto", run.Output);
        Assert.Contains("\"CurrentGame\":\"OtherGame\"", (string)run.Save()["CrossPromo_SplashScreen_Local_Data"]);
    }

    [Fact]
    public void WithoutThePromoServerTheSplashShowsNothing()
    {
        GameRun run = new GameRun(FreshPromoState).Do("wait 1");

        Assert.Contains("Error .. Connection refused", run.Output);
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData(true, "ACHIEVEMENT_ID_WAVE_1,ACHIEVEMENT_ID_WAVE_2")]
    [InlineData(false, "")]
    public void ANewBestWaveReportsItsAchievementsOnlyWhenSignedIn(bool signIn, string expected)
    {
        GameRun run = new GameRun().Do(Boot + (signIn ? "call SocialManager.ShowAchievements" : ""));
        UnityEngine.Object.FindObjectOfType<Player>().Charac.SetBestWave(2);
        Root().DailyLaderboardCanvas.gameObject.SetActive(true);
        Root().DailyLaderboardCanvas.Initialise(null, null);
        run.Do("wait 0.1");

        Assert.Equal(expected, string.Join(",", GooglePlayGames.PlayGamesPlatform.Instance.Achievements.Keys));
        Assert.Equal("Leaderboard loading: YOUR_DAILY_LEADERBOARD_ID count = 0", Root().DailyLaderboardCanvas.Leaderboard.text);
    }
}
