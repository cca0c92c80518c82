/*
 * Exercises the outside-service paths from scripted runs: cloud save, achievements, rewarded and
 * interstitial ads, notifications, rating, sharing, particle capture and the cross-promo splash.
 * Where a button would act, the test calls code directly or sets fields by reflection between
 * script steps. It then reads what was recorded on AndroidBridge, PlayGamesPlatform.Instance,
 * PlayerPrefs and files under the run's DataPath.
 */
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
        // Static fields outlive a GameRun within one process, so the flag is reset by reflection
        // before each notification test.
        typeof(NotificationManager).GetField("_alreadyNotifying", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    [Fact]
    public void AFreshSaveFolderHoldingOnlyACloudSlotBootsSignedInAndKeepsTheSlotsProgress()
    {
        // This first run writes its cloud slot file into its own DataPath.
        GameRun device = new GameRun("{\"BotCount\": 15, \"Gold\": 1234, \"ReactorLevel\": 2}").Play(File.ReadAllText("../../../../host/examples/cloud-save.txt"));
        GameRun run = new GameRun();
        // Only the slot file is copied into the fresh DataPath, so the second boot has nothing
        // else to restore from.
        File.Copy(Path.Combine(device.DataPath, "cloud_CosmoSave.bin"), Path.Combine(run.DataPath, "cloud_CosmoSave.bin"));
        run.Play(File.ReadAllText("../../../../host/examples/run.txt"));

        Assert.Contains("restore save: Autent OK", run.Output);
        Assert.Equal("ACHIEVEMENT_ID_BOTS_15", string.Join(",", GooglePlayGames.PlayGamesPlatform.Instance.Achievements.Keys));
        // Gold 1234 plus two coins is 1236, and BotCount 15 plus one run is 16. ReactorLevel is
        // kept at 2.
        Assert.Equal("1236 2 16", run.Save()["Gold"] + " " + run.Save()["ReactorLevel"] + " " + run.Save()["BotCount"]);
        string slot = File.ReadAllText(Path.Combine(run.DataPath, "cloud_CosmoSave.bin"));
        // The slot uses the same bracketed, type-sectioned text that MergeSave reads.
        Assert.Contains("[Gold:1236][Punch:0][ReactorLevel:2]", slot);
        Assert.Contains("|INT[BotCount:16]", slot);
    }

    [Fact]
    public void WithAutoSignInDisabledARunSendsNoAchievementAndWritesNoSlot()
    {
        // SocialEnable 1 is the save flag this test treats as auto sign-in being disabled.
        GameRun run = new GameRun("{\"BotCount\": 15, \"SocialEnable\": 1}").Play(File.ReadAllText("../../../../host/examples/run.txt"));

        // The report is logged, but no achievement reaches PlayGamesPlatform.
        Assert.Contains("report Ach: ACHIEVEMENT_ID_BOTS_15", run.Output);
        Assert.Empty(GooglePlayGames.PlayGamesPlatform.Instance.Achievements);
        Assert.Contains("Start push to cloud", run.Output);
        Assert.False(File.Exists(Path.Combine(run.DataPath, "cloud_CosmoSave.bin")));
    }

    [Theory]
    [InlineData(true, "reward", "Restart")]
    [InlineData(false, "fail", "Restart")]
    [InlineData(true, "reward", null)]
    public void ARewardedVideoAnswersOnALaterFrameAndGivesTheMusicBack(bool completes, string expected, string placement)
    {
        string result = null;
        GameRun run = new GameRun().Do(Boot);
        // Sets whether the bridge reports the video as watched to the end.
        AndroidBridge.RewardedVideoCompletes = completes;
        AdManager.Instance.ShowRewardedVideo(() => result = "reward", () => result = "fail", placement);
        // The music bus is muted while the video is up.
        Assert.True(FMODUnity.RuntimeManager.GetBus("bus:/MUSIC").Muted);

        // The answer only arrives on a later frame, so the result is checked after a short wait.
        run.Do("wait 0.1");

        Assert.Equal(expected, result);
        Assert.False(FMODUnity.RuntimeManager.GetBus("bus:/MUSIC").Muted);
        Assert.Contains("com.garbenix.utils.AdUtils.loadRewardVideoAd", AndroidBridge.Calls);
    }

    [Fact]
    public void RestartShowsAnInterstitialOnceRatedAndThePlayTimeIsSpent()
    {
        GameRun run = new GameRun("{\"Rated\": 1}").Do(Boot);
        // MinValue makes the next interstitial already due.
        AdManager.Instance.NextAdDate = DateTime.MinValue;
        AdManager.Instance.OnRunFinished(31);
        // The game-over canvas is enabled by hand so that Restart can be called on its view.
        Root().GameOverCanvas.gameObject.SetActive(true);
        run.Do("call GameOverView.Restart\nwait 2\nquit");

        Assert.Contains("[unityads] Initialize YOUR_ANDROID_GAME_ID", run.Output);
        int show = run.Output.IndexOf("[unityads] Show video -> Finished");
        // The video must finish before the Endless scene reloads.
        Assert.True(show > 0 && show < run.Output.IndexOf("[scene] load Endless"), run.Output);
    }

    [Fact]
    public void PausingSchedulesTheRemindersThroughThePluginAndResumingCancelsThem()
    {
        ClearNotificationGuard();
        // The daily box is due 5 h 1 min ahead, and pausing the app schedules the reminders.
        GameRun run = new GameRun("{\"lootDaily\": \"" + DateTime.Now.AddHours(5).AddMinutes(1) + "\"}").Do(Boot + "pause on\nwait 0.1");

        // Delay is in seconds and divided as an int. 18060 s / 3600 gives 5, and the second
        // reminder's 172800 s gives 48.
        Assert.Equal("0:5h:Your daily box is ready|1:48h:Your bot misses you",
            string.Join("|", AndroidBridge.Notifications.ConvertAll(n => n.Id + ":" + n.Delay / 3600 + "h:" + n.Title)));
        // The saved last id moves up by one per reminder, so two reminders leave 2.
        Assert.Equal(2, PlayerPrefs.GetInt("notification.last.id"));

        run.Do("pause off");

        Assert.Empty(AndroidBridge.Notifications);
        // Resuming clears both the bridge's list and the saved id.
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

        // With StoryProgression 2, neither the rate scene nor the store link opens, and Rated
        // stays unset.
        Assert.Equal(shown, run.Output.Contains("[scene] load null (additive)"));
        Assert.Equal(shown, run.Output.Contains("[url] market://details?id=com.pelnerix.cosmobot"));
        Assert.Equal(shown, PlayerPrefs.GetInt("Rated") == 1);
    }

    [Fact]
    public void ThePermissionTestScreenGetsTheGrantAndPushesAndCancelsNotifications()
    {
        ClearNotificationGuard();
        // The second argument names the scene to boot instead of the default.
        GameRun run = new GameRun().Play(File.ReadAllText("../../../../host/examples/permission-test.txt"), "PermissionTest");

        Assert.Contains("StatusText: Permission granted !\nandroid.permission.RECORD_AUDIO", run.Output);
        const string push = "[notification] 0 in 172800s: Your bot misses you";
        int pushed = run.Output.IndexOf(push);
        int pushedAgain = run.Output.IndexOf(push, pushed + 1);
        // The same reminder is pushed twice, and both pushes come before the cancel-all line.
        Assert.True(pushed > 0 && pushedAgain > pushed && pushedAgain < run.Output.IndexOf("[notification] all cancelled"), run.Output);
        Assert.Contains("StatusText: Cancel notif", run.Output);
    }

    [Fact]
    public void SpaceCapturesTheParticleSystemAsPngFrames()
    {
        GameRun run = new GameRun().Play("wait 0.1\nkey Space\nwait 3\n", "ParticleCapture");

        string[] frames = Directory.GetFiles(Path.Combine(run.DataPath, "ScreenShots", "Sparks"), "*.png");
        // One Space press writes four PNG frames into the Sparks folder.
        Assert.Equal(4, frames.Length);
    }

    [Fact]
    public void ASecondAtlasCaptureWritesTheAtlasAgain()
    {
        GameRun run = new GameRun();
        Program.Boot(run.DataPath, "ParticleCapture");
        // Turns on atlas creation on the scene's ParticleCapture by reflection before any capture.
        typeof(ParticleCapture).GetField("m_createAtlas", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(UnityEngine.Object.FindObjectOfType<ParticleCapture>(), true);
        // A ScriptRunner on the booted scene lets the second capture reuse the same objects.
        ScriptRunner runner = new ScriptRunner();
        runner.RunLines(new StringReader("wait 0.1\nkey Space\nwait 3\n"));
        string atlas = Path.Combine(run.DataPath, "ScreenShots", "Sparks", "Sparks.png");
        Assert.True(File.Exists(atlas));
        // The atlas is deleted, so only the second capture can bring it back.
        File.Delete(atlas);

        runner.RunLines(new StringReader("key Space\nwait 3\n"));

        Assert.True(File.Exists(atlas));
    }

    [Theory]
    [InlineData("{\"BotCount\": 1}", true)]
    [InlineData("{}", false)]
    public void TheCalendarShareButtonSharesTheCameraShotOnceABotHasFlown(string save, bool shared)
    {
        GameRun run = new GameRun(save).Play(Boot + "call DailyChallengeUIBtn.OnClic\ncall DailyChallengePanel.OpenCalendar\nwait 1\n"
            + "call FacebookButton.OnClic\nwait 1\n");
        string shot = Path.Combine(run.DataPath, "cosmobot.png");

        // The share list must hold exactly the camera shot when a bot has flown, and nothing
        // otherwise.
        Assert.Equal(shared ? new[] { shot } : new string[0], AndroidBridge.SharedPaths);
        Assert.Equal(shared, File.Exists(shot));
    }

    // Unity's JsonUtility writes the fresh local state's null strings as "".
    private const string FreshPromoState = "{\"CrossPromo_SplashScreen_Local_Data\": "
        + "\"{\\\"RemoteDataHash\\\":\\\"\\\",\\\"LastDisplayDate\\\":\\\"0001.01.01 00:00:00\\\",\\\"CurrentGame\\\":\\\"\\\",\\\"DisplayedGames\\\":[]}\"}";

    [Fact]
    public void TheCrossPromoSplashShowsTheServedGameAndItsClickOpensTheStore()
    {
        GameRun run = new GameRun(FreshPromoState);
        // The example promo files are copied into a promo folder under the run's DataPath.
        string promo = Directory.CreateDirectory(Path.Combine(run.DataPath, "promo")).FullName;
        foreach (string file in Directory.GetFiles("../../../../host/examples/promo"))
        {
            File.Copy(file, Path.Combine(promo, Path.GetFileName(file)));
        }

        run.Do("wait 1");
        // Time is stopped while the splash is up.
        Assert.Equal(0f, Time.timeScale);
        run.Do("call Pelnerix.CrossPromo.SplashScreen.OnClick\nwait 3\ntap\nwait 4");

        Assert.Contains("[server] GET /othergame_wide.png 200", run.Output);
        Assert.Contains("[url] market://details?id=example.othergame", run.Output);
        Assert.Contains("[scene] load Tuto", run.Output);
        // The saved local state now records the served game.
        Assert.Contains("\"CurrentGame\":\"OtherGame\"", (string)run.Save()["CrossPromo_SplashScreen_Local_Data"]);
    }

    [Fact]
    public void WithoutThePromoServerTheSplashShowsNothing()
    {
        GameRun run = new GameRun(FreshPromoState).Do("wait 1");

        // With no promo server, the request fails and time keeps running.
        Assert.Contains("Error .. Connection refused", run.Output);
        Assert.Equal(1f, Time.timeScale);
    }
}
